/*
 * Waiting screen for one classroom session. The constructor creates a SessioneViewModel for the
 * given session id, shows the welcome content and adds an exit toolbar button bound to
 * ExitSessionCommand. While the page is on screen it listens to the view model's PropertyChanged
 * and replaces its content when Stato changes. Appearing also sets CurrentPage to Waiting, and a
 * back press disposes the view model before the normal back handling.
 */
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.SettingsService;

using Xamarin.Forms;

using System.ComponentModel;

namespace PriviMex.Pages
{
    /// <summary>
    /// Classroom waiting screen; it swaps to an instruction message once the session leaves the
    /// StartingSession state.
    /// </summary>
    public class AulaInterattivaPage : BasePage
    {
       
        /// <summary>
        /// The newlines split the welcome text into three centered lines.
        /// </summary>
        const string WelcomeMessage = "Benvenuto\nnella nuova\nAula Interattiva";
        const string BottomMessage = "«Interazione, Condivisione e Realtà Virtuale in aula»";
        /// <summary>
        /// Becomes the title, with an empty body, once the session leaves StartingSession.
        /// </summary>
        const string TitleError = "Segui la lezione proiettata dall'insegnante.";

        public AulaInterattivaPage(string sessionId)
        {
            Title = "Aula interattiva";

            // The page owns this instance, and the exit command, the state handler and Dispose all
            // act on it.
            BindingContext = new SessioneViewModel(Navigation, sessionId, new LocalSettingsService());

            CurrentLayout(WelcomeMessage, BottomMessage);


            var exitAulaInterativaToolBar = new ToolbarItem
            {
                Command = ViewModel.ExitSessionCommand,
                Order = ToolbarItemOrder.Primary,
                Text = "Esci",
               
            };
            ToolbarItems.Add(exitAulaInterativaToolBar);
        }

        void OnViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property are ignored.
            if (e.PropertyName == nameof(ViewModel.Stato))
            {
                // Any state other than StartingSession replaces the welcome content; the page never
                // switches back to the welcome message on its own.
                if(ViewModel.Stato != EStatoAulaInterattiva.StartingSession)
                {
                    CurrentLayout(TitleError, string.Empty);
                }
            }
        }

        /// <summary>
        /// Stacks a fixed icon, a large blue title and a small black body, all centered; an empty
        /// body still adds an empty label.
        /// </summary>
        StackLayout AulaInterattivaHomeView(string title, string body) {
            var layout = new StackLayout {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            layout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = MediaService.ResolveOSImagePath("ic_aula_interattiva.png"),
                WidthRequest = 140,
                Aspect = Aspect.AspectFit
            });

            layout.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = title,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#004E90"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
            });

            layout.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = body,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            });

            return layout;
        }
      
        void CurrentLayout(string title, string body)
        {
            // Each call builds a new ScrollView and view tree and replaces Content, so the
            // previous views are discarded rather than updated.
            var scroll = new ScrollView();
          
            scroll.Content = AulaInterattivaHomeView(title, body);

            Content = scroll;
        }

        protected override void OnAppearing()
        {  
            // Set on every appearance, before the handler is attached.
            ViewModel.CurrentPage = EStatoAulaInterattiva.Waiting;

            // Attached here and removed in OnDisappearing, so repeated appearances add no
            // duplicate handlers and the view model holds none while the page is hidden.
            ViewModel.PropertyChanged += OnViewModel_PropertyChanged;

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ViewModel.PropertyChanged -= OnViewModel_PropertyChanged;

            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {

            // Disposal happens first, then the base result is returned unchanged.
            ViewModel.Dispose();

            return base.OnBackButtonPressed();
        }

        SessioneViewModel ViewModel => BindingContext as SessioneViewModel;
    }
}
