using System.ComponentModel;

namespace PriviMex.Views.Item
{
    /// <summary>
    /// One entry of a home or book menu. IdBook tells which book or feature it opens; the
    /// notification badge and the message follow changes through PropertyChanged.
    /// </summary>
    public class BookItem : INotifyPropertyChanged
    {
        private string _name;
        private string _message;
        private string _iconSource;
        private bool _hasNotification;
        private int _notificationCount;
        private bool _enabled = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public int IdBook { get; set; }

        /// <summary>
        /// Position of the entry among the entries with the same IdBook (e.g. the video sections).
        /// </summary>
        public int Index { get; set; }

        public int MediaPlayer { get; set; }

        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(nameof(Name)); }
        }

        public string Message
        {
            get => _message;
            set { _message = value; OnPropertyChanged(nameof(Message)); }
        }

        public string IconSource
        {
            get => _iconSource;
            set { _iconSource = value; OnPropertyChanged(nameof(IconSource)); }
        }

        public bool HasNotification
        {
            get => _hasNotification;
            set { _hasNotification = value; OnPropertyChanged(nameof(HasNotification)); }
        }

        public int NotificationCount
        {
            get => _notificationCount;
            set { _notificationCount = value; OnPropertyChanged(nameof(NotificationCount)); }
        }

        public bool Enabled
        {
            get => _enabled;
            set { _enabled = value; OnPropertyChanged(nameof(Enabled)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
