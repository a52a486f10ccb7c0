namespace PriviMex.WebSocketClient.Messages
{
    /// <summary>
    /// The service's id, status and time for a message this user sent (stored, then read).
    /// </summary>
    public class UpdateStatusMessage
    {
        public UpdateStatusMessage(string messageId, int status, long time)
        {
            MessageId = messageId;
            Status = status;
            Time = time;
        }

        public string MessageId { get; }

        public int Status { get; }

        public long Time { get; }
    }
}
