using PriviMex.Pages;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The scanner part of the base view model: the DRAVOFEN QR / code scanner page.
    /// </summary>
    public partial class BaseViewModel
    {
        async partial void PushScanPage()
        {
            await Navigation.PushAsync(new ScanPage());
        }
    }
}
