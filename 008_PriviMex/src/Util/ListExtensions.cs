using System;
using System.Collections.Generic;

namespace PriviMex.Util
{
    /// <summary>
    /// Shuffles a list in place with a shared Random instance.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Random is not thread-safe; concurrent shuffles may corrupt its state.
        /// </summary>
        private static Random _randomNumberGenerator = new Random();

        /// <summary>
        /// Knuth shuffle algorithm
        /// </summary>
        /// <typeparam name="T">I can work for any type.</typeparam>
        /// <param name="list">The list to be shuffled.</param>
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            // Each position n is swapped with a random index in 0..n, so every permutation is
            // equally likely; lists of 0 or 1 items are left unchanged.
            while (n > 1)
            {
                n--;
                int k = _randomNumberGenerator.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
