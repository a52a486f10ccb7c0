using PriviMex.Pages;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The agenda part of the base view model: the page a lesson notification opens.
    /// </summary>
    public partial class BaseViewModel
    {
        async partial void PushAgendaPage()
        {
            await Navigation.PushAsync(new AgendaPage());
        }
    }
}
