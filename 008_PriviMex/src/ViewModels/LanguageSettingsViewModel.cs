/*
 * Lists the languages of the active code's listing and switches the one in use.
 * ExecuteLoadItemsCommand rebuilds Languages from the local database and marks the active entry.
 * ExecuteHandleItemSelection works in this order: it stores the chosen language on the candidate,
 * then has ListatoService update the listing, then reloads App.BookInfo, then sends
 * SwitchLanguageCompleted. If the listing update throws, the language is put back to the previous
 * one. Both commands check and set the shared IsBusy flag, so a second tap while one runs is
 * ignored.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The quiz languages of the active code's listing: picking one downloads its content if
    /// missing (UpdData2) and makes it the active language.
    /// </summary>
    public class LanguageSettingsViewModel : BaseViewModel
    {
        private const string LanguageSettingsTitle = "Lingua";
        private const string ActiveLanguageMessage = "In uso";

        private Command _loadItemsCommand;
        private Command _handleItemSelection;

        public LanguageSettingsViewModel(INavigation navigation)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            Title = LanguageSettingsTitle;
            Languages = new ObservableCollection<Lingua>();
        }

        public ObservableCollection<Lingua> Languages { get; }

        public Lingua SelectedItem { get; set; }

        public Command LoadItemsCommand
        {
            get { return _loadItemsCommand ?? (_loadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand())); }
        }

        public Command HandleItemSelection
        {
            get { return _handleItemSelection ?? (_handleItemSelection = new Command(async () => await ExecuteHandleItemSelection())); }
        }

        /// <summary>
        /// The active language reads "In uso" under its name.
        /// </summary>
        protected async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                // The list is cleared before the null check, so with no active code or listing it
                // ends up empty instead of keeping an earlier listing's languages.
                Languages.Clear();

                var activeCode = App.Candidate?.CodiceAttivo;
                // Returning here still runs the finally block, so IsBusy is reset.
                if (activeCode?.Listato == null)
                    return;

                var languages = await new LinguaRepository(App.Database).GetListFromListatoAsync(activeCode.Listato.Id);
                foreach (var language in languages)
                {
                    if (language.IdLingua == activeCode.IdLinguaAttiva)
                    {
                        // The change is made on the loaded object itself, which is the object the
                        // list displays.
                        language.Traduzione = ActiveLanguageMessage;
                    }
                    Languages.Add(language);
                }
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
        /// If the download fails, the language in use stays the previous one.
        /// </summary>
        protected async Task ExecuteHandleItemSelection()
        {
            // Until the view sets SelectedItem, it is null and nothing happens.
            if (IsBusy || SelectedItem == null)
                return;

            var candidate = App.Candidate;
            var previousLanguage = candidate.CodiceAttivo.IdLinguaAttiva;
            // Picking the language already in use skips every update but still sends
            // SwitchLanguageCompleted, so listeners react as they do to a successful switch.
            if (SelectedItem.IdLingua == previousLanguage)
            {
                MessagingCenter.Send(this, MessagingProtocol.SwitchLanguageCompleted);
                return;
            }

            try
            {
                IsBusy = true;
                // The language is stored before UpdateListato is called with the candidate. If
                // that call throws, the inner catch restores previousLanguage and rethrows, so the
                // outer catch shows the message and finally clears IsBusy.
                await candidate.UpdateLanguage(SelectedItem.IdLingua);
                try
                {
                    await new ListatoService(App.Database, App.MobileMgrManager).UpdateListato(candidate, false);
                }
                catch
                {
                    await candidate.UpdateLanguage(previousLanguage);
                    throw;
                }

                // BookInfo is reset and reloaded only after the listing update succeeded, so after
                // a failure the previous content stays loaded.
                App.BookInfo.Reset();
                await App.BookInfo.Load(candidate);

                MessagingCenter.Send(this, MessagingProtocol.SwitchLanguageCompleted);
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
