/*
 * Base page for asking for one permission: the constructor binds a SinglePermissionViewModel built
 * with the page's Navigation and creates the picture, title, description and "Attiva" button. It
 * puts none of them into Content, so a subclass must place them and set requestedPermission, the
 * image source and the texts.
 */
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using PriviMex.ViewModels.Permissions;
using Xamarin.Forms;

namespace PriviMex.Permissions
{
    /// <summary>
    /// Modal screen that explains one permission and asks for it: subclasses set the permission,
    /// picture and texts and lay the views out.
    /// </summary>
    public class SinglePermission : ContentPage
    {
        protected Permission requestedPermission;
        protected Image permissionImage;
        protected Label title;
        protected Label description;
        protected Button TurnOnPermission;

        /// <summary>
        /// Null whenever BindingContext holds anything other than a SinglePermissionViewModel.
        /// </summary>
        protected SinglePermissionViewModel ViewModel => BindingContext as SinglePermissionViewModel;

        public SinglePermission()
        {
            // Navigation is read here, before any subclass constructor body runs.
            BindingContext = new SinglePermissionViewModel(Navigation);
            BackgroundColor = Color.White;
            permissionImage = new Image
            {
                HeightRequest = 120,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            title = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center
            };
            description = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            TurnOnPermission = new Button
            {
                Text = "Attiva",
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#2196F3")
            };
        }

        /// <summary>
        /// The base reports Unknown without asking the platform; subclasses override it for their
        /// own permission.
        /// </summary>
        public virtual Task<PermissionStatus> IsGranted()
        {
            return Task.FromResult(PermissionStatus.Unknown);
        }
    }
}
