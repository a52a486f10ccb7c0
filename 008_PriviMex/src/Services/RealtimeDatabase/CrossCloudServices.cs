using PriviMex.Droid.Services;
using System;

namespace PriviMex.Services.RealtimeDatabase
{
    /// <summary>
    /// This class allows you to access all services implementation
    /// from any project (including a PCL or .NET Standard project where you can throw the NotImplementedException)
    /// </summary>
    public class CrossCloudServices
    {
        /// <summary>
        /// Throws NotImplementedException when the factory yields null.
        /// </summary>
        public static IServicesManager Current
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

        /// <summary>
        /// PublicationOnly lets racing threads each run the factory; one result wins and no
        /// exception is cached, so a failed creation is retried on the next access.
        /// </summary>
        private static Lazy<IServicesManager> Implementation = new Lazy<IServicesManager>(() => CreateFirebaseCloudServices(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        private static IServicesManager CreateFirebaseCloudServices()
        {
            return new QuizAppServicesManager();
        }

        internal static Exception NotImplementedInReferenceAssembly()
        {
            return new NotImplementedException("This functionality is not implemented in the portable version of this assembly. You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
        }
    }
}
