/*
 * Drives a one-to-one chat screen over the shared WebSocketWrapper singleton. OnAppearing
 * subscribes to MessagingCenter events from the wrapper and opens the socket if it is not open;
 * the "ConnectionGranted" handler picks the friend and calls LoadMessages, whose one-shot
 * subscription fills Messages from the server's reply. Outgoing text is trimmed, cut into chunks
 * of at most MaxLength characters and sent as one Message each, starting with an empty MessageId
 * that a later "UpdateStatus" event fills in. Older history is fetched on demand and inserted at
 * the top of the list. OnDisappearing drops those subscriptions, detaches the connectivity handler
 * and force-closes the socket.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.WebSocketClient;
using PriviMex.WebSocketClient.Entities;
using PriviMex.WebSocketClient.Messages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class MessagingViewModel : BaseViewModel
    {
        /// <summary>
        /// Upper bound on characters per sent Message; longer text is split into segments of this
        /// size, so 2500 characters become segments of 1024, 1024 and 452.
        /// </summary>
        private const int MaxLength = 1024;

        /// <summary>
        /// Conversation partner; null until the "ConnectionGranted" handler assigns one, and the
        /// send and load paths return early while it is null.
        /// </summary>
        private Friend _friend;
        /// <summary>
        /// Read once from local settings at construction and passed to WebSocketWrapper.Setup
        /// before each connect or reconnect.
        /// </summary>
        private readonly string _appId;

        public const string MessagesPropertyName = "Messages";
        /// <summary>
        /// Conversation in chronological order: new messages are appended at the end and older
        /// history is inserted at index 0, with most changes scheduled through
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        private ObservableCollection<Message> _messages = new ObservableCollection<Message>();

        public const string MessageToSendPropertyName = "MessageToSend";
        private string _messageToSend = String.Empty;

        public const string CurrentMessagePropertyName = "CurrentMessage";
        /// <summary>
        /// Set whenever a message is added; after an older-history load it is set back to the
        /// message that was first before the insert.
        /// </summary>
        private Message _currentMessage;

        private Command _sendMessageCommand;

        private Command _loadLessRecentMessageCommand;

        public MessagingViewModel(INavigation navigation)
        {
            Navigation = navigation;

            var settings = new LocalSettingsService();
            _appId = settings.GetString("AppId");

            // The list starts empty, which matters because LoadMessages only fills it from the
            // server while it is empty.
            Messages.Clear();
        }

        /// <summary>
        /// Applies a server status update to a shown message. The first message still carrying an
        /// empty MessageId is treated as the one being acknowledged and takes the server's id,
        /// status and time, so the pairing relies on acknowledgements arriving in the order
        /// messages were sent; only when no such message exists is the update matched by MessageId.
        /// </summary>
        private void UpdateMessage(UpdateStatusMessage statusMessage)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var message = Messages.FirstOrDefault(msg => msg.MessageId.Equals(String.Empty));

                if (message != null)
                {
                    message.MessageId = statusMessage.MessageId;
                    message.Status = statusMessage.Status;
                    message.Time = statusMessage.Time;

                    return;
                }

                // An already-acknowledged message gets only its status and time refreshed; an id
                // that matches no message is ignored.
                message = Messages.FirstOrDefault(msg => msg.MessageId.Equals(statusMessage.MessageId));

                if (message != null)
                {
                    message.Status = statusMessage.Status;
                    message.Time = statusMessage.Time;
                }
            });
        }

        public ObservableCollection<Message> Messages
        {
            get => _messages;
            set
            {
                _messages = value;
                OnPropertyChanged(MessagesPropertyName);
            }
        }

        public string MessageToSend
        {
            get => _messageToSend;
            set
            {
                _messageToSend = value;
                OnPropertyChanged(MessageToSendPropertyName);
            }
        }

        public Message CurrentMessage
        {
            get => _currentMessage;
            set
            {
                _currentMessage = value;
                OnPropertyChanged(CurrentMessagePropertyName);
            }
        }

        public Command SendMessageCommand =>
            _sendMessageCommand ?? (_sendMessageCommand = new Command(async () => await ExecuteSendMessageCommand()));

        private async Task ExecuteSendMessageCommand()
        {
            // Empty or whitespace-only input sends nothing and leaves the entry field as it is.
            if (MessageToSend.Trim().Equals(String.Empty)) return;

            //Time because the server think based on seconds
            var timeEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Whole seconds since the Unix epoch after the cast to long below; every segment of
            // one send shares this timestamp.
            var currentTime = (DateTime.Now - timeEpoch).TotalSeconds;

            // The length check and the split both work on the trimmed text.
            var messageToSend = ProcessMessageToSend(MessageToSend);

            if (messageToSend.Length > MaxLength)
            {
                // Each segment goes through SendMessage on its own, so a segment the wrapper
                // rejects is just not shown while the others still are.
                var messagesSegments = SplitEvery(messageToSend, MaxLength);
                
                foreach (var messageSegment in messagesSegments)
                {
                    var message = new Message
                    {
                        Text = messageSegment,
                        Time = (long) currentTime,
                        MessageId = String.Empty,
                        AuthorName = "Io",
                        IsMine = true
                    };
                
                    SendMessage(message);
                }
            }
            else
            {
                var message = new Message
                {
                    Text = messageToSend,
                    Time = (long) currentTime,
                    MessageId = String.Empty,
                    AuthorName = "Io",
                    IsMine = true
                };

                SendMessage(message);
            }

            // The entry is cleared after the send loop whether or not any SendMessage call
            // succeeded.
            MessageToSend = String.Empty;
        }

        /// <summary>
        /// Sends one message to the friend. Only when the wrapper reports success is the message
        /// stored on the friend, used as its last-message text, appended to Messages on the UI
        /// thread and made current; nothing happens while no friend is set.
        /// </summary>
        private void SendMessage(Message message)
        {
            if (_friend == null)
                return;

            if (WebSocketWrapper.Instance.SendMessage(message, _friend.UserId))
            {
                _friend.AddMessage(message);
                _friend.UpdateLastMessage(message.Text);

                Device.BeginInvokeOnMainThread(() => Messages.Add(message));

                CurrentMessage = message;
            }
        }

        /// <summary>
        /// Returns the trimmed text, or an empty string for null or empty input.
        /// </summary>
        private string ProcessMessageToSend(string messageText)
        {
            var processedMessage = String.Empty;

            if (messageText != null && messageText != String.Empty)
            {
                processedMessage = messageText.Trim();
            }

            return processedMessage;
        }
        
        /// <summary>
        /// Splits s into consecutive chunks of size characters: each character's index is taken,
        /// only multiples of size are kept, and each kept index starts a chunk. For "abcdefg" and
        /// size 3 the indices 0, 3 and 6 give "abc", "def" and "g"; an empty string yields an empty
        /// list.
        /// </summary>
        private List<string> SplitEvery(string s, int size)
        {
            return s.Select((x, i) => i)
                .Where(i => i % size == 0)
                .Select(i => new string(s.Skip(i).Take(size).ToArray())).ToList();
        }

        public Command LoadLessRecentMessageCommand =>
            _loadLessRecentMessageCommand ?? (_loadLessRecentMessageCommand =
                new Command(async () => await ExecuteLoadLessRecentMessageCommand()));

        /// <summary>
        /// Requests history older than the first shown message. It needs a friend and at least one
        /// message, because that message's Time is the cursor sent to the server.
        /// </summary>
        private async Task ExecuteLoadLessRecentMessageCommand()
        {
            if (_friend == null)
                return;

            if (!Messages.Any())
                return;

            //The reaction of the websocket server messageList
            MessagingCenter.Subscribe<WebSocketWrapper, Message[]>(this, "MessagesListLessRecentReceived",
                (sender, messages) =>
                {
                    // Captured before any insert so CurrentMessage can go back to the message that
                    // was at the top.
                    var currentFirstMessage = Messages.First();
                    
                    foreach (var message in messages)
                    {
                        // A message counts as the user's own when its receiver id equals the
                        // friend's id, that is when it was sent to the friend.
                        message.IsMine = _friend.UserId == message.Recvid;
                        message.AuthorName = message.IsMine ? "Io" : _friend.Nick;

                        _friend.AddLessRecentMessage(message);

                        // Inserting each element at index 0 puts the array's last element on top;
                        // LoadMessages reverses its reply before appending for the same ordering
                        // reason.
                        Device.BeginInvokeOnMainThread(() => Messages.Insert(0, message));
                    }

                    CurrentMessage = currentFirstMessage;

                    // One-shot handler: it removes itself after the first reply so the next load
                    // registers afresh and handlers do not stack up.
                    MessagingCenter.Unsubscribe<WebSocketWrapper, Message[]>(this, "MessagesListLessRecentReceived");
                }, null);

            // Issued after subscribing so the reply has a listener; the oldest message's Time, in
            // seconds and cast to int, is the cursor.
            WebSocketWrapper.Instance.GetPastMessageList(_friend.UserId, (int) Messages.First().Time);
        }

        /// <summary>
        /// Loads the initial history each time the connection is granted. The reply is used only
        /// while Messages is still empty; otherwise the list is kept and only CurrentMessage moves
        /// to its last entry, so a reconnect does not duplicate messages.
        /// </summary>
        private void LoadMessages()
        {
            if (_friend == null)
                return;

            //The reaction of the websocket server messageList
            MessagingCenter.Subscribe<WebSocketWrapper, Message[]>(this, "MessagesListReceived",
                (sender, messages) =>
                {
                    if (!Messages.Any())
                    {
                        // Reversed to oldest-first before being appended in order.
                        Array.Reverse(messages);
                        foreach (var message in messages)
                        {
                            message.IsMine = _friend.UserId == message.Recvid;
                            message.AuthorName = message.IsMine ? "Io" : _friend.Nick;

                            _friend.AddMessage(message);

                            Device.BeginInvokeOnMainThread(() => Messages.Add(message));
                        }

                        // An empty reply leaves CurrentMessage unchanged.
                        if (messages.Any())
                            CurrentMessage = messages.Last();
                    }
                    else
                    {
                        CurrentMessage = Messages.Last();
                    }

                    MessagingCenter.Unsubscribe<WebSocketWrapper, Message[]>(this, "MessagesListReceived");
                }, null);

            // Sent after the subscription above so the reply is caught.
            WebSocketWrapper.Instance.GetMessageList(_friend.UserId, 0);
        }

        /// <summary>
        /// Registers every wrapper event and the connectivity handler first, then opens the socket
        /// if it is not open, so the grant or failure events that follow Open have listeners.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            //The reaction of the websocket server income message
            MessagingCenter.Subscribe<WebSocketWrapper, NewIncomingMessage>(this, "NewMessage",
                (sender, incomingMessage) =>
                {
                    if (_friend != null)
                    {
                        // A message from the friend: not the user's own, with an empty Recvid and
                        // status 0.
                        var received = new Message
                        {
                            AuthorName = _friend.Nick,
                            IsMine = false,
                            MessageId = incomingMessage.MessageId,
                            Recvid = String.Empty,
                            Status = 0,
                            Text = incomingMessage.Text,
                            Time = incomingMessage.Time
                        };
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _friend.AddMessage(received);
                            _friend.UpdateLastMessage(incomingMessage.Text);

                            Messages.Add(received);
                        });

                        CurrentMessage = received;
                    }
                }, null);

            //The reaction of the websocket server income self message
            MessagingCenter.Subscribe<WebSocketWrapper, NewIncomingMessage>(this, "NewSelfMessage",
                (sender, selfIncomingMessage) =>
                {
                    if (_friend != null)
                    {
                        // A message authored by this account that arrives from the server instead
                        // of through SendMessage; it is marked Self and takes the server's SendId
                        // as Recvid.
                        var selfReceived = new Message
                        {
                            AuthorName = "Io",
                            IsMine = true,
                            MessageId = selfIncomingMessage.MessageId,
                            Recvid = selfIncomingMessage.SendId,
                            Status = 0,
                            Text = selfIncomingMessage.Text,
                            Time = selfIncomingMessage.Time,
                            Self = true
                        };
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _friend.AddMessage(selfReceived);
                            _friend.UpdateLastMessage(selfIncomingMessage.Text);

                            Messages.Add(selfReceived);
                        });

                        CurrentMessage = selfReceived;
                    }
                }, null);

            //The reaction of the websocket server update status
            MessagingCenter.Subscribe<WebSocketWrapper, UpdateStatusMessage>(this, "UpdateStatus", (sender, statusMessage) =>
                Device.BeginInvokeOnMainThread(() => UpdateMessage(statusMessage)), null);

            //The reaction of the websocket server update contact
            MessagingCenter.Subscribe<WebSocketWrapper, UpdateContactMessage>(this, "ContactUpdate",
                (sender, statusMessage) => { _friend.Online = statusMessage.Online; }, null);

            //The reaction of the websocket server connection open
            MessagingCenter.Subscribe<WebSocketWrapper>(this, "ConnectionGranted", (sender) =>
            {
                // On the first grant the friend defaults to the first entry of the wrapper's
                // FriendsList, and First() requires that list to be non-empty; later grants keep
                // the friend, reset the title and reload.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (_friend == null)
                        _friend = WebSocketWrapper.Instance.FriendsList.First();

                    Title = _friend.Nick;

                    LoadMessages();
                });
            }, null);

            // Attached here and detached in OnDisappearing; the two must stay paired or the
            // handler keeps firing after the page has gone.
            Connectivity.ConnectivityChanged += ConnectivityChanged;

            //The reaction of the websocket server connection close
            MessagingCenter.Subscribe<WebSocketWrapper>(this, "ConnectionClose", 
                (sender) => Device.BeginInvokeOnMainThread(() => ShowRetryPopup()), null);

            //The reaction of the websocket server connection not granted
            MessagingCenter.Subscribe<WebSocketWrapper>(this, "ConnectionNotGranted",
                (sender) => Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayErrorAlert(
                        "La connessione al servizio non è disponibile. Verifica la connessione alla rete e riprova.");
                }), null);
            
            //The reaction of the websocket server connection failed
            MessagingCenter.Subscribe<WebSocketWrapper>(this, "ConnectionFailed",
                (sender) => Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayErrorAlert(
                        "La connessione al servizio non è disponibile. Verifica la connessione alla rete e riprova.");
                }), null);

            // Connects only when the socket is not already open: Setup with the app id, Init,
            // credentials from App.Candidate, then Open; the result comes back later as one of the
            // connection events registered above.
            if (!WebSocketWrapper.Instance.IsOpen)
            {
                Title = "Connetto...";
                WebSocketWrapper.Instance.Setup(_appId);
                WebSocketWrapper.Instance.Init();
                WebSocketWrapper.Instance.SetCredentials(App.Candidate.GetUsername(),
                    App.Candidate.GetPassword());
                WebSocketWrapper.Instance.Open();
            }

            // Cancels all pending local notifications when the chat is shown.
            Notifications.LocalNotifications.CrossLocalNotification.Current.CancelAll();
        }

        /// <summary>
        /// Removes the subscriptions made in OnAppearing and force-closes the socket, so the next
        /// OnAppearing connects again.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            
            MessagingCenter.Unsubscribe<WebSocketWrapper, NewIncomingMessage>(this, "NewMessage");
            MessagingCenter.Unsubscribe<WebSocketWrapper, NewIncomingMessage>(this, "NewSelfMessage");
            MessagingCenter.Unsubscribe<WebSocketWrapper, UpdateStatusMessage>(this, "UpdateStatus");
            MessagingCenter.Unsubscribe<WebSocketWrapper, UpdateContactMessage>(this, "ContactUpdate");
            MessagingCenter.Unsubscribe<WebSocketWrapper>(this, "ConnectionGranted");
            MessagingCenter.Unsubscribe<WebSocketWrapper>(this, "ConnectionNotGranted");
            Connectivity.ConnectivityChanged -= ConnectivityChanged;
            MessagingCenter.Unsubscribe<WebSocketWrapper>(this, "ConnectionClose");
            MessagingCenter.Unsubscribe<WebSocketWrapper>(this, "ConnectionFailed");

            WebSocketWrapper.Instance.ForceClose();
        }

        /// <summary>
        /// Closes an open socket when Internet access is lost, and starts a new connection when
        /// access returns, the socket is closed and no connect is already in progress.
        /// </summary>
        private void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var isConnected = Connectivity.NetworkAccess == NetworkAccess.Internet;

            if (!isConnected && WebSocketWrapper.Instance.IsOpen)
            {
                WebSocketWrapper.Instance.ForceClose();
            }

            if (isConnected && !WebSocketWrapper.Instance.IsOpen && !WebSocketWrapper.Instance.Connecting)
            {
                Title = "Connetto...";
                WebSocketWrapper.Instance.Setup(_appId);
                WebSocketWrapper.Instance.Init();
                WebSocketWrapper.Instance.Open();
            }
        }

        /// <summary>
        /// Shown when the connection closes. "Riprova" starts a new connect unless one is in
        /// progress; "Annulla" with the socket still closed shows the error alert and pops this
        /// page.
        /// </summary>
        private async void ShowRetryPopup()
        {
            var result = await Application.Current.MainPage.DisplayAlert("Attenzione",
                "Connessione al servizio non disponibile.",
                "Riprova", "Annulla");

            if (result)
            {
                if (!WebSocketWrapper.Instance.Connecting)
                {
                    Title = "Connetto...";
                    WebSocketWrapper.Instance.Setup(_appId);
                    WebSocketWrapper.Instance.Init();
                    WebSocketWrapper.Instance.Open();
                }
            }
            else
            {
                if (!WebSocketWrapper.Instance.IsOpen)
                {
                    DisplayErrorAlert(
                        "La connessione al servizio non è disponibile. Verifica la connessione alla rete e riprova.");
                    await Navigation.PopAsync();
                }
            }
        }
    }
}
