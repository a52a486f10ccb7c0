/*
 * Shows the given courses as CourseItem entries, each with an icon and a name, and on selection
 * pushes a revision selection page for the chosen course. The list is filled once, in the
 * constructor, from the courses passed in. IsBusy stops a second selection from pushing another
 * page while a push is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Pages;
using PriviMex.Services;
using PriviMex.ViewModels.Interface;
using PriviMex.Views.Item;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class CourseRevisionListViewModel : BaseViewModel, ICourseSelectionViewModel
    {
        private readonly List<Corso> _coursesToKeep;
        private Command _openGroupListCommand;
        private ObservableCollection<CourseItem> _courses = new ObservableCollection<CourseItem>();

        public CourseRevisionListViewModel(List<Corso> courses, INavigation navigation)
        {
            Title = "Scegli il corso:";
            Navigation = navigation;
            _coursesToKeep = courses;

            // Navigation is assigned before Load and must be set before the command runs.
            Load();
        }

        public ObservableCollection<CourseItem> Courses { get => _courses; set { _courses = value; OnPropertyChanged("Courses"); } }

        /// <summary>
        /// Each call appends to the existing collection rather than replacing it. The single
        /// notification at the end covers bindings that read the whole list.
        /// </summary>
        private void Load()
        {
            foreach (Corso c in _coursesToKeep)
            {
                // The icon depends on the candidate's tab-colour setting and on the course Idc.
                FileImageSource courseIcon = MediaService.GetCourseIcon(App.Candidate.HasTabsColors(), c.Idc);

                Courses.Add(new CourseItem { Course = c, IconPath = courseIcon, Name = c.Name });
            }

            OnPropertyChanged("Courses");
        }

        #region OPEN GROUP LIST COMMAND
        public Command OpenGroupListCommand 
        {
            get { return _openGroupListCommand ?? (_openGroupListCommand = new Command<CourseItem>(async (CourseItem param) => await ExecutOpenGroupListCommand(param))); } 
        }

        /// <summary>
        /// Any exception from building or pushing the page is dropped silently, and finally resets
        /// IsBusy even after the return in catch.
        /// </summary>
        private async Task ExecutOpenGroupListCommand(CourseItem courseItem)
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;
                RevisionSelectionPage revisionSelectionPage = new RevisionSelectionPage(new RevisionSelectionViewModel(courseItem.Course, false));
                await Navigation.PushAsync(revisionSelectionPage);
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
