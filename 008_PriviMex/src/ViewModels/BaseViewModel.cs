using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Pages.Popup;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Views.PopupContentView;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Base of every view model: property change notification, title and busy state, the page's
    /// navigation and the alerts and popups the view models share.
    /// </summary>
    public partial class BaseViewModel : INotifyPropertyChanged
    {
        private const string ErrorAlertTitle = "Attenzione";
        private const string ErrorAlertCancel = "Chiudi";

        private string _title = string.Empty;
        private bool _isBusy;
        private DrivingSchoolService _drivingSchoolService;

        public event PropertyChangedEventHandler PropertyChanged;

        public BaseViewModel()
        {
        }

        public INavigation Navigation { get; set; }

        public ILocalSettingsService SettingsService { get; set; }

        public DrivingSchoolService DrivingSchoolService
        {
            get => _drivingSchoolService ?? (_drivingSchoolService = new DrivingSchoolService(App.Database, App.MobileMgrManager));
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, nameof(Title));
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value, nameof(IsBusy));
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// Stores the value and notifies only when it changed and, if a validation is given, when
        /// the validation accepts it.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "",
            Action onChanged = null, Func<T, T, bool> validateValue = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            if (validateValue != null && !validateValue(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected async void DisplayErrorAlert(string message)
        {
            await Application.Current.MainPage.DisplayAlert(ErrorAlertTitle, message, ErrorAlertCancel);
        }

        protected Task PushPopupOverNavigationStack(PopupPage page)
        {
            return PopupNavigation.Instance.PushAsync(page);
        }

        protected Task PopPopupFromNavigationStack()
        {
            return PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Shows the web-service picker and returns the chosen endpoint once its OK button is
        /// pressed.
        /// </summary>
        protected async Task<ETipoMobileMgr> OpenMobileMgrPopup()
        {
            var mobileMgrView = new MobileMgrView();
            var popup = new MobileMgrPopupPage<ETipoMobileMgr>(mobileMgrView);

            mobileMgrView.SelectedServiceEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(mobileMgrView.tipoMobileMgr);
            };

            await PushPopupOverNavigationStack(popup);
            return await popup.PageClosedTask;
        }

        /// <summary>
        /// True while the learner uses the demo ("Trovami e Provami") rather than an account.
        /// </summary>
        public bool AppInDemo()
        {
            return App.Candidate is DemoCandidate;
        }

        /// <summary>
        /// Logs the learner out of this device: the stored candidate and code, the home menu and
        /// the school's start image are forgotten; deleteLocalSheets also drops the sheets stored
        /// for the active code (the server keeps the results).
        /// </summary>
        protected async Task ResetApp(ICandidate candidate, bool deleteLocalSheets)
        {
            var settingsService = SettingsService ?? new LocalSettingsService();
            settingsService.SetInt(LocalSettingsService.CandidateId, -1);
            settingsService.SetInt(LocalSettingsService.CodeId, -1);
            settingsService.SetString(LocalSettingsService.StartImageSource, Util.Strings.QuizAppLogoPath);

            if (candidate != null)
            {
                if (deleteLocalSheets && candidate.CodiceAttivo?.Listato != null)
                {
                    await new SheetsService(App.Database, App.MobileMgrManager).ResetSchede(candidate);
                }
                candidate.Reset();
            }

            App.CloudServicesManager?.DismissCloudServices();
            App.CloudServicesManager = null;
            App.BookInfo.Reset();
            App.Candidate = null;
        }
    }
}
