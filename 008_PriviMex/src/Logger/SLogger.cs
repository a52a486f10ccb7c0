using System;
using System.Diagnostics;

namespace PriviMex.Logger
{
    /// <summary>
    /// App log: writes each line to the debug output and to the error stream of the console.
    /// </summary>
    public static class SLogger
    {
        private const string Tag = "PriviMex";

        public static void Log(string message)
        {
            var line = Tag + ": " + message;
            Debug.WriteLine(line);
            Console.Error.WriteLine(line);
        }
    }
}
