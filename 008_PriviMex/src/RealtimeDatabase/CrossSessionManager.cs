/*
 * Supplies one shared ISessioneManager, a FirebaseSessioneManager built on the first read of
 * Current. The Lazy uses PublicationOnly mode: if threads race on that first read, each may run
 * the factory, but all of them receive the single instance that was published first. If the value
 * is null, Current throws a NotImplementedException instead of returning it.
 */
using System;
using System.Threading;
using PriviMex.RealtimeDatabase.Interface;
using PriviMex.Droid.RealtimeDatabase;

namespace PriviMex.RealtimeDatabase
{
    public class CrossSessionManager
    {
        static Lazy<ISessioneManager> Implementation = new Lazy<ISessioneManager>(() => CreateFirebaseSessione(), LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static ISessioneManager Current
        {
            get
            {
                var ret = Implementation.Value;
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }

        static ISessioneManager CreateFirebaseSessione() => new FirebaseSessioneManager();

        internal static Exception NotImplementedInReferenceAssembly() =>
            new NotImplementedException("This functionality is not implemented in the portable version of this assembly. You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
    }
}
