/*
 * Shows the learner's codes from App.Candidate, registers new ones and switches between them.
 * ShowCodes runs at construction and again after every change. It fills the active code's name,
 * text and icon, or a "no code" state, and it sets the icon of each other code. Registering calls
 * candidate.RegisterCode and then StoreNewCode. Only when there was no active code before does it
 * go on to log in, download content, start cloud services and send SwitchCodeCompleted. Switching
 * codes, after a confirmation, runs those same three CandidateStarter steps in the same order. All
 * commands share IsBusy and report errors as alerts.
 */
using System;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.SettingsService;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The learner's codes: the active one, the registration of a new one (checked on the device,
    /// then by the server, which may refuse it) and the switch to another code of the account.
    /// </summary>
    public class CodeSettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Property names passed to SetProperty; each must match its property's name for bindings
        /// to refresh.
        /// </summary>
        public const string ActiveCodeNamePropertyName = "ActiveCodeName";
        public const string ActiveCodeTextPropertyName = "ActiveCodeText";
        public const string ActiveCodeImagePropertyName = "ActiveCodeImage";
        public const string NewCodePropertyName = "NewCode";

        private const string CodeSettingsTitle = "Codici";
        private const string NoActiveCodeName = "Nessun codice";
        private const string NoActiveCodeText = "Registra il codice che ti ha dato l'autoscuola";
        private const string CodeRegisteredTitle = "Codice registrato";
        private const string CodeRegisteredText = "Il codice è stato aggiunto ai tuoi codici.";
        /// <summary>
        /// {0} is filled with the chosen code's NomeCd.
        /// </summary>
        private const string SwitchCodeAlertText = "Vuoi fare i quiz del codice {0}?";

        private string _activeCodeName = string.Empty;
        private string _activeCodeText = string.Empty;
        private ImageSource _activeCodeImage;
        private string _newCode = string.Empty;

        private Command _registerNewCodeCommand;
        private Command _openScanPageCommand;
        private Command _startOtherCodeCommand;

        public CodeSettingsViewModel(INavigation navigation)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            Title = CodeSettingsTitle;
            // Reads App.Candidate as it is at construction; a null candidate gives the "no code"
            // state and leaves the other codes untouched.
            ShowCodes();
        }

        public string ActiveCodeName
        {
            get => _activeCodeName;
            set => SetProperty(ref _activeCodeName, value, ActiveCodeNamePropertyName);
        }

        public string ActiveCodeText
        {
            get => _activeCodeText;
            set => SetProperty(ref _activeCodeText, value, ActiveCodeTextPropertyName);
        }

        public ImageSource ActiveCodeImage
        {
            get => _activeCodeImage;
            set => SetProperty(ref _activeCodeImage, value, ActiveCodeImagePropertyName);
        }

        public string NewCode
        {
            get => _newCode;
            set => SetProperty(ref _newCode, value, NewCodePropertyName);
        }

        public Command RegisterNewCodeCommand
        {
            get { return _registerNewCodeCommand ?? (_registerNewCodeCommand = new Command(async () => await ExecuteRegisterNewCodeCommand())); }
        }

        public Command OpenScanPageCommand
        {
            get { return _openScanPageCommand ?? (_openScanPageCommand = new Command(async () => await OpenScanPage())); }
        }

        public Command StartOtherCodeCommand
        {
            get { return _startOtherCodeCommand ?? (_startOtherCodeCommand = new Command<Codice>(async (code) => await ExecuteStartOtherCodeCommand(code))); }
        }

        /// <summary>
        /// The active code and the icons of the other codes, by their listing's licence kind.
        /// </summary>
        private void ShowCodes()
        {
            var candidate = App.Candidate;
            var activeCode = candidate?.CodiceAttivo;
            // An IdCodice of 0 counts as no active code, the same test used in
            // ExecuteRegisterNewCodeCommand.
            if (activeCode == null || activeCode.IdCodice == 0)
            {
                ActiveCodeName = NoActiveCodeName;
                ActiveCodeText = NoActiveCodeText;
                ActiveCodeImage = Codice.GetIconByKid(-1);
            }
            else
            {
                ActiveCodeName = activeCode.NomeCd;
                ActiveCodeText = activeCode.StringaCodice;
                // An active code without a listing gets the icon for -1, like the empty state.
                ActiveCodeImage = Codice.GetIconByKid(activeCode.Listato?.Kid ?? -1);
            }

            if (candidate?.AltriCodici != null)
            {
                foreach (var code in candidate.AltriCodici)
                {
                    // Icons are set on the code objects in place; no collection is replaced here.
                    code.Icon = Codice.GetIconByKid(code.Listato?.Kid ?? -1);
                }
            }
        }

        protected async Task ExecuteRegisterNewCodeCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var candidate = App.Candidate;
                // A refusal's ErrorText is thrown below, so the catch shows the server's own text
                // as the alert.
                var result = await candidate.RegisterCode(NewCode);
                if (!result.Success())
                {
                    throw new Exception(result.ErrorText);
                }

                // Read before StoreNewCode, so it reflects the state before the new code is
                // stored; the login below then uses CodiceAttivo as it is after storing.
                var hadActiveCode = candidate.CodiceAttivo != null && candidate.CodiceAttivo.IdCodice != 0;
                await candidate.StoreNewCode(result, false);
                // Cleared only on success; after a refusal the typed code stays in the field so it
                // can be corrected.
                NewCode = string.Empty;

                // A learner without a code starts with the new one at once.
                if (!hadActiveCode)
                {
                    // Login, download and cloud start run in this order, as in
                    // ExecuteStartOtherCodeCommand; if one throws, the later ones and the message
                    // are skipped.
                    await CandidateStarter.Login(candidate, candidate.CodiceAttivo, SettingsService);
                    await CandidateStarter.DownloadContent(candidate, SettingsService);
                    await CandidateStarter.StartCloudServices(candidate, SettingsService);
                    ShowCodes();
                    MessagingCenter.Send(this, MessagingProtocol.SwitchCodeCompleted);
                    // Returning here skips the "code registered" alert, since the
                    // SwitchCodeCompleted message takes its place.
                    return;
                }

                ShowCodes();
                // With an active code already present, the new code is only added to the account
                // and the active one stays.
                await Application.Current.MainPage.DisplayAlert(CodeRegisteredTitle, CodeRegisteredText, Util.Strings.Ok);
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

        /// <summary>
        /// Logs in with the other code (Login3), which becomes the active one, downloads its
        /// content and watches its cloud record; the menu then goes back home.
        /// </summary>
        protected async Task ExecuteStartOtherCodeCommand(Codice code)
        {
            if (IsBusy || code == null)
                return;

            var confirmText = string.Format(SwitchCodeAlertText, code.NomeCd);
            // The confirmation comes before IsBusy is set; answering No leaves everything
            // unchanged.
            if (!await Application.Current.MainPage.DisplayAlert(CodeSettingsTitle, confirmText, Util.Strings.Yes, Util.Strings.No))
                return;

            try
            {
                IsBusy = true;
                var candidate = App.Candidate;
                // The chosen code is passed to Login, which makes it the active one; ShowCodes
                // then shows it as active.
                await CandidateStarter.Login(candidate, code, SettingsService);
                await CandidateStarter.DownloadContent(candidate, SettingsService);
                await CandidateStarter.StartCloudServices(candidate, SettingsService);
                ShowCodes();
                // Sent only after all three steps succeed; a failure shows an alert and leaves the
                // screen as it was.
                MessagingCenter.Send(this, MessagingProtocol.SwitchCodeCompleted);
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
    }
}
