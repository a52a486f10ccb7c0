using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Notifications;
using PriviMex.Pages;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.Services.RealtimeDatabase;
using PriviMex.SettingsService;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The steps every way into the app shares: log the learner in with a code, keep them on this
    /// device, download what the code gives (the listing's content in the active language, the
    /// sheets, the school and the media), build the home menu and open it.
    /// </summary>
    public static class CandidateStarter
    {
        /// <summary>
        /// Logs in with the code (Login3), stores learner and codes and opens the menu; a refused
        /// login throws with the server's text.
        /// </summary>
        public static async Task LoginAndOpenMenu(ICandidate candidate, Codice code, ILocalSettingsService settingsService)
        {
            await Login(candidate, code, settingsService);
            await DownloadAndOpenMenu(candidate, settingsService);
        }

        /// <summary>
        /// Registers the code, which the server may refuse (thrown with its text); a registered code
        /// becomes the active one and the menu opens with it.
        /// </summary>
        public static async Task RegisterCodeAndOpenMenu(ICandidate candidate, string code, ILocalSettingsService settingsService)
        {
            var result = await candidate.RegisterCode(code);
            if (!result.Success())
            {
                throw new Exception(result.ErrorText);
            }

            await candidate.StoreNewCode(result, true);
            await LoginAndOpenMenu(candidate, candidate.CodiceAttivo, settingsService);
        }

        /// <summary>
        /// Logs in with the code (Login3), which becomes the active one, and keeps learner and
        /// codes on this device; a refused login throws with the server's text.
        /// </summary>
        public static async Task Login(ICandidate candidate, Codice code, ILocalSettingsService settingsService)
        {
            var notificationSettings = await NotificationSettings.CreateAsync(settingsService);
            var result = await candidate.Login(code, notificationSettings);
            if (!result.Success())
            {
                throw new Exception(result.ErrorText);
            }

            await candidate.StoreCandidate();
            await candidate.StoreCodes();
            App.Candidate = candidate;
        }

        /// <summary>
        /// Takes up the learner stored on this device (settings CandidateId and CodeId), or returns
        /// null when there is none; a demo learner has candidate id 0.
        /// </summary>
        public static async Task<ICandidate> LoadStoredCandidate(ILocalSettingsService settingsService)
        {
            var idChecker = new IdChecker
            {
                CandidateId = settingsService.GetInt(LocalSettingsService.CandidateId),
                ActiveCodeId = settingsService.GetInt(LocalSettingsService.CodeId)
            };
            if (!idChecker.Valid)
            {
                return null;
            }

            var candidato = await new CandidatoRepository(App.Database).GetAsync(idChecker.CandidateId);
            var code = await new CodiceRepository(App.Database).GetFromCandidatoAsync(idChecker.ActiveCodeId, idChecker.CandidateId);
            if (candidato == null || code == null)
            {
                return null;
            }

            ICandidate candidate;
            if (idChecker.CandidateType == ECandidateType.Full)
            {
                candidate = new FullAccessCandidate(App.Database, App.MobileMgrManager);
            }
            else
            {
                candidate = new DemoCandidate(App.Database, App.MobileMgrManager);
            }

            await candidate.Start(candidato, code, await NotificationSettings.CreateAsync(settingsService));
            return candidate;
        }

        /// <summary>
        /// Downloads the content of the active code and opens the menu with it; the cloud services
        /// watch the code, and a demo learner's position is published again when it is due.
        /// </summary>
        public static async Task DownloadAndOpenMenu(ICandidate candidate, ILocalSettingsService settingsService)
        {
            await DownloadContent(candidate, settingsService);
            Application.Current.MainPage = new MenuPage();
            await StartCloudServices(candidate, settingsService);
            await WizardDemoViewModel.TrackPositionAgain(settingsService);
        }

        /// <summary>
        /// Watches the cloud record of the active code, so a login with it on another device logs
        /// this one out; the services that watched an earlier code are dismissed first.
        /// </summary>
        public static async Task StartCloudServices(ICandidate candidate, ILocalSettingsService settingsService)
        {
            App.CloudServicesManager?.DismissCloudServices();
            App.CloudServicesManager = new CrossCloudServicesManager(settingsService, CrossCloudServices.Current, candidate.GetDrivingSchoolId());
            await App.CloudServicesManager.Init();
        }

        /// <summary>
        /// The listing's content (the active language, then any major update), the sheets and their
        /// done/enabled marks, the school and media, and the home menu built from them.
        /// </summary>
        public static async Task DownloadContent(ICandidate candidate, ILocalSettingsService settingsService)
        {
            if (candidate.CodiceAttivo?.Listato != null)
            {
                var listatoService = new ListatoService(App.Database, App.MobileMgrManager);
                await listatoService.UpdateListato(candidate, false);
                if (await listatoService.CheckForMajorUpdate(candidate.CodiceAttivo.Listato.Id))
                {
                    await listatoService.UpdateListato(candidate, true);
                }

                var sheetsService = new SheetsService(App.Database, App.MobileMgrManager);
                var updateInfo = await sheetsService.CheckForUpdate(candidate);
                if (updateInfo.ShouldUpdate)
                {
                    await sheetsService.UpdateSheets(candidate, updateInfo, CrossDeviceInfo.Current.AppVersion);
                }
                await sheetsService.SyncSheets(candidate);
            }

            await candidate.LoadDrivingSchoolFeatures();
            var drivingSchoolService = new DrivingSchoolService(App.Database, App.MobileMgrManager);
            await drivingSchoolService.SaveDrivingSchoolImageUrl(settingsService, candidate.GetDrivingSchoolId());

            App.BookInfo.Reset();
            if (candidate.CodiceAttivo?.Listato != null)
            {
                await App.BookInfo.Load(candidate);
            }
        }
    }
}
