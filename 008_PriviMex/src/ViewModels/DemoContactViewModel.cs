/*
 * Drives the demo-contact screen: LoadCommand asks the contact-demo service to search, and the
 * one-shot OnContactDemoReady handler then reads the found contact id, loads the driving school
 * skin and title, and connects the chat if that contact was already answered. InterestedInCommand
 * sends the user's yes or no to the service; yes connects the chat and no pops the page. Incoming
 * chat messages arrive through the chat service's event and are inserted into Messages in
 * timestamp order, using a sorted shadow list. The commands share IsBusy, so only one runs at a
 * time, and Dispose detaches both services and clears the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.ContactDemo;
using PriviMex.ContactDemo.Chat;
using PriviMex.Enum;
using PriviMex.GeoLocationDatabase;
using PriviMex.Logger;
using PriviMex.Model.Entities;
using PriviMex.Notifications;
using PriviMex.Pages;
using PriviMex.SettingsService;
using PriviMex.Util.HomeNotification;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class DemoContactViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// Id of the contact found by the last search; 0 means none was found. It stays 0 until
        /// OnContactDemoReady runs, so the answer and chat calls depend on that handler having
        /// fired first.
        /// </summary>
        private int _contactDemoId;
        private readonly ILocalSettingsService _localSettingsService;
        private readonly IContactDemo _contactDemoService;
        private readonly IContactDemoChatService _contactDemoChatService;

        /// <summary>
        /// Sorted copy of every received message, used only to work out where each new message
        /// belongs in Messages; both lists must hold the same items or the computed index is wrong.
        /// </summary>
        private List<SContactDemoMessage> _messagesToKeep;
        private ObservableCollection<SContactDemoMessage> _messages = new ObservableCollection<SContactDemoMessage>();

        public DemoContactViewModel(INavigation navigation, ILocalSettingsService localSettingsService, IContactDemo contactDemoService, IContactDemoChatService contactDemoChatService)
        {
            Navigation = navigation;
            _localSettingsService = localSettingsService;
            _contactDemoService = contactDemoService;
            _contactDemoChatService = contactDemoChatService;
            _messagesToKeep = new List<SContactDemoMessage>();
        }

        public const string MessagesPropertyName = "Messages";
        public ObservableCollection<SContactDemoMessage> Messages
        {
            get => _messages;
            set
            {
                _messages = value;

                OnPropertyChanged(MessagesPropertyName);
            }
        }

        /// <summary>
        /// True while the contact search runs; cleared when the ready event fires or the search
        /// throws.
        /// </summary>
        private bool _isRunning = false;

        public const string IsRunningPropertyName = "IsRunning";
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                _isRunning = value;

                OnPropertyChanged(IsRunningPropertyName);
            }
        }

        private bool _noDemoContactIsVisible = false;

        public const string NoDemoContactIsVisiblePropertyName = "NoDemoContactIsVisible";
        public const string ButtonAnswerIsVisiblePropertyName = "ButtonAnswerIsVisible";

        public bool NoDemoContactIsVisible
        {
            get => _noDemoContactIsVisible;
            set
            {
                _noDemoContactIsVisible = value;

                OnPropertyChanged(NoDemoContactIsVisiblePropertyName);
            }
        }

        /// <summary>
        /// Starts true so the answer buttons show until an answer has been sent.
        /// </summary>
        private bool _buttonsAnswerIsVisible = true;

        public bool ButtonAnswerIsVisible
        {
            get => _buttonsAnswerIsVisible;
            set
            {
                _buttonsAnswerIsVisible = value;

                OnPropertyChanged(ButtonAnswerIsVisiblePropertyName);
            }
        }

        private Autoscuola _drivingSchool;

        public const string DrivingSchoolPropertyName = "DrivingSchool";
        public Autoscuola DrivingSchool
        {
            get => _drivingSchool;
            set
            {
                _drivingSchool = value;

                OnPropertyChanged(DrivingSchoolPropertyName);
            }
        }

        private bool _demoContactHasAnswer = false;

        public const string DemoContactHasAnswerPropertyName = "DemoContactHasAnswer";
        public bool DemoContactHasAnswer
        {
            get => _demoContactHasAnswer;
            set
            {
                _demoContactHasAnswer = value;

                OnPropertyChanged(DemoContactHasAnswerPropertyName);
            }
        }

        private Command _interestedInCommand;
        public Command InterestedInCommand
        {
            get { return _interestedInCommand ?? (_interestedInCommand = new Command<bool>(async (param) => await ExecuteInterestedInCommand(param))); }
        }

        /// <summary>
        /// Handles the yes or no answer. The service receives the answer together with notification
        /// settings built from local settings. Its current contact is then set to this id on yes
        /// and to 0 on no.
        /// </summary>
        private async Task ExecuteInterestedInCommand(bool interested)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                App.NotificationManager.ClearNotifications();

                var localSettings = await NotificationSettings.CreateAsync(_localSettingsService);
                await _contactDemoService.SetInterestedIn(_contactDemoId, interested, localSettings);

                _contactDemoService.SetContactDemo(interested ? _contactDemoId : 0);

                // Hidden only after the service call succeeds; if that call throws, the catch
                // skips this line and the buttons stay visible for another try.
                ButtonAnswerIsVisible = false;

                if (interested)
                {
                    await InitChat();
                }
                else
                {
                    await Navigation.PopAsync();
                }                    
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
            finally
            {
                IsBusy = false;
            }            
        }

        private async Task InitChat()
        {
            // Removing the handler before adding it leaves a single subscription if InitChat runs
            // more than once.
            _contactDemoChatService.OnNewContactDemoMessage -= _contactDemoChatService_OnNewContactDemoMessage;
            _contactDemoChatService.OnNewContactDemoMessage += _contactDemoChatService_OnNewContactDemoMessage;

            await _contactDemoChatService.Connect(_contactDemoId);
        }

        private Command _loadCommand;

        public Command LoadCommand
        {
            get { return _loadCommand ?? (_loadCommand = new Command(async () => await ExecuteLoadCommand())); }
        }

        /// <summary>
        /// Starts the search. The ready handler is attached before SearchContactDemo is awaited, so
        /// a ready event raised during the search is not missed, and the handler detaches itself
        /// when it fires. If any step throws, the handler is detached here instead and the spinner
        /// is stopped.
        /// </summary>
        private async Task ExecuteLoadCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                IsRunning = true;

                App.NotificationManager.ClearNotifications();

                // Reads and resets the DEMO_CONTACT count, then notifies with false; Dispose
                // repeats the same steps when the screen closes.
                SHomeNotification homeNotification = new SHomeNotification(_localSettingsService);
                homeNotification.GetCountAndReset(EBookItem.DEMO_CONTACT);
                homeNotification.Notify(EBookItem.DEMO_CONTACT, false);

                _contactDemoService.OnContactDemoReady += ContactDemoService_OnContactDemoReady;

                var localSettings = await NotificationSettings.CreateAsync(_localSettingsService);
                await _contactDemoService.SearchContactDemo(localSettings);
            }
            catch
            {
                _contactDemoService.OnContactDemoReady -= ContactDemoService_OnContactDemoReady;
                IsRunning = false;
                
            }
            finally
            {
                IsBusy = false;
            }                    
        }

        private string _messageToSend = string.Empty;
        public const string MessageToSendPropertyName = "MessageToSend";
        public string MessageToSend
        {
            get => _messageToSend;
            set
            {
                _messageToSend = value;

                OnPropertyChanged(MessageToSendPropertyName);
            }
        }

        private Command _sendChatMessageCommand;
        public Command SendChatMessageCommand
        {
            get { return _sendChatMessageCommand ?? (_sendChatMessageCommand = new Command(async () => await ExecuteSendChatMessageCommand())); }
        }

        /// <summary>
        /// Sends the typed text. Whitespace-only text returns early, and finally still clears
        /// IsBusy. SendChatMessage runs on a worker thread and reads MessageToSend there, which is
        /// why the text is cleared only after that task completes.
        /// </summary>
        private async Task ExecuteSendChatMessageCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (MessageToSend.Trim().Equals(string.Empty))
                    return;

                await Task.Run(() =>
                {
                    SendChatMessage();
                });

                MessageToSend = string.Empty;
            }
            catch (Exception e)
            {
                SLogger.Log(e.StackTrace);
            }
            finally
            {
                IsBusy = false;
            }            
        }

        /// <summary>
        /// The outgoing message carries IsMine and a UTC timestamp in Unix milliseconds. It is not
        /// added to Messages here, so the list changes only through the chat service's message
        /// event.
        /// </summary>
        private void SendChatMessage()
        {
            var message = new SContactDemoMessage()
            {
                IsMine = true,
                Text = this.MessageToSend,
                Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };

            _contactDemoChatService.Send(message);
        }

        private Command _openDrivingSchoolPageCommand;
        public Command OpenDrivingSchoolPageCommand
        {
            get { return _openDrivingSchoolPageCommand ?? (_openDrivingSchoolPageCommand = new Command(async () => await ExecuteOpenDrivingSchoolPage())); }
        }

        private async Task ExecuteOpenDrivingSchoolPage()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                await Navigation.PushAsync(new DrivingSchoolPage(DrivingSchool, false));
            }
            catch
            {
                
            }
            finally
            {
                IsBusy = false;
            }            
        }

        /// <summary>
        /// Runs once per search because it detaches itself first. It is async void, so errors from
        /// the awaited calls are caught and logged here rather than reaching a caller.
        /// </summary>
        private async void ContactDemoService_OnContactDemoReady(object source, ContactDemoEventArgs e)
        {
            IsRunning = false;

            _contactDemoService.OnContactDemoReady -= ContactDemoService_OnContactDemoReady;

            _contactDemoId = _contactDemoService.GetContactDemo();

            if (_contactDemoId != 0)
            {
                // When the id stored under DemoContactIdAnswered matches this contact,
                // DemoContactHasAnswer becomes true and the chat connects without asking again.
                int contactDemoIdAnswered = _localSettingsService.GetInt("DemoContactIdAnswered");

                DemoContactHasAnswer = contactDemoIdAnswered == _contactDemoId;

                try
                {
                    DrivingSchool = await DrivingSchoolService.UpdateDrivingSchoolSkin(_contactDemoId);

                    // The null-conditional gives a null title instead of throwing when no driving
                    // school is returned.
                    Title = DrivingSchool?.Nome;

                    if (DemoContactHasAnswer)
                    {
                        await InitChat();
                    }
                }
                catch (Exception ex)
                {
                    SLogger.Log(ex.StackTrace);
                }
            }
            else
            {
                NoDemoContactIsVisible = true;
            }
        }

        /// <summary>
        /// The update is posted to the main thread because Messages is bound to the UI. The new
        /// message is appended to the shadow list, that list is re-sorted by Timestamp, and the
        /// message's index there becomes the insert position. Example: stored timestamps 100 and
        /// 300 plus a new 200 sort to 100, 200, 300, so IndexOf gives 1 and the message goes
        /// between them. OrderBy is stable, so a message whose timestamp equals an existing one
        /// lands after it.
        /// </summary>
        private void _contactDemoChatService_OnNewContactDemoMessage(object source, ContactDemoMessageEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _messagesToKeep.Add(e.Message);

                _messagesToKeep = _messagesToKeep.OrderBy(message => message.Timestamp).ToList();

                Messages.Insert(_messagesToKeep.IndexOf(e.Message), e.Message);

                OnPropertyChanged(MessagesPropertyName);
            });
        }

        /// <summary>
        /// Detaches the ready handler in case the search never completed, disconnects the chat and
        /// detaches its handler, clears both lists on the main thread, and resets the DEMO_CONTACT
        /// home notification as on load.
        /// </summary>
        public void Dispose()
        {
            if (_contactDemoService != null)
                _contactDemoService.OnContactDemoReady -= ContactDemoService_OnContactDemoReady;

            if (_contactDemoChatService != null)
            {
                _contactDemoChatService.Disconnect();
                _contactDemoChatService.OnNewContactDemoMessage -= _contactDemoChatService_OnNewContactDemoMessage;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                Messages.Clear();
                _messagesToKeep.Clear();
            });

            SHomeNotification homeNotification = new SHomeNotification(_localSettingsService);
            homeNotification.GetCountAndReset(EBookItem.DEMO_CONTACT);
            homeNotification.Notify(EBookItem.DEMO_CONTACT, false);
        }
    }
}
