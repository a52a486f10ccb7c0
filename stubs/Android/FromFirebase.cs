// Stand-in for the Java boxed values and collections of Mono.Android that the Firebase stand-in and its callers use
// (Java.Lang.String/Boolean/Long/Integer/Double, Java.Lang.IIterable, Java.Util.HashMap, Android.Database, IllegalState/NullPointer exceptions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    /// <summary>A Java string.</summary>
    public sealed class String : Object
    {
        readonly string value;
        public String() { value = string.Empty; }
        public String(string value) { this.value = value ?? string.Empty; }
        public override string ToString() { return value; }
        public override bool Equals(object obj) { return obj is String s && s.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    /// <summary>A Java boxed boolean.</summary>
    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public bool BooleanValue() { return value; }
        public override string ToString() { return value ? "true" : "false"; }
        public override bool Equals(object obj) { return obj is Boolean b && b.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    /// <summary>Base of the Java boxed numbers.</summary>
    public abstract class Number : Object
    {
        public abstract long LongValue();
        public abstract double DoubleValue();
    }

    /// <summary>A Java boxed long.</summary>
    public sealed class Long : Number
    {
        readonly long value;
        public Long(long value) { this.value = value; }
        public override long LongValue() { return value; }
        public override double DoubleValue() { return value; }
        public override string ToString() { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public override bool Equals(object obj) { return obj is Long l && l.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    /// <summary>A Java boxed int.</summary>
    public sealed class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override long LongValue() { return value; }
        public override double DoubleValue() { return value; }
        public override string ToString() { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public override bool Equals(object obj) { return obj is Integer i && i.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    /// <summary>A Java boxed double.</summary>
    public sealed class Double : Number
    {
        readonly double value;
        public Double(double value) { this.value = value; }
        public override long LongValue() { return (long)value; }
        public override double DoubleValue() { return value; }
        public override string ToString() { return value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public override bool Equals(object obj) { return obj is Double d && d.value.Equals(value); }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    /// <summary>A Java iterable; ToEnumerable gives its items.</summary>
    public interface IIterable
    {
        IEnumerable Items { get; }
    }

    /// <summary>A Java iterable over a .NET sequence.</summary>
    public class Iterable : Object, IIterable
    {
        readonly IEnumerable items;
        public Iterable(IEnumerable items) { this.items = items; }
        public IEnumerable Items => items;
    }
}

namespace Java.Util
{
    /// <summary>A Java hash map (insertion order kept, as the callers only put and read it back).</summary>
    public class HashMap : Java.Lang.Object
    {
        readonly List<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> entries = new List<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();

        public HashMap() { }

        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                if (Equals(entries[i].Key, key))
                {
                    var old = entries[i].Value;
                    entries[i] = new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value);
                    return old;
                }
            }
            entries.Add(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
            return null;
        }

        /// <summary>The entries in the order they were put (read by the Firebase stand-in).</summary>
        public IEnumerable<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> Entries => entries;
    }
}

namespace Android.Database
{
    /// <summary>A result cursor (the shared snapshot wrapper imports this namespace).</summary>
    public interface ICursor
    {
    }
}

namespace Java.Lang
{
    /// <summary>Java's IllegalStateException.</summary>
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }
}

namespace Java.Lang
{
    /// <summary>Java's NullPointerException.</summary>
    public class NullPointerException : RuntimeException
    {
        public NullPointerException(string message) : base(message) { }
    }
}
