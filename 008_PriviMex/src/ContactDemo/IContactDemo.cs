/*
 * Contract for searching, selecting, updating and removing a contact demo entry. The async calls
 * take NotificationSettings, and OnContactDemoReady is its notification event.
 */
using PriviMex.Notifications;
using System.Threading.Tasks;

namespace PriviMex.ContactDemo
{
    public interface IContactDemo
    {
        Task SearchContactDemo(NotificationSettings ns);
        bool HasContactDemo();
        void SetContactDemo(long id);
        int GetContactDemo();

        event GeoLocationDatabase.ContactDemoEventHandler OnContactDemoReady;
        Task SetInterestedIn(int id, bool interested, NotificationSettings ns);
        Task RemoveEntry(NotificationSettings ns);
    }
}
