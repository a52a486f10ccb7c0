/*
 * Builds the agenda screen from a grouped reservations list, a busy spinner, an empty-agenda
 * message and two messages for accounts with no linked school, all driven by an AgendaViewModel
 * created with the page. Most visibility comes from bindings to view-model flags. A
 * PropertyChanged handler covers what bindings can't do: it resizes the layout and opens a hidden
 * calendar picker, and the picker's choice runs SyncEventsCommand. Appearing runs
 * ConnectAgendaCommand and then the view model's OnAppearing, and disappearing disposes the view
 * model.
 */
using System;
using PriviMex.Model.Entities;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class AgendaPage : BasePage
    {
        public AgendaPage()
        {
            // The view model gets this page's Navigation and a new LocalSettingsService; every
            // ViewModel access below reads it back out of BindingContext.
            BindingContext = new AgendaViewModel (Navigation, new LocalSettingsService ());

            this.SetBinding (TitleProperty, "Title");
            this.SetBinding (IsBusyProperty, "IsBusy");

            BackgroundColor = Color.WhiteSmoke;

            // Starts centered so the short messages sit mid-screen; the PropertyChanged handler
            // switches it to FillAndExpand while the agenda list is shown.
            var layout = new StackLayout
            {
                Padding = new Thickness (3, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Never made visible here; it serves only as the selection UI requested when
            // CalendarPickerIsVisible becomes true.
            var picker = new Picker
            {
                Title = "Scegli il calendario:",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                IsEnabled = true
            };

            picker.SelectedIndexChanged += (sender, args) =>
            {
                // An index of -1 means nothing is selected, so no sync runs; otherwise the index
                // goes to SyncEventsCommand as a nullable int, e.g. choosing the third calendar
                // sends 2.
                if (picker.SelectedIndex != -1)
                {
                    ViewModel.SyncEventsCommand.Execute ((int?)picker.SelectedIndex);
                }
                    
                // Reset whether or not a calendar was chosen, so the flag does not stay true after
                // a selection.
                ViewModel.CalendarPickerIsVisible = false;
            };
            // Closing the picker without a choice also clears the flag.
            picker.Unfocused += (s, e) =>
            {
                ViewModel.CalendarPickerIsVisible = false;
            };
            // A calendar's position in the view model's Calendars is the index sent on selection.
            picker.SetBinding (Picker.ItemsSourceProperty, "Calendars");

            layout.Children.Add (picker);

            var agendaListView = MakeLayoutView ();

            layout.Children.Add (agendaListView);

            var agendaActivityIndicator = new SActivityIndicator ();
            // The spinner is both visible and running only while IsRunning is true.
            agendaActivityIndicator.SetBinding (ActivityIndicator.IsRunningProperty, "IsRunning");
            agendaActivityIndicator.SetBinding (IsVisibleProperty, "IsRunning");
            layout.Children.Add (agendaActivityIndicator);

            var agendaEmptyLabel = new Label
            {
                Text = "Non hai eventi in programma.",
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex ("#000000")
            };
            agendaEmptyLabel.SetBinding (IsVisibleProperty, "AgendaIsEmptyIsVisible");
            layout.Children.Add (agendaEmptyLabel);

            var NoSchoolMessageLabel = new Label
            {
                Text = "Il tuo account non è collegato a nessuna autoscuola",
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };

            var NoSchoolMessageFriendlyLabel = new Label
            {
                Text = "Non preoccuparti se vedi questo messaggio, tu non devi fare niente: il collegamento fra il tuo account e quello dell'autoscuola deve essere stabilito dalla tua autoscuola, tramite il programma gestionale in sua dotazione. Così, avrai accesso anche alle videolezioni, all'agenda guide e ai quiz dell'autoscuola.",
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };

            // Both no-school labels share NoSchoolAvailable, so they always appear and hide
            // together.
            NoSchoolMessageLabel.SetBinding (IsVisibleProperty, "NoSchoolAvailable");
            NoSchoolMessageFriendlyLabel.SetBinding (IsVisibleProperty, "NoSchoolAvailable");

            layout.Children.Add (NoSchoolMessageLabel);
            layout.Children.Add (NoSchoolMessageFriendlyLabel);

            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof (ViewModel.AgendaIsVisible))
                {
                    // With the agenda shown the layout fills the page for the list; otherwise it
                    // recenters so the remaining labels stay mid-screen.
                    layout.VerticalOptions = ViewModel.AgendaIsVisible ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand;
                    agendaListView.IsVisible = ViewModel.AgendaIsVisible;
                }

                if (e.PropertyName == nameof (ViewModel.CalendarPickerIsVisible))
                {
                    // Copies the flag into the page's public field before acting on it.
                    CalendarPickerIsVisible = ViewModel.CalendarPickerIsVisible;
                    if (ViewModel.CalendarPickerIsVisible)
                    {
                        // Focus is requested only on the change to true; hiding is left to the
                        // picker's own handlers.
                        picker.Focus ();
                    }
                }
                if (e.PropertyName == nameof (ViewModel.AskingPermission))
                {
                    // Only mirrored into the page field; nothing else here reacts to it.
                    AskingPermission = ViewModel.AskingPermission;
                }
            };

            Content = layout;

            // The toolbar button runs ChooseCalendarCommand, with its icon path resolved through
            // MediaService.ResolveOSImagePath.
            var chooseCalendarToolbarItem = new ToolbarItem
            {
                Command = ViewModel.ChooseCalendarCommand,
                Order = ToolbarItemOrder.Primary,
                IconImageSource = Services.MediaService.ResolveOSImagePath ("ic_download_toolbar.png")
            };
          

            ToolbarItems.Add (chooseCalendarToolbarItem);
        }

        /// <summary>
        /// Plain fields that hold the last values copied from the view model; assigning them raises
        /// no change notification.
        /// </summary>
        public bool CalendarPickerIsVisible = false;

        public bool AskingPermission = false;

        View MakeLayoutView ()
        {
            // ItemsSource is assigned once from ViewModel.Reservations rather than bound, so
            // replacing the Reservations property later would not reach the list.
            var agendaListView = new SUnevenListView
            {
                BackgroundColor = Color.WhiteSmoke,
                ItemsSource = ViewModel.Reservations,
                ItemTemplate = MakeAgendaDataTemplate (),
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding ("Title"),
            };

            // Clearing the selection right away stops a tapped row from staying highlighted; the
            // clear raises ItemSelected again, which just sets null once more.
            agendaListView.ItemSelected += (s, e) => agendaListView.SelectedItem = null;
            agendaListView.SetBinding (IsVisibleProperty, "AgendaIsVisible");

            return agendaListView;
        }

        DataTemplate MakeAgendaDataTemplate ()
        {
            // The factory runs once per cell created and binds each SAgendaViewCell property to
            // the AgendaEvent member of the same name on that row.
            return new DataTemplate (() =>
            {
                var cell = new SAgendaViewCell ();                

                cell.SetBinding (SAgendaViewCell.StartTimeProperty, nameof (AgendaEvent.StartTime));
                cell.SetBinding (SAgendaViewCell.NotesProperty, nameof (AgendaEvent.Notes));
                cell.SetBinding (SAgendaViewCell.VehicleProperty, nameof (AgendaEvent.Vehicle));
                cell.SetBinding (SAgendaViewCell.InstructorProperty, nameof (AgendaEvent.Instructor));
                cell.SetBinding (SAgendaViewCell.TipoEventoProperty, nameof (AgendaEvent.TipoEvento));
                cell.SetBinding (SAgendaViewCell.ImageEventProperty, nameof (AgendaEvent.ImageEvent));
                cell.SetBinding (SAgendaViewCell.LessonTitleProperty, nameof (AgendaEvent.LessonTitle));
                cell.SetBinding (SAgendaViewCell.LessonStartTimeProperty, nameof (AgendaEvent.LessonStartTime));
                cell.SetBinding (SAgendaViewCell.AulaSessionIdProperty, nameof (AgendaEvent.AulaSessionId));
                cell.SetBinding (SAgendaViewCell.IsRunningProperty, nameof (AgendaEvent.IsRunning));
                cell.SetBinding (SAgendaViewCell.InviteStatusProperty, nameof (AgendaEvent.InviteStatus));
                cell.SetBinding (SAgendaViewCell.FormatoreProperty, nameof (AgendaEvent.Formatore));
                cell.SetBinding (SAgendaViewCell.SedeProperty, nameof (AgendaEvent.Sede));
                cell.SetBinding (SAgendaViewCell.PostiLiberiInAulaProperty, nameof (AgendaEvent.PostiLiberiInAula));
                cell.SetBinding (SAgendaViewCell.DurationProperty, nameof (AgendaEvent.Duration));
                cell.SetBinding (SAgendaViewCell.IsLessonOnlyInDrivingShoolProperty, nameof (AgendaEvent.IsLessonOnlyInDrivingShool));

                // Each new cell's button is wired to the page handler, which reads the button's
                // CommandParameter.
                cell._inviteStatusButton.Clicked += _inviteStatusButton_Clicked;

                return cell;

            });
        }

        void _inviteStatusButton_Clicked (object sender, EventArgs e)
        {
            // These are direct casts, so a sender that is not a Button or a non-null parameter
            // that is not an AulaRoom throws InvalidCastException; a null parameter passes through
            // as null.
            var reservationRoom = (AulaRoom)((Button)sender).CommandParameter;
            ViewModel.SendInviteStatus.Execute (reservationRoom);
        }

        protected override void OnDisappearing ()
        {
            // Runs every time the page leaves the screen, before the base handling.
            ViewModel.Dispose ();
            base.OnDisappearing ();
        }

        protected override void OnAppearing ()
        {
            // Connecting runs before the view model's OnAppearing, and both run before the base
            // call.
            ViewModel.ConnectAgendaCommand.Execute (null);
            ViewModel.OnAppearing ();
            base.OnAppearing ();
        }

        AgendaViewModel ViewModel {
            // The as cast returns null if BindingContext ever holds another type.
            get { return BindingContext as AgendaViewModel; }
        }
    }
}
