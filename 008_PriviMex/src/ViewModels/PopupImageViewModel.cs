/*
 * Backs an image popup whose command removes it through PopPopupFromNavigationStack.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class PopupImageViewModel : BaseViewModel
    {
        #region Fields
        
        /// <summary>
        /// Set before the await, so the pop runs at most once per instance and later taps, even
        /// during the pop, do nothing.
        /// </summary>
        bool popped;
        
        Command _popImageCommand;
        
        #endregion
        
        #region Properties

        public Command PopImageCommand =>
            _popImageCommand ?? (_popImageCommand = new Command(async () => await ExecutPopImageCommand()));

        public const string PopImageCommandPropertyName = "PopImageCommand";

        #endregion
        
        #region Methods
        
        protected async Task ExecutPopImageCommand()
        {
            if (!popped)
            { 
                popped = true;
                
                await PopPopupFromNavigationStack();
            }
        }
        
        #endregion
    }
}
