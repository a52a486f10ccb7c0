/*
 * Two parallel five-entry arrays: the same status index picks both the invite button's label and
 * its colour, so any change must be made to both arrays.
 */
using Xamarin.Forms;

namespace PriviMex.Util
{
    public class InviteButtonStatusConfig
    {
        public static string[] InviteStatusText = { "Conferma la presenza", "ONLINE", "IN AUTOSCUOLA", "NON PARTECIPO", "IN CORSO" };

        public static Color[] StatusButtonColor = { Color.FromHex("#4d4b4b"), Color.DarkGreen, Color.DarkGreen, Color.Red, Color.FromHex("#484848") };
    }
}
