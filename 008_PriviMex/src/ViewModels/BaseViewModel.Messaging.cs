using PriviMex.Pages;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The messenger part of the base view model: the chat a message notification opens.
    /// </summary>
    public partial class BaseViewModel
    {
        async partial void PushMessagingPage()
        {
            await Navigation.PushAsync(new MessagingPage());
        }
    }
}
