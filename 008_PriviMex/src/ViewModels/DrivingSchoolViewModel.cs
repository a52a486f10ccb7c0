/*
 * Opens a driving school's contacts in the device's apps. Each command takes one field of the
 * Autoscuola, builds a scheme-prefixed value from it and hands that value to Open. Open shows
 * NoContactText for a blank value, and otherwise passes a Uri to Launcher.OpenAsync, showing any
 * failure as an alert. The commands are created lazily and cached.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.SettingsService;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// A driving school's card: writes it an e-mail, calls it, shows it on the map or opens its
    /// site in the apps of the device.
    /// </summary>
    public class DrivingSchoolViewModel : BaseViewModel
    {
        /// <summary>
        /// Divisor that turns Latitudine and Longitudine into degrees.
        /// </summary>
        private const double DravofenUnitsPerDegree = 360000;
        private const string NoContactText = "Dato non disponibile per questa autoscuola.";

        private readonly Autoscuola _drivingSchool;

        private Command _openEmailCommand;
        private Command _openCallCommand;
        private Command _openMapsCommand;
        private Command _openSiteCommand;

        public DrivingSchoolViewModel(INavigation navigation, Autoscuola drivingSchool, ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;
            _drivingSchool = drivingSchool;
            // drivingSchool must not be null; its Nome is read here at once.
            Title = drivingSchool.Nome;
        }

        public Command OpenEmailCommand
        {
            get { return _openEmailCommand ?? (_openEmailCommand = new Command(async () => await Open(_drivingSchool.EMail, "mailto:"))); }
        }

        public Command OpenCallCommand
        {
            get
            {
                // Keeps only digits and '+'. For example, "+39 02-123 45" becomes "+390212345"; a
                // null phone becomes empty and triggers the no-contact alert.
                return _openCallCommand ?? (_openCallCommand = new Command(async () =>
                    await Open(new string((_drivingSchool.Telefono ?? string.Empty).Where(c => char.IsDigit(c) || c == '+').ToArray()), "tel:")));
            }
        }

        /// <summary>
        /// The school's position comes in 1/360000 of a degree.
        /// </summary>
        public Command OpenMapsCommand
        {
            get
            {
                return _openMapsCommand ?? (_openMapsCommand = new Command(async () =>
                {
                    // For example, 16380000 / 360000 = 45.5, giving "45.5". The invariant culture
                    // forces a dot as the decimal separator, and the format keeps at most six
                    // decimals with no trailing zeros.
                    var latitude = (_drivingSchool.Latitudine / DravofenUnitsPerDegree).ToString("0.######", CultureInfo.InvariantCulture);
                    var longitude = (_drivingSchool.Longitudine / DravofenUnitsPerDegree).ToString("0.######", CultureInfo.InvariantCulture);
                    // The query uses the address or, failing that, the name, escaped; for example
                    // "Via Roma 1" becomes "?q=Via%20Roma%201".
                    await Open(latitude + "," + longitude + "?q=" + Uri.EscapeDataString(_drivingSchool.Indirizzo ?? _drivingSchool.Nome ?? string.Empty), "geo:");
                }));
            }
        }

        public Command OpenSiteCommand
        {
            get
            {
                return _openSiteCommand ?? (_openSiteCommand = new Command(async () =>
                {
                    var site = _drivingSchool.Sito ?? string.Empty;
                    await Open(site, site.StartsWith("http", StringComparison.OrdinalIgnoreCase) || site.Length == 0 ? string.Empty : "http://");
                }));
            }
        }

        private async Task Open(string value, string scheme)
        {
            // Whitespace-only values count as missing.
            if (string.IsNullOrWhiteSpace(value))
            {
                DisplayErrorAlert(NoContactText);
                return;
            }
            try
            {
                // The value is trimmed; a malformed string makes the Uri constructor throw, which
                // the catch reports.
                await Launcher.OpenAsync(new Uri(scheme + value.Trim()));
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
        }
    }
}
