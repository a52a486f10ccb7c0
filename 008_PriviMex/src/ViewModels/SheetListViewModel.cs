using System;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The sheets of one group: starting one loads it, decides whether it is taken again or shown
    /// corrected, and opens its sheet page. Sheets not enabled for the account do not start.
    /// </summary>
    public class SheetListViewModel : BaseViewModel
    {
        private const string SheetNotEnabledText = "Questa scheda non è ancora disponibile.";
        private const string SheetNotEnabledDemoText = "Questa scheda non è disponibile nella versione di prova. Trova un'autoscuola DRAVOFEN e riceverai un codice Quiz App";

        private readonly Gruppo _group;
        private Command _startSheetCommand;

        public SheetListViewModel(INavigation navigation, Gruppo group)
        {
            Navigation = navigation;
            _group = group;
            Title = group.Name;
        }

        /// <summary>
        /// Set by the page on the first tap, so further taps start nothing until it is cleared.
        /// </summary>
        public bool IsOpeningSheet { get; set; }

        public Command StartSheetCommand
        {
            get { return _startSheetCommand ?? (_startSheetCommand = new Command<SheetItem>(async (SheetItem item) => await ExecuteStartSheetCommand(item))); }
        }

        private async Task ExecuteStartSheetCommand(SheetItem sheetItem)
        {
            if (IsBusy)
            {
                return;
            }

            bool pushed = false;
            try
            {
                IsBusy = true;

                if (!sheetItem.IsEnabled(AppInDemo()))
                {
                    DisplayErrorAlert(AppInDemo() ? SheetNotEnabledDemoText : SheetNotEnabledText);
                    return;
                }

                Scheda scheda = await SheetsService.LoadScheda(sheetItem.Id);
                var sheet = await SheetsService.InitSheetWithCheckRepeat(scheda, App.Database, App.Candidate);

                var sheetPage = MakeSheetPageCreator(sheet).GetQuizFrame();
                sheetPage.SetNavigationContext(Navigation);

                await Navigation.PushAsync(sheetPage);
                pushed = true;
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                // The page clears the flag when it comes back; a sheet that did not open is
                // released here.
                if (!pushed)
                {
                    IsOpeningSheet = false;
                }
                IsBusy = false;
            }
        }
    }
}
