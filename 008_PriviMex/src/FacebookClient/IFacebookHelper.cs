using System.Threading.Tasks;

namespace PriviMex.FacebookClient
{
    /// <summary>
    /// Facebook as the platform offers it: a link shared through Facebook's share dialog.
    /// </summary>
    public interface IFacebookHelper
    {
        /// <summary>
        /// Completed once the post is published; Canceled when the user closes the dialog.
        /// </summary>
        Task<FacebookActionStatus> ShareLinkAsync(string url);
    }
}
