/*
 * Contract for a contact demo service built on location. It authenticates and disconnects,
 * publishes location and interest entries, searches contact demos, loads and sends chat messages,
 * and removes entries. Two events report contact demo changes and new messages. The Invoke methods
 * take parsed JSON or snapshot event args from callers, and the message variant adds a flag that
 * selects candidate messages.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using PriviMex.ContactDemo.Chat;
using PriviMex.Util;
using PriviMex.Notifications;
using PriviMex.GeoCoordinate;

namespace PriviMex.GeoLocationDatabase
{
    public delegate void ContactDemoEventHandler(object source, ContactDemoEventArgs e);
    public delegate void ContactDemoMessageEventHandler(object source, ContactDemoMessageEventArgs e);

    public interface IGeolocation
    {
        Task Authenticate();

        void Disconnect();

        void SetLocation(GeolocationEntry entry);

        void SetInterestedIn(GeoLocationInterestedInEntry entry);

        void SearchContactDemo(NotificationSettings ns);

        void InvokeAppIdReady(ParserJsonEventArgs eventArgs);

        void InvokeNewContactDemoMessage(CrossDataSnapshotEventArgs eventArgs, bool candidateMessages);

        void LoadDrivingSchoolChat(NotificationSettings ns, int contactDemoId);

        void SendChatMessage(SContactDemoMessage message);

        void RemoveEntry(NotificationSettings ns);

        event ContactDemoEventHandler OnContactDemoChanged;

        event ContactDemoMessageEventHandler OnNewContactDemoMessage;
    }
}
