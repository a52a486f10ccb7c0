/*
 * Declares the agenda source contract and its two event delegates. Callers authenticate, subscribe
 * with a multisede id and a candidate id, then receive OnAgendaChanged. The Invoke members are
 * public so that listener objects holding only an IAgenda can move the loading chain on to its
 * next step.
 */
using PriviMex.Util;
using System.Threading.Tasks;

namespace PriviMex.AgendaDatabase
{
    public delegate void AgendaEventHandler(object source, AgendaEventArgs e);
    public delegate void ParserJsonEventHandler(object source, ParserJsonEventArgs e);

    public interface IAgenda
    {
        event AgendaEventHandler OnAgendaChanged;
        Task Authenticate();
        void CheckInfoExist();
        void GetCapabilities();
        void SubscribeToAgenda(string multisedeId, int candidateId);
        void Disconnect();
        void InvokeInstructorsReady(ParserJsonEventArgs eventArgs);
        void InvokeCapabilitiesReady(ParserJsonEventArgs eventArgs);
        void InvokeVehiclesReady(ParserJsonEventArgs eventArgs);
        void InvokeNodeInfoExistReady(bool exists);
        void SendAgendaOpened(string utcDateTime);
    }
}
