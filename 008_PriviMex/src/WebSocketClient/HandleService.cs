/*
 * Service action codes: 0 disables, 1 enables and 2 queries the status.
 */
namespace PriviMex.WebSocketClient
{
    public enum HandleService : int
    {
        Disable = 0,
        Enable = 1,
        GetStatus = 2
    }
}
