namespace PriviMex.WebSocketClient.Messages
{
    /// <summary>
    /// A text pushed by the chat service: from the contact, or sent by this user from another device
    /// (then SendId is the contact it went to).
    /// </summary>
    public class NewIncomingMessage
    {
        public NewIncomingMessage(string messageId, string text, long time, string sendId)
        {
            MessageId = messageId;
            Text = text;
            Time = time;
            SendId = sendId;
        }

        public string MessageId { get; }

        public string Text { get; }

        public long Time { get; }

        public string SendId { get; }
    }
}
