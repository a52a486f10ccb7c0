/*
 * Declares a realtime session manager that keeps a current Sessione. Callers subscribe, answer and
 * send player or invite status using a candidate id, and results come back through four events. In
 * C# an event can only be raised inside its declaring class, so InvokeSessionExists and
 * InvokeRoomsExists let outside code fire OnSessionExists and OnSessionRooms. Exists takes a
 * session id and returns nothing.
 */
using PriviMex.RealtimeDatabase.Model;
using System.Threading.Tasks;

namespace PriviMex.RealtimeDatabase.Interface
{
    public interface ISessioneManager
    {
        Sessione CurrentSession { get; set; }

        event SessioneEventHandler OnStateChanged;
        event SessioneEventHandler OnSessionClosed;
        event SessioneExistsEventHandler OnSessionExists;
        event SessioneRoomsEventHandler OnSessionRooms;

        void SubscribeToSession(string sessionId);
        void SendSubscription(long candidateId);
        void RemoveSubscription(long candidateId);
        bool HasSubscription(long candidateId);
        /// <summary>
        /// SendAnswer is the only send call that returns a value, a Risposta. The other send calls
        /// all return void.
        /// </summary>
        Risposta SendAnswer(bool answer, long candidateId);
        void SendPlayerStatus(long candidateId);
        void SendInviteStatus(long candidateId, int answer, string sessionId);
        void Exists(string sessionId);
        void InvokeSessionExists(SessioneExistsEventArgs eventArgs);
        void InvokeRoomsExists(SessioneRoomsEventArgs eventArgs);
        Task<double> Authenticate();
        void Disconnect();

        Task HasInvitedToRoom(string multisedeId);
    }

    /// <summary>
    /// Each delegate follows the sender-plus-args pattern, and there is one delegate for each
    /// event-args type used by the events above.
    /// </summary>
    public delegate void SessioneEventHandler(object source, SessioneEventArgs e);
    public delegate void SessioneExistsEventHandler(object source, SessioneExistsEventArgs e);
    public delegate void SessioneRoomsEventHandler(object source, SessioneRoomsEventArgs e);
}
