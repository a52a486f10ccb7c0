/*
 * Lists the account's codes handed to the constructor and logs in with the one the learner
 * selects. LoadItemsCommand fills RegistrationCodes from the stored list. On the way it fetches a
 * code's listing from ListatoService when that listing is missing or belongs to another id, and it
 * sets the code's icon. InitializeCodeCommand passes App.Candidate and the selected code to
 * CandidateStarter.LoginAndOpenMenu. Both commands share the IsBusy flag, so a second tap while
 * one runs does nothing. Errors become an alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Services;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// First login of an account with several codes: lists them and starts the one the learner
    /// picks.
    /// </summary>
    public class CodeChoiceViewModel : BaseViewModel
    {
        private const string CodeChoiceTitle = "Scegli il codice";

        /// <summary>
        /// Never null: a null list from the caller becomes an empty one, and loading then shows an
        /// empty list.
        /// </summary>
        private readonly List<Codice> _codes;
        private Command _loadItemsCommand;
        private Command _initializeCodeCommand;

        public CodeChoiceViewModel(INavigation navigation, List<Codice> codes)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            Title = CodeChoiceTitle;
            _codes = codes ?? new List<Codice>();
            RegistrationCodes = new ObservableCollection<Codice>();
        }

        public ObservableCollection<Codice> RegistrationCodes { get; }

        public Codice SelectedRegistrationCode { get; set; }

        public Command LoadItemsCommand
        {
            // Built on first read and cached, so every binding gets the same Command instance.
            get { return _loadItemsCommand ?? (_loadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand())); }
        }

        public Command InitializeCodeCommand
        {
            get { return _initializeCodeCommand ?? (_initializeCodeCommand = new Command(async () => await ExecuteInitializeCodeCommand())); }
        }

        /// <summary>
        /// Each code shows the icon of its listing's licence kind.
        /// </summary>
        protected async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var listatoService = new ListatoService(App.Database, App.MobileMgrManager);

                // Cleared before refilling, so running the load again does not add each code
                // twice.
                RegistrationCodes.Clear();
                foreach (var code in _codes)
                {
                    // Refetches only when needed. For example, a code with IdListato 7 that holds
                    // a listing with Id 5 is looked up again. If the lookup returns null, the
                    // earlier listing is kept, even when that listing is null.
                    if (code.Listato == null || code.Listato.Id != code.IdListato)
                    {
                        code.Listato = await listatoService.GetListatoById(code.IdListato) ?? code.Listato;
                    }
                    // A code still without a listing passes -1 to GetIconByKid, the same fallback
                    // used on the code settings screen.
                    code.Icon = Codice.GetIconByKid(code.Listato?.Kid ?? -1);
                    RegistrationCodes.Add(code);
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

        protected async Task ExecuteInitializeCodeCommand()
        {
            // Without a selection the command returns silently, with no alert.
            if (IsBusy || SelectedRegistrationCode == null)
                return;
            try
            {
                IsBusy = true;
                await CandidateStarter.LoginAndOpenMenu(App.Candidate, SelectedRegistrationCode, SettingsService);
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
