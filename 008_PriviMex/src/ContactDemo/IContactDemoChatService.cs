using System.Threading.Tasks;
using PriviMex.ContactDemo.Chat;

namespace PriviMex.ContactDemo
{
    /// <summary>
    /// Interface for the contact demo chat service
    /// </summary>
    public interface IContactDemoChatService
    {
        void Send(SContactDemoMessage message);
        /// <summary>
        /// Connect is awaitable and takes the contact demo id; Send and Disconnect return at once.
        /// </summary>
        Task Connect(int contactDemoId);
        void Disconnect();

        event GeoLocationDatabase.ContactDemoMessageEventHandler OnNewContactDemoMessage;
    }
}
