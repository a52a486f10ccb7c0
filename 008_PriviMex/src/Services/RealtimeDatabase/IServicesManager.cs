/*
 * Declares a realtime services manager that authenticates asynchronously, subscribes by active
 * code, sends the stored app id and statistics, disconnects, and reports state changes through
 * OnStateChanged.
 */
using System.Threading.Tasks;

namespace PriviMex.Services.RealtimeDatabase
{
    public interface IServicesManager
    {
        Task Authenticate();
        void SubscribeToServices(string codiceAttivo);
        void Disconnect();
        void SendStoredAppId(string codiceAttivo, string storedAppId);
        void UpdateStatistics(string codiceAttivo, int idSchool, string storedAppId, string deviceInfo);

        event ServicesEventHandler OnStateChanged;
    }   

    public delegate void ServicesEventHandler(object source, ServicesEventArgs e);
}
