/*
 * A chat message model that Newtonsoft.Json fills from the "msg", "recvid", "status", "msgid" and
 * "time" keys; AuthorName, IsMine and Self have no JsonProperty attribute. Every setter stores its
 * backing field and then raises PropertyChanged with its own property name, so bound views update
 * one property at a time. TimeStamp has no field or setter and is worked out from Time each time
 * it is read.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace PriviMex.WebSocketClient.Entities
{
    public class Message : INotifyPropertyChanged
    {
        private long _time;
        private string _text;
        private string _recvid;
        private int _status;
        private string _messageId;
        private string _authorName;
        private bool _isMine;
        private bool _self;
    
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call means nothing happens when no handler is attached.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [JsonProperty("msg")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // The event fires on every assignment, even when the new value equals the old one.
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        [JsonProperty("recvid")]
        public string Recvid
        {
            get
            {
                return _recvid;
            }
            set
            {
                _recvid = value;
                OnPropertyChanged(nameof(Recvid));
            }
        }

        [JsonProperty("status")]
        public int Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        [JsonProperty("msgid")]
        public string MessageId
        {
            get
            {
                return _messageId;
            }
            set
            {
                _messageId = value;
                OnPropertyChanged(nameof(MessageId));
            }
        }

        [JsonProperty("time")]
        public long Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                OnPropertyChanged(nameof(Time));
            }
        }

        /// <summary>
        /// Setting Time raises only the Time notification, not one for TimeStamp; the string is
        /// rebuilt on each read.
        /// </summary>
        public string TimeStamp
        {
            get
            {
                // Time is read as whole seconds since the Unix epoch, scaled to milliseconds. For
                // example, Time = 90 gives 90000 ms, which is 1970-01-01 00:01:30 UTC, then
                // shifted to the machine's local zone.
                DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
                    .AddMilliseconds(_time * 1000)
                    .ToLocalTime();

                // Seconds are dropped, so 00:01:30 UTC renders as "01-01-1970 00:01" on a UTC
                // machine.
                return dateTime.ToString("dd-MM-yyyy HH:mm");
            }
        }

        public string AuthorName
        {
            get
            {
                return _authorName;
            }
            set
            {
                _authorName = value;
                OnPropertyChanged(nameof(AuthorName));
            }
        }

        public bool IsMine
        {
            get
            {
                return _isMine;
            }
            set
            {
                _isMine = value;
                OnPropertyChanged(nameof(IsMine));
            }
        }

        public bool Self
        {
            get
            {
                return _self;
            }
            set
            {
                _self = value;
                OnPropertyChanged(nameof(Self));
            }
        }
    }
}
