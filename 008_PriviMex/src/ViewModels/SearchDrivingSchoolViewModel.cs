/*
 * Finds driving schools near the device and exposes them for binding. SearchSchoolCommand reads
 * the device position and passes it, with the kid given at construction, to
 * App.MobileMgrManager.SearchSchool. It then refills DrivingSchools on the main thread, tagging
 * each entry with the map marker icon. HandleItemSelection opens a DrivingSchoolPage for whatever
 * SelectedItem currently holds, so the view has to set SelectedItem before invoking it. IsBusy
 * keeps searches from overlapping.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using PriviMex.Model.Entities;
using PriviMex.Pages;
using PriviMex.GeoLocation;
using PriviMex.SettingsService;
using PriviMex.Services;

namespace PriviMex.ViewModels
{
    public class SearchDrivingSchoolViewModel : BaseViewModel
    {
        private const string MapMarkerIconPath = "ic_driving_school.png";
        private const string PositionNotAvailableErrorText =
            "Non è stato possibile determinare la posizione del dispositivo.";

        /// <summary>
        /// Fixed at construction and sent unchanged with every search.
        /// </summary>
        private readonly int kidUsedForSearch;

        public SearchDrivingSchoolViewModel(INavigation navigation, int kidUsedForSearch) : base()
        {
            Navigation = navigation;
            Title = "Trova l'autoscuola più vicina";
            this.kidUsedForSearch = kidUsedForSearch;
            SettingsService = new LocalSettingsService();
        }

        public const string DrivingSchoolsPropertyName = "DrivingSchools";

        /// <summary>
        /// Starts as an empty collection so bindings and the Clear call in the search never meet
        /// null; replacing it through the setter raises the change notice.
        /// </summary>
        private ObservableCollection<Autoscuola> _drivingSchools = new ObservableCollection<Autoscuola>();

        public ObservableCollection<Autoscuola> DrivingSchools
        {
            set
            {
                _drivingSchools = value;
                OnPropertyChanged(DrivingSchoolsPropertyName);
            }
            get
            {
                return _drivingSchools;
            }
        }

        public const string SelectedItemPropertyName = "SelectedItem";
        private Autoscuola _selectedItem;

        public Autoscuola SelectedItem
        {
            set
            {
                _selectedItem = value;
                OnPropertyChanged(SelectedItemPropertyName);
            }
            get
            {
                return _selectedItem;
            }
        }

        private Command _handleItemSelection;

        public Command HandleItemSelection
        {
            get
            {
                // Built lazily on first read and then reused, so every binding sees the same
                // instance.
                return _handleItemSelection ?? (_handleItemSelection = new Command(async () =>
                    await ExecuteHandleItemSelectionCommand()));
            }
        }

        private async Task ExecuteHandleItemSelectionCommand()
        {
            await Navigation.PushAsync(new DrivingSchoolPage(SelectedItem, false));
        }

        public const string SearchSchoolCommandPropertyName = "SearchSchoolCommand";
        private Command _searchSchoolCommand;

        public Command SearchSchoolCommand
        {
            get
            {
                return _searchSchoolCommand ?? (_searchSchoolCommand = new Command(async () =>
                    await ExecuteSearchSchoolCommand()));
            }
        }

        protected async Task ExecuteSearchSchoolCommand()
        {
            // A second run started while one is still in flight returns at once without searching.
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;

                // Both argument values are passed through as given here.
                var position = await new Geolocator(SettingsService, 50d).GetPositionAsync(30);

                // SearchSchool is called synchronously on this line, and Task.FromResult only
                // wraps its return value.
                List<Autoscuola> autoscuole =
                    await Task.FromResult(App.MobileMgrManager.SearchSchool(position, kidUsedForSearch));

                // Collection changes are marshalled to the UI thread, and this callback may run
                // after the finally block has already cleared IsBusy.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A null result leaves the previous list in place, but the change notice below
                    // is still raised.
                    if (autoscuole != null)
                    {
                        DrivingSchools.Clear();
                        foreach (var autoscuola in autoscuole)
                        {
                            autoscuola.Icon = MediaService.ResolveOSImagePath(MapMarkerIconPath);
                            DrivingSchools.Add(autoscuola);
                        }
                    }
                    OnPropertyChanged(DrivingSchoolsPropertyName);
                });
            }
            catch (Exception)
            {
                // Any failure, whether in locating the device or in the search, shows the same
                // position error.
                DisplayErrorAlert(PositionNotAvailableErrorText);
            }
            finally
            {
                // Reset even after an error so that later searches can run.
                IsBusy = false;
            }
        }
    }
}
