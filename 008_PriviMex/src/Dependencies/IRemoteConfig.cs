/*
 * Contract for remote configuration. Init receives a local settings service, FetchData loads
 * values asynchronously and FetchCompletedEventHandler signals completion. Getters then expose
 * feature flags, message texts, numeric limits and per-feature minimum versions.
 */
using System;
using System.Threading.Tasks;
using PriviMex.SettingsService;

namespace PriviMex.Dependencies
{
    public interface IRemoteConfig
    {
        event EventHandler FetchCompletedEventHandler;

        void Init(ILocalSettingsService settingsService);

        Task FetchData();

        void ShowServerDownMessage();

        bool ForceUpdateEnabled();

        void ShowForceUpdateMessage();

        string GetForceUpdateMessage();

        bool ServerMaintenanceEnabled();

        void ShowServerMaintenanceMessage();

        string GetServerMaintenanceMessage();

        int GetDemoVideoMaxCount();

        int GetGeolocationDistance();

        int GetGeolocationTrackingInterval();

        /// <summary>
        /// Minimum versions are ints, so they compare as whole numbers.
        /// </summary>
        int GetAgendaMinVersionRequired();

        int GetAulaMinVersionRequired();

        int GetQuizMinVersionRequired();

        int GetVideoMinVersionRequired();

        bool LoginCheckEnabled();

    }
}
