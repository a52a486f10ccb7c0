/*
 * Keeps two boolean video settings in step with their switches and detail texts. Each toggle
 * handler sets the switch property, picks the matching text and writes the value to local settings
 * at once. The constructor replays the stored values through the same handlers, so the view starts
 * from what was last saved and those values are written back unchanged.
 */
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The 360° video settings: viewing with a cardboard headset, and high or low resolution
    /// (the low one plays the "L" copy of a video). Both are stored at once and read by the
    /// players.
    /// </summary>
    public class VrSettingViewModel : BaseViewModel
    {
        private const string VrSettingTitle = "Impostazioni VR";
        private const string CardboardOnText = "Visione con visore cardboard";
        private const string CardboardOffText = "Visione a schermo intero, senza visore";
        private const string HighResolutionText = "Alta risoluzione";
        private const string LowResolutionText = "Bassa risoluzione, per connessioni lente";

        private bool _switchCardboard;
        private bool _switchVideoResolution;
        private string _textCardboardDetail;
        private string _textVideoDetail;

        public VrSettingViewModel(INavigation navigation, ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;
            Title = VrSettingTitle;

            // Going through the handlers instead of the fields fills the detail texts too, which
            // would otherwise stay null until the first toggle.
            OnCardboardToggled(settingsService.GetBool(LocalSettingsService.CardboardIsEnabled));
            OnVideoSwitchToggled(settingsService.GetBool(LocalSettingsService.VideoResolution));
        }

        public bool SwitchCardboard
        {
            get => _switchCardboard;
            set => SetProperty(ref _switchCardboard, value);
        }

        public bool SwitchVideoResolution
        {
            get => _switchVideoResolution;
            set => SetProperty(ref _switchVideoResolution, value);
        }

        public string TextCardboardDetail
        {
            get => _textCardboardDetail;
            set => SetProperty(ref _textCardboardDetail, value);
        }

        public string TextVideoDetail
        {
            get => _textVideoDetail;
            set => SetProperty(ref _textVideoDetail, value);
        }

        /// <summary>
        /// true picks the headset text and false the full-screen one; the setting is saved on every
        /// call, even when the value has not changed.
        /// </summary>
        public void OnCardboardToggled(bool value)
        {
            SwitchCardboard = value;
            TextCardboardDetail = value ? CardboardOnText : CardboardOffText;
            SettingsService.SetBool(LocalSettingsService.CardboardIsEnabled, value);
        }

        public void OnVideoSwitchToggled(bool value)
        {
            SwitchVideoResolution = value;
            // true means high resolution; false selects the low one and its slow-connection text.
            TextVideoDetail = value ? HighResolutionText : LowResolutionText;
            SettingsService.SetBool(LocalSettingsService.VideoResolution, value);
        }
    }
}
