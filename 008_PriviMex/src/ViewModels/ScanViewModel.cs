/*
 * Handles QR codes read by the scanner page. Each result is parsed and scanning is paused, then
 * the code's type picks one handler that opens a web view, a video, the VR player, an interactive
 * classroom or simulator authentication. Handlers refuse a code by throwing, and
 * ExecuteAnalyzeResultCommand turns those exceptions into a retry-or-close alert, or, for any
 * other exception, quietly turns scanning back on. IsAnalyzing and IsScanning change together
 * through ScannerEnabled, which the constructor, the page lifecycle methods and the VR player's
 * closing message use to pause and resume scanning.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.DeviceSensors;
using PriviMex.AuthDravofenDatabase;
using PriviMex.Dependencies;
using PriviMex.Exceptions;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.RealtimeDatabase;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.Util.QrCode;
using PriviMex.Views.PopupContentView;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace PriviMex.ViewModels
{
    public class ScanViewModel : BaseViewModel
    {
        bool _isAnalyzing;
        public const string IsAnalyzingPropertyName = "IsAnalyzing";

        bool _isScanning;
        public const string IsScanningPropertyName = "IsScanning";

        /// <summary>
        /// Created on the first read of AnalyzeResultCommand and reused after that.
        /// </summary>
        Command _analyzeResultCommand;

        public ScanViewModel(INavigation navigation, ILocalSettingsService settingsService)
        {

            Navigation = navigation;
            // Scanning is on as soon as the view model exists, and the lifecycle methods toggle it
            // later.
            ScannerEnabled(true);
            SettingsService = settingsService;
            Title = "Scansiona il QR-Code";
        }


        public bool IsAnalyzing
        {
            get
            {
                return _isAnalyzing;
            }
            set
            {
                _isAnalyzing = value;
                OnPropertyChanged(IsAnalyzingPropertyName);
            }
        }

        public bool IsScanning
        {
            get { return _isScanning; }
            set
            {
                _isScanning = value;
                OnPropertyChanged(IsScanningPropertyName);
            }
        }


        /// <summary>
        /// Commands
        /// </summary>
        public Command AnalyzeResultCommand
        {
            // The command parameter arrives as object, and ExecuteAnalyzeResultCommand turns it
            // into text with ToString.
            get { return _analyzeResultCommand ?? (_analyzeResultCommand = new Command<object>((param) => ExecuteAnalyzeResultCommand(param))); }
        }




        protected void ExecuteAnalyzeResultCommand(object result)
        {
            // The work runs on the UI thread because it shows alerts, pushes pages and raises
            // property changes.
            Device.BeginInvokeOnMainThread(async () =>
             {
                 try
                 {
                     SQrCode qrCode = new SQrCode(result.ToString());
                     // Scanning is paused before any handler runs, so further reads cannot start
                     // another handler while this one is busy. The catch blocks below turn it back
                     // on or leave the page.
                     ScannerEnabled(false);
                     if (qrCode.Type == EQrCodeType.Unknown)
                     {
                         // Unknown codes reach the SQrCodeException handler, so the user gets the
                         // same retry-or-close alert as for an invalid code.
                         throw new SQrCodeException("Codice non riconosciuto.");
                     }
                     switch (qrCode.Type)
                     {
                         case EQrCodeType.Aula:
                             await OpenAula(qrCode);
                             break;
                         case EQrCodeType.Vr:
                             await OpenVr(qrCode);
                             break;
                         case EQrCodeType.Video:
                             await OpenVideo(qrCode);
                             break;
                         case EQrCodeType.WebView:
                             await OpenWebView(qrCode);
                             break;
                         case EQrCodeType.Auth:
                             await OpenAuth(qrCode);
                             break;
                     }
                 }
                 catch (VRNotSupportedException ex)
                 {
                     await this.DisplayErrorAndAskForEnablingScanner(ex.Message);
                 }
                 catch (AulaInterattivaException ex)
                 {
                     await this.DisplayErrorAndAskForEnablingScanner(ex.Message);
                 }
                 catch (SQrCodeException ex)
                 {
                     await this.DisplayErrorAndAskForEnablingScanner(ex.Message);
                 }
                 catch (Exception)
                 {
                     // Any other failure shows no message. The dialog is hidden and scanning
                     // resumes so the user can simply scan again.
                     await _customProgressDialog.Hide();
                     ScannerEnabled(true);
                 }
             }
            );
        }


        private async Task DisplayErrorAndAskForEnablingScanner(string message)
        {
            // A classroom code refused after the progress dialog was shown must not leave it open.
            await _customProgressDialog.Hide();
            // DisplayAlert returns true for the accept button, so "Riprova" resumes scanning and
            // "Chiudi scanner" leaves the scan page.
            bool enableScanner = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Attenzione", message, "Riprova", "Chiudi scanner");
            if (enableScanner)
            {
                ScannerEnabled(true);
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        async Task OpenWebView(SQrCode qrCode)
        {
            await Navigation.PushModalAsync(new WebViewMediaPage(qrCode.Code));
        }



        async Task OpenAula(SQrCode qrCode)
        {
            _customProgressDialog.Show("Attendi", "Preparazione aula interattiva...");
            CodiceSessione codice = new CodiceSessione(qrCode.Code);

            // An invalid code is refused with the generic message. A valid code whose major
            // version is above the app's is refused with an update message instead.
            if (codice.IsValid())
            {
                if (!codice.VersioneAula.VersioneMajorMaggiore(Config.versioneAppAulaInterattiva))
                {
                    //Version is slightly different, show warn to the user
                    if (codice.VersioneAula.VersioneMinorMaggiore(Config.versioneAppAulaInterattiva))
                        DisplayErrorAlert("Versione Quiz App non aggiornata, alcune funzionalità dell'aula interattiva potrebbero non essere disponibili. Si consiglia di aggiornare l'app.");

                    //Authenticate to realtime database
                    await _customProgressDialog.Hide();
                    await CrossSessionManager.Current.Authenticate();

                    //Show aula interattiva
                    await OpenAulaInterattivaPage(codice.IdSessione);
                }
                //Session version is too high for this app
                else
                {
                    throw new AulaInterattivaException("Aggiornare Quiz App per poter utilizzare l'aula interattiva.");
                }
            }
            else
            {
                throw new SQrCodeException("Codice non valido.");
            }
        }


        async Task OpenAuth(SQrCode qrCode)
        {
            // The code is read with the authentication-QR parser rather than the constructor used
            // for classroom codes. The same validity and major-version checks follow, this time
            // against the authentication version constant.
            CodiceSessione codiceSessione = CodiceSessione.FromAuthenticationQR(qrCode.Code);
            if (codiceSessione.IsValid())
            {
                if (!codiceSessione.VersioneAula.VersioneMajorMaggiore(Config.versioneAppAutenticazione))
                {
                    // The instruction popup is awaited before the progress dialog appears, so the
                    // two are not on screen together. If authentication throws, the catch blocks
                    // in ExecuteAnalyzeResultCommand hide the dialog.
                    await ShowAuthInstruction();
                    _customProgressDialog.Show("Attendi", "Autenticazione in corso...");
                    await PerformAuthentication(codiceSessione);
                    await _customProgressDialog.Hide();
                    // On success the scan page is closed instead of scanning being resumed.
                    await Navigation.PopAsync();
                }
                else
                {
                    throw new AulaInterattivaException("Aggiornare Quiz App per poter utilizzare l'autenticazione.");
                }
            }
            else
            {
                throw new SQrCodeException("Codice non valido.");
            }
        }

        /// <summary>
        /// How the simulator connection works, until the learner ticks "Non mostrare più".
        /// </summary>
        async Task ShowAuthInstruction()
        {
            // Returns at once if the learner has already opted out.
            if (SettingsService.GetBool(LocalSettingsService.DontShowAuthInstructionAgain))
                return;

            var instructionView = new AuthInstructionView();
            // The lambda hands whatever closing callback ShowPopupUntilClosed supplies to the
            // view's InstructionEventHandler.
            await ShowPopupUntilClosed(new AulaDisclaimerPopupPage<bool>(instructionView), closing => instructionView.InstructionEventHandler = closing);
            // The checkbox state is saved after every showing, so ticking it once suppresses every
            // later popup.
            SettingsService.SetBool(LocalSettingsService.DontShowAuthInstructionAgain, instructionView.DontShowInstructionAgain);
        }

        async Task PerformAuthentication(CodiceSessione codiceSessione)
        {


            // Login happens only for a candidate with a positive id, after the sign-in Login
            // needs. Disconnect runs in either case.
            var id = App.Candidate.GetId();
            try
            {
                // Because of the short-circuiting &&, Authenticate is not even attempted when the
                // id is not positive. A false result from Authenticate skips Login.
                if (id > 0 && await CrossAuthDravofen.Current.Authenticate())
                {
                    await CrossAuthDravofen.Current.Login(codiceSessione.IdSessione, id);
                }
            }
            finally
            {
                // This also runs when Authenticate or Login throws, and the exception then
                // continues to the caller.
                CrossAuthDravofen.Current.Disconnect();
            }
        }

        async Task OpenVr(SQrCode qrCode)
        {
            // Two query parameters are appended: app=true every time, and res=1 or res=0 from the
            // VideoResolution setting. For example, a code ending in "?v=9" with that setting on
            // becomes "?v=9&app=true&res=1".
            qrCode.Code = qrCode.Code + "&app=true";
            qrCode.Code = qrCode.Code + (SettingsService.GetBool("VideoResolution") ? "&res=1" : "&res=0");

            // The player needs both sensors. If either is missing, VRNotSupportedException gives
            // the user the retry-or-close alert.
            if (CrossDeviceSensors.Current.Accelerometer.IsSupported && CrossDeviceSensors.Current.Gyroscope.IsSupported)
            {
                bool cardboardIsEnabled = SettingsService.GetBool("CardboardIsEnabled");
                DependencyService.Get<IVideoWidgetView>().InitializeVideoview(qrCode.Code, cardboardIsEnabled);
                // Here OnDisappearing only pauses scanning and does not navigate.
                OnDisappearing();

                MessagingCenter.Subscribe<Droid.S360VideoPlayerActivity>(this, "videoWidgetClosing", (sender) =>
                {
                    // The handler unsubscribes itself first, so each VR launch resumes scanning at
                    // most once and handlers from repeated launches do not pile up.
                    MessagingCenter.Unsubscribe<Droid.S360VideoPlayerActivity>(this, "videoWidgetClosing");
                    OnAppearing();
                });
            }
            else
            {
                throw new VRNotSupportedException("Per vedere questo tipo di video il dispositivo deve avere accelerometro e giroscopio.");
            }
        }

        async Task OpenVideo(SQrCode qrCode)
        {
            await Navigation.PushModalAsync(new VideoPlayerPage(qrCode.Code));
        }

        /// <summary>
        /// While the native VR player is in front the scan page counts as hidden: scanning stays
        /// off until the player closes and scanning resumes.
        /// </summary>
        public override void OnAppearing()
        {
            ScannerEnabled(true);
        }

        public override void OnDisappearing()
        {
            ScannerEnabled(false);
        }

        public void ScannerEnabled(bool currentStatus)
        {
            // Both flags take the same value, and each setter raises its own change notification.
            IsAnalyzing = currentStatus;
            IsScanning = currentStatus;
        }

    }
}
