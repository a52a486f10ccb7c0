namespace PriviMex.ContactDemo.Chat
{
    /// <summary>
    /// One message of the chat with the school of the demo contact: its database key, text, time
    /// (Unix milliseconds) and whether the learner wrote it.
    /// </summary>
    public class SContactDemoMessage
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public long Timestamp { get; set; }
        public bool IsMine { get; set; }
    }
}
