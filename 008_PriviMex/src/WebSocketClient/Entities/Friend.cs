using System.Collections.Generic;

namespace PriviMex.WebSocketClient.Entities
{
    /// <summary>
    /// A contact of the chat service (the driving school) with the messages loaded for it.
    /// </summary>
    public class Friend
    {
        private readonly List<Message> _messages = new List<Message>();

        public string UserId { get; set; }

        public string Nick { get; set; }

        public bool Online { get; set; }

        public string LastMessage { get; private set; }

        public void AddMessage(Message message)
        {
            _messages.Add(message);
        }

        public void AddLessRecentMessage(Message message)
        {
            _messages.Insert(0, message);
        }

        public void UpdateLastMessage(string text)
        {
            LastMessage = text;
        }
    }
}
