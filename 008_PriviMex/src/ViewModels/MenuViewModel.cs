/*
 * Routes app notifications to pages. While the menu is showing, it listens for "Notification"
 * messages from both the notification manager and other view models, switches the menu to its
 * first tab and opens the page for the notification type. It then sets the current notification
 * type back to NONE.
 */
using System.Threading.Tasks;
using PriviMex.Notifications.DravofenNotification;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        public override void OnAppearing()
        {
            // Both subscriptions are removed in OnDisappearing. The type is reset to NONE even
            // when HandleNotification returns early.
            MessagingCenter.Subscribe<SNotificationManager, ENotificationType>(this, "Notification", async (sender, param) =>
            {
                await HandleNotification(param);

                App.NotificationManager.CurrentNotificationType = ENotificationType.NONE;
            });

            MessagingCenter.Subscribe<BaseViewModel, ENotificationType>(this, "Notification", async (sender, param) => {

                await HandleNotification(param);

                App.NotificationManager.CurrentNotificationType = ENotificationType.NONE;
            });
        }

        public override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<SNotificationManager, ENotificationType>(this, "Notification");

            MessagingCenter.Unsubscribe<BaseViewModel, ENotificationType>(this, "Notification");
        }

        /// <summary>
        /// Does nothing unless the main page is a MenuPage with no modal open on its current tab,
        /// and does nothing for NONE. DEMO_CONTACT and DEMO_CHAT both open the demo contact screen,
        /// and any other type only switches to the first tab.
        /// </summary>
        private async Task HandleNotification(ENotificationType param)
        {
            if (!(Application.Current.MainPage is Pages.MenuPage))
                return;

            Pages.MenuPage mainPage = Application.Current.MainPage as Pages.MenuPage;
            
            if (mainPage.CurrentPage.Navigation.ModalStack != null && mainPage.CurrentPage.Navigation.ModalStack.Count > 0)
                return;

            if (!param.Equals(ENotificationType.NONE))
            {
                mainPage.CurrentPage = mainPage.Children[0];
                mainPage.CurrentPage.Focus();

                Navigation = mainPage.CurrentPage.Navigation;

                if (param.Equals(ENotificationType.AGENDA_GUIDE))
                {
                    await OpenAgendaPage();
                }
                else if (param.Equals(ENotificationType.DEMO_CONTACT) || param.Equals(ENotificationType.DEMO_CHAT))
                {
                    await OpenDemoContact();
                }
                else if (param.Equals(ENotificationType.MESSENGER))
                {
                    await ExecuteOpenMessagingPageCommand();
                }
            }
        }
    }
}
