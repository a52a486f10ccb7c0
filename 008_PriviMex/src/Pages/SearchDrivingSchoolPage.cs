/*
 * Shows a waiting message with a spinning indicator, then checks device support, location
 * permission and enabled geolocation before running the view model's school search. When the view
 * model reports a change of DrivingSchools, the content is replaced by a selectable list of
 * schools, or by an error text if the list is null. CheckPermission folds its checks into one
 * ELocationStatus, and SearchSchools turns that into running the search, opening the location
 * settings, or showing the error. While the page is visible it also listens for a
 * "GeolocationNeedsUpdate" message from MainActivity and searches again on each one.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using PriviMex.ViewModels;
using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PriviMex.Views;
using PriviMex.GeoLocation;
using PriviMex.Services;
using PriviMex.Model.Entities;
using PriviMex.Droid;

namespace PriviMex.Pages
{
    public class SearchDrivingSchoolPage : BasePage
    {
        const string SearchSchoolLabelText = "Sto cercando le autoscuole più vicine...";
        const string ErrorLabelText = "Non è possibile utilizzare il servizio di posizionamento. Ciò accade per vari motivi, eccone alcuni:\n1 - è un problema momentaneo,\n2 - manca l'autorizzazione ad usare la posizione (si modifica nelle impostazioni dell'app),\n3 - la geolocalizzazione non è supportata dal dispositivo.";

        /// <summary>
        /// Casts BindingContext on every read, so it yields null if the binding context is ever
        /// replaced by an object of another type.
        /// </summary>
        SearchDrivingSchoolViewModel ViewModel => BindingContext as SearchDrivingSchoolViewModel;
        /// <summary>
        /// Set only after the first search in OnAppearing returns, so later returns to the page do
        /// not search again; the messaging path can still search any number of times.
        /// </summary>
        bool loaded;


        public SearchDrivingSchoolPage()
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);

            // Built before the bindings and the toolbar item below, which all read ViewModel; the
            // App.Candidate chain must be non-null here or construction fails.
            BindingContext = new SearchDrivingSchoolViewModel(
                Navigation,
                App.Candidate.CodiceAttivo.Listato.Kid
            );

            this.SetBinding(Page.TitleProperty, "Title");
            this.SetBinding(Page.IsBusyProperty, "IsBusy");

            // The refresh button runs the view model's search command directly, without the
            // permission checks that SearchSchools makes first.
            var findSchoolToolbarItem = new ToolbarItem
            {
                IconImageSource = MediaService.ResolveOSImagePath("ic_refresh.png"),
                Command = ViewModel.SearchSchoolCommand
            };

            ToolbarItems.Add(findSchoolToolbarItem);

            // Placeholder content, kept until the view model raises a change of DrivingSchools.
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new Label
                    {
                        Text = SearchSchoolLabelText,
                        TextColor = Color.FromHex("#000000")
                    },
                    new SActivityIndicator
                    {
                        IsRunning = true
                    }
                }
            };

            // The handler swaps the whole page content, so the page follows the view model's
            // result without a binding on Content.
            ViewModel.PropertyChanged += SearchDrivingSchoolPage_PropertyChanged;
        }

        void SearchDrivingSchoolPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property change, such as IsBusy, leaves the content as it is.
            if (e.PropertyName != nameof(ViewModel.DrivingSchools))
                return;

            // A null collection means no result and shows the error text; an empty but non-null
            // collection still builds an empty list.
            if (ViewModel.DrivingSchools == null)
            {
                ShowErrorMessage();
                return;
            }

            // A new list view is built on each change, so the page always shows the collection the
            // view model holds at that moment.
            var mainLayout = new StackLayout
            {
                BackgroundColor = Color.WhiteSmoke,
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    MakeDrivingSchoolsListView()
                }
            };

            Content = mainLayout;
        }

        /// <summary>
        /// Also used by SearchSchools when location is denied, so both failure paths show the same
        /// centered text.
        /// </summary>
        private void ShowErrorMessage()
        {
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new Label
                    {
                        Text = ErrorLabelText,
                        HorizontalTextAlignment = TextAlignment.Center,
                        TextColor = Color.FromHex("#000000")
                    }
                }
            };
        }

        /// <summary>
        /// Single-selection list over ViewModel.DrivingSchools, with 8 units between cards; a
        /// selection is passed to the view model and then cleared.
        /// </summary>
        SUnevenCollectionView MakeDrivingSchoolsListView()
        {
            var schoolsListView = new SUnevenCollectionView
            {
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 8
                },
                SelectionMode = SelectionMode.Single,
                BackgroundColor = Color.WhiteSmoke,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = ViewModel.DrivingSchools,
                ItemTemplate = MakeDrivingSchoolItemDataTemplate()
            };

            schoolsListView.SelectionChanged += (sender, args) =>
            {
                // Setting SelectedItem to null below raises this event again with an empty
                // selection, and this check stops that second pass.
                if (args?.CurrentSelection == null || args.CurrentSelection.Count == 0)
                    return;

                // An item that is not an Autoscuola gives null here, and the command below still
                // runs.
                ViewModel.SelectedItem = args.CurrentSelection[0] as Autoscuola;
                ViewModel.HandleItemSelection.Execute(null);
                // Clearing the selection lets the same school be tapped again and raise a new
                // change.
                schoolsListView.SelectedItem = null;
            };

            return schoolsListView;
        }

        /// <summary>
        /// Each card takes the item as its binding context and shows its Nome, Indirizzo and Icon
        /// properties.
        /// </summary>
        static DataTemplate MakeDrivingSchoolItemDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new SListViewCard();

                cell.SetBinding(SListViewCard.TextProperty, "Nome");
                cell.SetBinding(SListViewCard.MessageProperty, "Indirizzo");
                cell.SetBinding(SListViewCard.IconPathProperty, "Icon");

                return cell;
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            // Subscribes on each appearance and is paired with the unsubscribe in OnDisappearing,
            // so the message only triggers a search while the page is visible.
            MessagingCenter.Subscribe<MainActivity>(this, "GeolocationNeedsUpdate", async (sender) =>
            {
                await SearchSchools();
            });

            // loaded becomes true only after the awaited search returns, so only the first
            // appearance runs this search.
            if (!loaded)
            {
                await SearchSchools();
                loaded = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<MainActivity>(this, "GeolocationNeedsUpdate");
        }

        /// <summary>
        /// Granted runs the search; Disabled opens the system location settings on the main thread
        /// without searching; anything else shows the error text.
        /// </summary>
        async Task SearchSchools()
        {
            var locationPermissionStatus = await CheckPermission();
            if(locationPermissionStatus == ELocationStatus.Granted)
            {
                ViewModel.SearchSchoolCommand.Execute(null);
            }
            else if (locationPermissionStatus == ELocationStatus.Disabled)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<Dependencies.ISettingsService>().OpenLocationSettings();
                });
            }
            else
            {
                ShowErrorMessage();
            }
        }

        private async Task<ELocationStatus> CheckPermission()
        {
            // Checks run in order: device support, runtime permission, then whether geolocation is
            // switched on; the first failing one decides the result.
            if (!PriviMex.GeoLocation.Geolocator.IsSupported)
            {
                await DisplayAlert("Attenzione", "La geolocalizzazione non è supportata da questo dispositivo.", "Ok");
                return ELocationStatus.Denied;
            }

            var status = PermissionStatus.Unknown;
            var plugin = CrossPermissions.Current;
            var permission = Plugin.Permissions.Abstractions.Permission.Location;
            status = await plugin.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                // The explanation alert is shown before the request only when the plugin reports
                // that a rationale should be given.
                if (await plugin.ShouldShowRequestPermissionRationaleAsync(permission))
                {
                    await DisplayAlert("Attenzione", "Per continuare è necessario dare all'app l'autorizzazione al servizio di posizionamento", "Ok");
                }

                var results = await plugin.RequestPermissionsAsync(new[] { permission });
                // The result is read back for the single permission that was requested.
                status = results[permission];
            }

            if (status != PermissionStatus.Granted)
            {
                return ELocationStatus.Denied;

            }

            // Example: permission granted but geolocation off; tapping "Ok" returns Disabled so
            // SearchSchools opens settings, tapping "Annulla" returns Denied and the error text is
            // shown.
            if (!Geolocator.IsGeolocationEnabled)
            {
                // This alert is raised on the application's main page rather than on this page.
                var showSettings = await Application.Current.MainPage.DisplayAlert("Attenzione", "Geolocalizzazione disabilitata. Vuoi aprire le impostazioni?", "Ok", "Annulla");
                if (showSettings)
                {
                    return ELocationStatus.Disabled;
                }
                else
                {
                    return ELocationStatus.Denied;
                }
            }

            return ELocationStatus.Granted;
        }
    }
}
