/*
 * Declares one asynchronous request to open the app's settings.
 */
using System.Threading.Tasks;

namespace PriviMex.Permissions
{
    public interface IOpenSettings
    {
        Task RequestOpenAppSetting();
    }
}
