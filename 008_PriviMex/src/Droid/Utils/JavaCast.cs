/*
 * Converts between values stored in Firebase and .NET values. The To* readers check for null
 * first, then for the matching Java box, and otherwise parse the value's text. ToJavaObject picks
 * a Java box by the .NET type, trying the cases in the order they are written.
 */
using System;
using System.Globalization;

namespace PriviMex.Droid.Utils
{
    /// <summary>
    /// Converts between the Java values Firebase hands out and takes (String, Boolean, Long, Double) and .NET values.
    /// A null Java value gives the .NET default.
    /// </summary>
    public static class JavaCast
    {
        public static string ToString(Java.Lang.Object value)
        {
            return value?.ToString();
        }

        public static long ToLong(Java.Lang.Object value)
        {
            switch (value)
            {
                case null:
                    return 0;
                // Any Java Number is accepted. A Double is cut toward zero, so 2.9 gives 2.
                case Java.Lang.Number number:
                    return number.LongValue();
                default:
                    // Other values are parsed as text with the invariant culture. Text that is not
                    // an integer throws FormatException.
                    return long.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        public static double ToDouble(Java.Lang.Object value)
        {
            switch (value)
            {
                case null:
                    return 0;
                case Java.Lang.Number number:
                    return number.DoubleValue();
                default:
                    return double.Parse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }

        public static bool ToBool(Java.Lang.Object value)
        {
            switch (value)
            {
                case null:
                    return false;
                case Java.Lang.Boolean boolean:
                    return boolean.BooleanValue();
                default:
                    // bool.Parse accepts "true" or "false" in any case and throws on any other
                    // text.
                    return bool.Parse(value.ToString());
            }
        }

        /// <summary>
        /// Strings, booleans and numbers become their Java boxes (whole numbers and enums as Long); any other value is
        /// stored as its text.
        /// </summary>
        public static Java.Lang.Object ToJavaObject(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                // Values that are already Java objects pass through unchanged, so they are never
                // wrapped a second time.
                case Java.Lang.Object javaObject:
                    return javaObject;
                case string text:
                    return new Java.Lang.String(text);
                case bool boolean:
                    return new Java.Lang.Boolean(boolean);
                case double number:
                    return new Java.Lang.Double(number);
                case float number:
                    return new Java.Lang.Double(number);
                case decimal number:
                    return new Java.Lang.Double((double)number);
                // Checked before the integer cases, so an enum becomes a Long of its underlying
                // number, e.g. a member with value 3 gives Long 3.
                case System.Enum enumValue:
                    return new Java.Lang.Long(Convert.ToInt64(enumValue, CultureInfo.InvariantCulture));
                case int _:
                case long _:
                case short _:
                case byte _:
                case uint _:
                    return new Java.Lang.Long(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                default:
                    // Types not listed above, such as ulong, long? wrappers or custom objects, are
                    // stored as their ToString text.
                    return new Java.Lang.String(value.ToString());
            }
        }
    }
}
