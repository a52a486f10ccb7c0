/*
 * Contract for opening a given URL in a browser from shared code.
 */
namespace PriviMex.Dependencies
{
    public interface IInvokeBrowser
    {
        void InvokeBrowser(string url);
    }
}
