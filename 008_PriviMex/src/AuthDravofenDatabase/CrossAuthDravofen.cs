using System;
using System.Threading;
using PriviMex.Droid.AuthDravofenDatabase;

namespace PriviMex.AuthDravofenDatabase
{
    /// <summary>
    /// Access to the simulator-login database from shared code; one manager per process.
    /// </summary>
    public class CrossAuthDravofen
    {
        static Lazy<IAuthDravofen> Implementation = new Lazy<IAuthDravofen>(() => new FirebaseAuthDravofenManager(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static IAuthDravofen Current => Implementation.Value;
    }
}
