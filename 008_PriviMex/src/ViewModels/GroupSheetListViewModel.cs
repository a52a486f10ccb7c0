/*
 * Turns the groups of one course into GroupItems at construction, each told whether sheet
 * repetition is on for the active code. RefreshItems gives every item the current value of that
 * flag again. Opening a group clears its badge fields and pushes a SheetListPage with a new
 * SheetListViewModel that shares this Navigation.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Pages;
using PriviMex.Views.Item;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The sheet groups of one course; opening a group shows its sheets and clears its new-sheet
    /// badge.
    /// </summary>
    public class GroupSheetListViewModel : BaseViewModel
    {
        private Command _openSheetListCommand;

        public GroupSheetListViewModel(INavigation navigation, Corso course)
        {
            Navigation = navigation;
            Title = course.Name;

            Groups = new ObservableCollection<GroupItem>();
            // A course with null Gruppi yields an empty list.
            if (course.Gruppi != null)
            {
                foreach (var group in course.Gruppi)
                {
                    // The flag is read once per group; App.Candidate and its active code must
                    // exist at this point.
                    Groups.Add(new GroupItem(group, HasSheetRepetition()));
                }
            }
        }

        public ObservableCollection<GroupItem> Groups { get; }

        public Command OpenSheetListCommand
        {
            get { return _openSheetListCommand ?? (_openSheetListCommand = new Command<GroupItem>(async (GroupItem item) => await ExecuteOpenSheetListCommand(item))); }
        }

        /// <summary>
        /// Reads the groups' sheets again, so results of sheets done meanwhile show in the
        /// messages.
        /// </summary>
        public void RefreshItems()
        {
            foreach (var groupItem in Groups)
            {
                // The flag is read again on each refresh, so a changed setting of the active code
                // reaches every item.
                groupItem.Refresh(HasSheetRepetition());
            }
        }

        private async Task ExecuteOpenSheetListCommand(GroupItem groupItem)
        {
            if (IsBusy || groupItem == null)
            {
                return;
            }

            try
            {
                IsBusy = true;

                // The badge is cleared before the push, so it stays cleared even if navigation
                // fails.
                groupItem.Group.HasNotification = false;
                groupItem.Group.NotificationCount = 0;

                var sheetListPage = new SheetListPage(groupItem.Group, new SheetListViewModel(Navigation, groupItem.Group));
                await Navigation.PushAsync(sheetListPage);
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private static bool HasSheetRepetition()
        {
            // Throws if App.Candidate or its CodiceAttivo is null; callers rely on an active code
            // being set.
            return App.Candidate.CodiceAttivo.SheetRepetitionEnabled();
        }
    }
}
