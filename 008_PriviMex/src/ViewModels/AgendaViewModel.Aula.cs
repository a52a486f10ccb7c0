using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviMex.Pages;
using PriviMex.RealtimeDatabase;
using PriviMex.RealtimeDatabase.Interface;
using PriviMex.Util;
using PriviMex.Views.PopupContentView;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The classroom part of the agenda: meetings the candidate is invited to, the answer to the
    /// invite and joining a running meeting's room.
    /// </summary>
    public partial class AgendaViewModel
    {
        private List<AulaRoom> _rooms = new List<AulaRoom>();
        private double _deltaTime;

        async partial void ConnectMeetings()
        {
            try
            {
                CrossSessionManager.Current.OnSessionRooms += OnSessionRooms;
                _deltaTime = await CrossSessionManager.Current.Authenticate();
                await CrossSessionManager.Current.HasInvitedToRoom(App.Candidate.IdMultisede);
            }
            catch (Exception ex)
            {
                DisplayErrorAlert("Non è stato possibile caricare le lezioni in aula: " + ex.Message);
            }
        }

        /// <summary>
        /// The agenda only reads the rooms once; the session a joined room follows belongs to its
        /// page, which is pushed over the agenda and disconnects it when it leaves.
        /// </summary>
        partial void DisconnectMeetings()
        {
            CrossSessionManager.Current.OnSessionRooms -= OnSessionRooms;
        }

        private void OnSessionRooms(object source, SessioneRoomsEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _rooms = e.Rooms == null ? new List<AulaRoom>() : new SAulaRoomList(e.Rooms).ListaAulaRoom;
                _meetings = _rooms.Select(room => new AgendaReservation(room)).ToList();
                ShowAgenda();
            });
        }

        /// <summary>
        /// The cell hands over the meeting as it shows it; the room with its meeting id is looked
        /// up by session. A running meeting in its time window is joined, otherwise the user
        /// answers the invite.
        /// </summary>
        async partial void OpenInviteStatus(AulaRoom room)
        {
            var aulaRoom = _rooms.FirstOrDefault(r => r.AulaSessionId == room.AulaSessionId);
            if (aulaRoom == null)
                return;

            if (aulaRoom.IsStarted() && aulaRoom.IsInRange(_deltaTime))
            {
                await JoinMeeting(aulaRoom);
                return;
            }

            var inviteStatusView = new InviteStatusView(aulaRoom);
            var popup = new PopupPage { Content = inviteStatusView };
            inviteStatusView.SelectedInviteStatusEventHandler = async (s, e) =>
            {
                await PopPopupFromNavigationStack();
                if (inviteStatusView.NewStatus == -1)
                    return;

                CrossSessionManager.Current.SendInviteStatus(App.Candidate.GetId(), inviteStatusView.NewStatus, aulaRoom.AulaSessionId);
                aulaRoom.UpdateInviteStatus(inviteStatusView.NewStatus);
                _meetings = _rooms.Select(r => new AgendaReservation(r)).ToList();
                ShowAgenda();
            };
            await PushPopupOverNavigationStack(popup);
        }

        /// <summary>
        /// Asks the classroom provider to join the meeting as attendee and opens its room page.
        /// </summary>
        internal async Task JoinMeeting(AulaRoom aulaRoom)
        {
            try
            {
                IsBusy = true;
                var bbbManager = new BBBManager(aulaRoom.Id, App.Candidate.GetUsername(), App.Candidate.GetId().ToString());
                JObject json = await bbbManager.RequestMeeting();
                var meeting = json == null ? new BBBMeeting() : bbbManager.BuildMeetingFromJson(new ParserJson(json));
                if (!meeting.IsValid())
                {
                    DisplayErrorAlert("Non è possibile entrare nella lezione: " + (json?["response"]?["message"] ?? "nessuna risposta dal server"));
                    return;
                }

                var roomUrl = meeting.GetUrl(aulaRoom.Id, App.AulaHttpController.Value.CounterRedirect++);
                await Navigation.PushModalAsync(new AulaWebPage(aulaRoom.AulaSessionId, roomUrl));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
