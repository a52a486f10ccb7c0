namespace PriviMex.Services
{
    /// <summary>
    /// Error numbers of the server replies; 0 means the call succeeded.
    /// </summary>
    public enum ResponseError
    {
        NoError = 0
    }
}
