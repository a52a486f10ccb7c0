using System;

namespace PriviMex
{
    /// <summary>
    /// Lets a new object be set up inline, inside an initializer, before it is used.
    /// </summary>
    public static class ObjectExtensions
    {
        public static T Apply<T>(this T target, Action<T> action)
        {
            action(target);
            return target;
        }
    }
}
