/*
 * Holds password-recovery input. Valid needs at least one of username or mail to be non-empty.
 */
namespace PriviMex.Util
{
    public class RescuePassword
    {
        public string Username { get; set; }
        public string Mail { get; set; }

        public bool Valid => !string.IsNullOrEmpty(Mail) || !string.IsNullOrEmpty(Username);
    }
}
