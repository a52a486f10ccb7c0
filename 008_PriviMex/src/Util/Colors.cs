/*
 * Holds the app's colours as hex strings, which Graphics turns into Xamarin.Forms colours with
 * Color.FromHex, plus an ordered list of tab colours that GetTabColor indexes into.
 */
namespace PriviMex.Util
{
    public static class Colors
    {
        public const string LightBlu = "#3E8CD8";
        public const string MiddleBlu = "#0863bb";
        public const string Blu = "#004E90";
        public const string DarkBlu = "#222E50";
        public const string FacebookBlu = "#4267B2";
        public const string White = "#FFFFFF";
        public const string LightGrey = "#EAEAEA";
        public const string DarkGrey = "#8F8F8F";
        public const string Red = "#D20613";
        public const string Orange = "#D66A06";
        public const string LightGreen = "#BCD8C1";
        public const string Green = "#0DA03E";
        public const string DarkGreen = "#439A86";
        public const string ThinYellow = "#FFFFFFE0";
        public const string LightYellow = "#E9D985";
        public const string Yellow = "#EFE786";
        public const string Black = "#000000";
        public const string BlackWithAlpha = "#99000000";

        public const string Tab0Color = "#369EE1";
        public const string Tab1Color = "#B0B2B3";
        public const string Tab2Color = "#D7000D";
        public const string Tab3Color = "#4FA51E";
        public const string Tab4Color = "#FCEB00";
        public const string Tab5Color = "#EA8F00";
        public const string Tab6Color = "#9E7AC1";

        /// <summary>
        /// Position i is the colour for tab i. The field is static but not readonly, so the array
        /// or its entries can be replaced at run time, and every later GetTabColor call sees the
        /// change.
        /// </summary>
        public static string[] SupTabsColor = { Tab0Color, Tab1Color, Tab2Color, Tab3Color, Tab4Color, Tab5Color, Tab6Color };

        public const string SheetItemTextColor = "#F2F2F2";

        /// <summary>
        /// An index past the end falls back to Blu; with the seven entries here, 7 returns Blu. A
        /// negative index is not guarded and throws IndexOutOfRangeException.
        /// </summary>
        public static string GetTabColor(int index)
        {
            if (index < SupTabsColor.Length)
                return SupTabsColor[index];
            return Blu;
        }
    }
}
