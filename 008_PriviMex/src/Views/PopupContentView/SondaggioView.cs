/*
 * Holds a SessioneViewModel passed in by its creator but sets no page content of its own.
 */
using PriviMex.Services;
using PriviMex.ViewModels;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class SondaggioView : ContentPage
    {
        private SessioneViewModel sessioneViewModel;

        public SondaggioView(SessioneViewModel sessioneViewModel)
        {
            this.sessioneViewModel = sessioneViewModel;
        }
    }
}
