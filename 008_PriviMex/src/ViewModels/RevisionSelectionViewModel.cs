/*
 * Lets the user pick course groups for an error-review quiz. The constructor builds one unselected
 * SelectableGroupItem for each group of the course. A change to an item's Selected recomputes the
 * toolbar arrow, which is enabled when at least one item is selected. StartRevisionCommand gathers
 * the selected groups, gets a review sheet for the candidate and course, and pushes the quiz page,
 * while CloseRevisionSelectionCommand dismisses the modal. The constructor does not set
 * Navigation; SetNavigation supplies it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Exceptions;
using PriviMex.Services;
using PriviMex.Views.Item;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class RevisionSelectionViewModel : BaseViewModel
    {
        private Model.Entities.Corso _course;

        private ObservableCollection<SelectableGroupItem> _groups = new ObservableCollection<SelectableGroupItem>();
        public const string GroupsPropertyName = "Groups";
        public ObservableCollection<SelectableGroupItem> Groups {
            get => _groups;
            set
            {
                _groups = value;

                OnPropertyChanged(GroupsPropertyName);
            } 
        }

        private const string _iconAllNotSelected = "ic_arrow_right_disabled_toolbar.png";
        private const string _iconOneOrMoreSelected = "ic_arrow_right_toolbar.png";
        public const string ToolbarIconPropertyName = "ToolbarIcon";

        /// <summary>
        /// Starts disabled because Load creates every item unselected.
        /// </summary>
        private FileImageSource _toolbarIcon = MediaService.ResolveOSImagePath(_iconAllNotSelected);
        public FileImageSource ToolbarIcon
        {
            get => _toolbarIcon;
            set
            {
                _toolbarIcon = value;

                OnPropertyChanged(ToolbarIconPropertyName);
            }
        }
        

        public RevisionSelectionViewModel(Model.Entities.Corso course, bool hasTitle)
        {
            // With hasTitle the title is a fixed prompt; otherwise it is the course name.
            Title = hasTitle ? "Seleziona gli argomenti" : course.Name;

            _course = course;
            Load();
        }

        public void SetNavigation(INavigation navigation)
        {
            Navigation = navigation;
        }

        /// <summary>
        /// Rebuilds every item with the given state instead of changing the existing ones, so each
        /// new item gets its own Selected handler. The icon is recomputed after each Add: with
        /// isChecked true it turns enabled at the first item, and with false it stays disabled. If
        /// the course has no groups, the loop body never runs and the icon keeps its previous
        /// value.
        /// </summary>
        internal void SelectAll(bool isChecked)
        {
            Groups.Clear();

            foreach (var group in _course.Gruppi)
            {
                var groupItem = new SelectableGroupItem()
                {
                    Group = group,
                    IconPath = group.IconPath,
                    Name = group.Name,
                    Selected = isChecked
                };

                groupItem.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName == "Selected")
                    {
                        SetToolbarIcon();
                    }
                };

                Groups.Add(groupItem);
                SetToolbarIcon();
            }

            OnPropertyChanged(GroupsPropertyName);
        }

        private void Load()
        {
            foreach (var group in _course.Gruppi)
            {
                var groupItem = new SelectableGroupItem()
                {
                    Group = group,
                    IconPath = group.IconPath,
                    Name = group.Name,
                    Selected = false
                };

                // Reacts only to Selected, the one property that decides the toolbar icon.
                groupItem.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName == "Selected")
                    {
                        SetToolbarIcon();
                    }
                };

                Groups.Add(groupItem);
            }

            OnPropertyChanged(GroupsPropertyName);
        }

        /// <summary>
        /// Stops at the first selected item. For example, with three items where only the second is
        /// selected, it checks two items and picks the enabled arrow.
        /// </summary>
        private void SetToolbarIcon()
        {
            var oneOrMoreSelected = false;
            
            foreach (var groupItem in Groups)
            {
                if (groupItem.Selected)
                {
                    oneOrMoreSelected = true;
                    break;
                }
            }

            ToolbarIcon = oneOrMoreSelected ? MediaService.ResolveOSImagePath(_iconOneOrMoreSelected) :
                                              MediaService.ResolveOSImagePath(_iconAllNotSelected);
        }

        private Command _closeRevisionSelectionCommand;
        public Command CloseRevisionSelectionCommand
        {
            get { return _closeRevisionSelectionCommand ?? (_closeRevisionSelectionCommand = new Command(async () => await ExecuteCloseRevisionSelectionCommand())); }
        }

        private async Task ExecuteCloseRevisionSelectionCommand()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                await Navigation.PopModalAsync();
            }
            catch (Exception)
            {
                
            }
            finally
            {
                IsBusy = false;
            }

        }

        private Command _startRevisionCommand;
        public Command StartRevisionCommand
        {
            get { return _startRevisionCommand ?? (_startRevisionCommand = new Command(async () => await ExecuteStartRevisionCommand())); }
        }

        /// <summary>
        /// Needs at least one selected group; with none it returns early, and finally still clears
        /// IsBusy. The selected Gruppo entities, the course Idc and App.Candidate go to
        /// SheetsService.GetRipassoErrori. The result is initialised against App.Database, and the
        /// quiz frame gets this view model's Navigation before it is pushed. A RevisionException is
        /// shown to the user as an error alert.
        /// </summary>
        private async Task ExecuteStartRevisionCommand()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                var groupsItems = Groups.Where(groupItem => groupItem.Selected);

                if (groupsItems == null || groupsItems.Count() == 0)
                    return;

                List<Model.Entities.Gruppo> groups = new List<Model.Entities.Gruppo>();                
                
                foreach (var item in groupsItems)
                {
                    groups.Add(item.Group);
                }

                Model.Entities.Scheda scheda = await SheetsService.GetRipassoErrori(App.Candidate, groups.ToArray(), _course.Idc);

                var sheet = await SheetsService.InitSheet(scheda, App.Database, App.Candidate, true);
                var sheetPage = MakeSheetPageCreator(sheet).GetQuizFrame();
                sheetPage.SetNavigationContext(Navigation);

                await Navigation.PushAsync(sheetPage);
            }
            catch (RevisionException e)
            {
                DisplayErrorAlert(e.Message);
            }
            catch (Exception)
            {

            }
            finally
            {
                IsBusy = false;
            }

        }
    }
}
