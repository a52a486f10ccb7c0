using System;
using System.Threading.Tasks;
using PriviMex.SettingsService;
using PriviMex.ViewModels.Interface;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// First login of an account with no codes: register the code the school gave, or go on
    /// without one (only the school's quizzes).
    /// </summary>
    public class CodeRegistrationViewModel : BaseViewModel
    {
        private const string CodeRegistrationTitle = "Registra codice";

        private string _registrationCode = string.Empty;
        private Command _registerCodeCommand;
        private Command _startWithoutCodeCommand;

        public CodeRegistrationViewModel(INavigation navigation)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            Title = CodeRegistrationTitle;
        }

        public string RegistrationCode
        {
            get => _registrationCode;
            set => SetProperty(ref _registrationCode, value, SignUpViewModelConst.RegistrationCodePropertyName);
        }

        public Command RegisterCodeCommand
        {
            get { return _registerCodeCommand ?? (_registerCodeCommand = new Command(async () => await ExecuteRegisterCodeCommand())); }
        }

        public Command StartWithoutCodeCommand
        {
            get { return _startWithoutCodeCommand ?? (_startWithoutCodeCommand = new Command(async () => await ExecuteStartWithoutCodeCommand())); }
        }

        /// <summary>
        /// The code is checked on the device first, then registered by the server, which may refuse
        /// it; a registered code becomes the active one.
        /// </summary>
        protected async Task ExecuteRegisterCodeCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await CandidateStarter.RegisterCodeAndOpenMenu(App.Candidate, RegistrationCode, SettingsService);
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

        protected async Task ExecuteStartWithoutCodeCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var candidate = App.Candidate;
                await candidate.StartWithoutCode();
                await CandidateStarter.LoginAndOpenMenu(candidate, candidate.CodiceAttivo, SettingsService);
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
