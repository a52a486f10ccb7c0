using System;

namespace PriviMex.Util
{
    public class StringUtil
    {
        /// <summary>
        /// Null or empty input gives an empty string. Only the first character is changed.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }
    }
}
