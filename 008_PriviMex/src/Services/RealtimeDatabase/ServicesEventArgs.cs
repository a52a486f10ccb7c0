using PriviMex.SessioneDatabase.Model;
using System;

namespace PriviMex.Services.RealtimeDatabase
{
    /// <summary>
    /// Custom event arg to notify that the session was changed.
    /// </summary>
    public class ServicesEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the cloud services that became current after the session change.
        /// </summary>
        public ServicesEventArgs(CloudServices currentCloudServices)
        {
            CurrentCloudServices = currentCloudServices;
        }

        public CloudServices CurrentCloudServices { get; }
    }
}
