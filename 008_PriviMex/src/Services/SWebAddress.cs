/*
 * Holds which mobile manager web-services endpoint is selected, defaulting to Milano, and gives it
 * a display name.
 */
using PriviMex.Model;

namespace PriviMex.Services
{
    public class SWebAddress
    {
        // Indirizzo web services
        protected ETipoMobileMgr _indirizzoWebServices;

        public SWebAddress()
        {
            _indirizzoWebServices = ETipoMobileMgr.Milano;
        }

        public ETipoMobileMgr GetIndirizzoWebServices()
        {
            return _indirizzoWebServices;
        }

        public string GetStringIndirizzoWebServices()
        {
            // Enum values without a case of their own display as "Milano", the same as Milano
            // itself.
            switch (_indirizzoWebServices)
            {
                case ETipoMobileMgr.Locale:
                    return "Locale (Dev)";
                case ETipoMobileMgr.Check:
                    return "server-dbms";
                case ETipoMobileMgr.Milano:
                    return "Milano";
                default:
                    return "Milano";
            }
        }

        /// <summary>
        /// Any enum value is accepted, and the choice is kept only in this instance.
        /// </summary>
        public void SetIndirizzoWebServices(ETipoMobileMgr eTipoMobileMgr)
        {
            _indirizzoWebServices = eTipoMobileMgr;
        }

        public bool IsIndirizzoWebMilano()
        {
            return _indirizzoWebServices == ETipoMobileMgr.Milano;
        }
    }
}
