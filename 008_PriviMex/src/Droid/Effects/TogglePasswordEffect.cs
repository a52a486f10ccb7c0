using Xamarin.Forms;

namespace PriviMex.Droid.Effects
{
    /// <summary>
    /// Adds the show/hide toggle to a password entry; the platform effect registered under
    /// "PriviMex.TogglePasswordEffect" draws it.
    /// </summary>
    public class TogglePasswordEffect : RoutingEffect
    {
        public TogglePasswordEffect() : base("PriviMex.TogglePasswordEffect")
        {
        }
    }
}
