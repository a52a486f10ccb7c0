using System;

namespace PriviMex.Util
{
	public static class StringExtensions
	{
		/// <summary>
	    /// Returns the same string but with the first character to Uppercase
	    /// </summary>
	    public static string FirstCharToUpper(this string s)
	    {
	        // Null and empty input both return String.Empty, never null.
	        if (String.IsNullOrEmpty(s))
	            return String.Empty;
	
	        // Uses the current culture, so the result can depend on the device locale. For
	        // example, "ciao" becomes "Ciao", and the rest of the string is left as it is.
	        return Char.ToUpper(s[0]) + s.Substring(1);
	    }
	}
}
