using System.ComponentModel;
using PriviMex.Model.Entities;

namespace PriviMex.Views.Item
{
    /// <summary>
    /// One group in a course's group list: the group and what its card shows (name, icon, how much
    /// of it is done, new-sheet badge). Refresh reads the group's sheets again.
    /// </summary>
    public class GroupItem : INotifyPropertyChanged
    {
        private string _message;
        private bool _hasNotification;
        private int _notificationCount;

        public event PropertyChangedEventHandler PropertyChanged;

        public GroupItem(Gruppo group, bool hasSheetRepetition)
        {
            Group = group;
            Refresh(hasSheetRepetition);
        }

        public Gruppo Group { get; }

        public string Name => Group.Name;

        public string IconPath => Group.IconPath;

        public bool Enabled => Group.Enabled;

        public string Message
        {
            get => _message;
            private set { _message = value; OnPropertyChanged(nameof(Message)); }
        }

        public bool HasNotification
        {
            get => _hasNotification;
            private set { _hasNotification = value; OnPropertyChanged(nameof(HasNotification)); }
        }

        public int NotificationCount
        {
            get => _notificationCount;
            private set { _notificationCount = value; OnPropertyChanged(nameof(NotificationCount)); }
        }

        /// <summary>
        /// A group without sheets keeps the no-sheets message.
        /// </summary>
        public void Refresh(bool hasSheetRepetition)
        {
            if (Group.Schede == null)
            {
                Group.Schede = new Util.SheetItem[0];
            }
            Group.MakeMessage(hasSheetRepetition);

            Message = Group.Message;
            HasNotification = Group.HasNotification;
            NotificationCount = Group.NotificationCount;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
