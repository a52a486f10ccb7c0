using PriviMex.Pages;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The driving-school item and banner of the home page: the learner's school card, or in the
    /// demo the search for a school nearby.
    /// </summary>
    public partial class HomeViewModel
    {
        async partial void PushDrivingSchoolPage()
        {
            if (AppInDemo())
            {
                await Navigation.PushAsync(new SearchDrivingSchoolPage());
            }
            else
            {
                await Navigation.PushAsync(new DrivingSchoolPage(App.Candidate.Autoscuola, true));
            }
        }
    }
}
