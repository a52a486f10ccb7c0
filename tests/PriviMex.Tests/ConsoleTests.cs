using System;
using System.Threading;
using PriviMex.Pages.Popup;
using PriviMex.Views.PopupContentView;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriviMex.Tests
{
    public class ConsoleTests
    {
        /// <summary>
        /// The endpoint popup of the app on the text screen: a mistyped command gets a short answer,
        /// then picking "Milano" and tapping OK reach the view's handler.
        /// </summary>
        [Fact]
        public void MistypedCommandIsAnsweredAndTappingTheEndpointPopupChoosesMilano()
        {
            string screen = null, mistyped = null;
            MobileMgrView view = null;
            var chosen = false;
            var ui = new Thread(() =>
            {
                UiThread.Claim();
                try
                {
                    Forms.Init(null, null);
                    TextScreen.Attach(new Application { MainPage = new ContentPage { Title = "Sotto" } }, null);
                    view = new MobileMgrView { SelectedServiceEventHandler = (s, e) => chosen = true };
                    PopupNavigation.Instance.PushAsync(new MobileMgrPopupPage<ETipoMobileMgr>(view));
                    screen = TextScreen.Command(null);
                    mistyped = TextScreen.Command("tapp 2");
                    TextScreen.Command("pick 1 2");
                    TextScreen.Command("tap 2");
                }
                finally
                {
                    UiThread.Release();
                }
            });
            ui.Start();
            ui.Join();

            Assert.Contains("[1] Picker (Scegli il servizio web da utilizzare): Locale DBMS", screen);
            Assert.Contains("[2] [ OK ]", screen);
            Assert.StartsWith("unknown command: tapp; try help", mistyped);
            Assert.Equal(ETipoMobileMgr.Milano, view.tipoMobileMgr);
            Assert.True(chosen);
        }
    }
}
