namespace PriviMex.WebSocketClient.Messages
{
    /// <summary>
    /// The contact went online or offline.
    /// </summary>
    public class UpdateContactMessage
    {
        public UpdateContactMessage(string userId, bool online)
        {
            UserId = userId;
            Online = online;
        }

        public string UserId { get; }

        public bool Online { get; }
    }
}
