/*
 * Shows a settings table with two switch rows, one for cardboard viewing and one for video
 * resolution, each with an icon, a title and a detail line. The page creates its own
 * VrSettingViewModel over a new LocalSettingsService, so the switches start from whatever that
 * view model reads. Each switch is tied to the view model in two ways: its IsToggled is bound
 * two-way to a view model property, and its Toggled event passes the new value to a matching view
 * model method. The detail text is bound as well, so the view model can rewrite it after a change.
 */
using PriviMex.ViewModels.Interface;
using PriviMex.ViewModels;
using Xamarin.Forms;
using PriviMex.Views;
using PriviMex.Services;
using PriviMex.SettingsService;

namespace PriviMex.Pages
{
    public class VrSettingPage : BasePage
    {

        #region Constant

        private const string CardboardImagePath = "ic_cardboard.png";
        private const string VideoImagePath = "ic_video_resolution.png";

        private const string CardboardCellTitle = "Cardboard";
        private const string VideoCellTitle = "Risoluzione Video";

        #endregion

        #region Properties

        VrSettingViewModel ViewModel => BindingContext as VrSettingViewModel;

        #endregion

        public VrSettingPage() : base()
        {     

            // An empty back button title means pages pushed from here show a back button without
            // text, on platforms that display one.
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // The view model must be in place before the cells are built, because the constructor
            // reads ViewModel.TextCardboardDetail and ViewModel.TextVideoDetail directly.
            BindingContext = new VrSettingViewModel(Navigation, new LocalSettingsService());

            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");

            var tableView = new TableView
            {
                BackgroundColor = Color.WhiteSmoke,
                RowHeight = 60,
                Intent = TableIntent.Settings
            };

            var settingsRoot = new TableRoot()
            {
            };

            var settingsSection = new TableSection()
            {
            };

            var cardboardSwitch = new Switch {VerticalOptions = LayoutOptions.CenterAndExpand };
            // Toggled fires whenever IsToggled changes, including changes pushed through the
            // binding. The view model method can therefore also run when the value comes from the
            // view model side.
            cardboardSwitch.Toggled += OnCardboardSwitch_Toggled;
            cardboardSwitch.SetBinding(Switch.IsToggledProperty, "SwitchCardboard", BindingMode.TwoWay);

            // The detail passed here is only the starting text. The binding on the next line keeps
            // it in step with TextCardboardDetail.
            var sSwitchSettingsItemCardboard = new SSwitchViewCell(MediaService.ResolveOSImagePath(CardboardImagePath), CardboardCellTitle, ViewModel.TextCardboardDetail, cardboardSwitch);
            sSwitchSettingsItemCardboard.SetBinding(SSwitchViewCell.DetailProperty, "TextCardboardDetail");

            var videoSwitch = new Switch { VerticalOptions = LayoutOptions.CenterAndExpand };
            videoSwitch.Toggled += OnVideoSwitch_Toggled;
            videoSwitch.SetBinding(Switch.IsToggledProperty, "SwitchVideoResolution", BindingMode.TwoWay);

            // This row is built the same way as the cardboard row: the initial detail comes from
            // TextVideoDetail, and a binding keeps it current.
            var sSwitchSettingsItemVideo = new SSwitchViewCell(MediaService.ResolveOSImagePath(VideoImagePath), VideoCellTitle, ViewModel.TextVideoDetail, videoSwitch);
            sSwitchSettingsItemVideo.SetBinding(SSwitchViewCell.DetailProperty, "TextVideoDetail");

            settingsSection.Add(sSwitchSettingsItemCardboard);
            settingsSection.Add(sSwitchSettingsItemVideo);

            tableView.Root = settingsRoot;
            settingsRoot.Add(settingsSection);

            var layout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // The table is sized to the parent's full width and height, so the RelativeLayout
            // shows only the table.
            layout.Children.Add(tableView,
                    Constraint.RelativeToParent((parent) => { return parent.X; }),
                    Constraint.RelativeToParent((parent) => { return parent.Y; }),
                    Constraint.RelativeToParent((parent) => { return parent.Width; }),
                    Constraint.RelativeToParent((parent) => { return parent.Height; })
                );

            Content = layout;
        }

        void OnCardboardSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // The switch's new state, e.Value, is passed to the view model.
            ViewModel.OnCardboardToggled(e.Value);
        }

        void OnVideoSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            ViewModel.OnVideoSwitchToggled(e.Value);
        }
    }
}
