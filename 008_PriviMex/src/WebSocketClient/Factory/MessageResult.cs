/*
 * WebSocket message result codes start at 1, so the enum default of 0 matches neither.
 */
namespace PriviMex.WebSocketClient.Factory
{
    public enum MessageResult : int
    {
        Success = 1,
        Error = 2
    }
}
