using System.Threading.Tasks;
using PriviMex.CommonInterface;
using PriviMex.Pages;
using PriviMex.Views;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The interactive classroom part of the base view model: the progress dialog and the
    /// classroom page a scanned classroom code opens.
    /// </summary>
    public partial class BaseViewModel
    {
        protected IProgressDialog _customProgressDialog = new SProgressDialog();

        /// <summary>
        /// The classroom is shown modally in its own navigation page, so the teacher's image, poll
        /// and video pages are pushed over it and popped back to it; the view models pop the modal
        /// when the session ends.
        /// </summary>
        protected async Task OpenAulaInterattivaPage(string idSessione)
        {
            await Navigation.PushModalAsync(new SNavigationPage(new AulaInterattivaPage(idSessione)));
        }
    }
}
