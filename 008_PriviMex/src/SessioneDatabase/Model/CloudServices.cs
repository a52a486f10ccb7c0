/*
 * Holds the app id read from service JSON and compares it with a stored id.
 */
using PriviMex.Util;

namespace PriviMex.SessioneDatabase.Model
{
    public class CloudServices
    {

        public string CurrentAppId { get; private set; }

        public CloudServices(ParserJson servicejson)
            : base()
        {
            SetServiceFromJSON(servicejson);
        }

        /// <summary>
        /// Without an app_id child the previous value stays, which is null for a new object.
        /// </summary>
        public void SetServiceFromJSON(ParserJson servicejson)
        {
            if ((servicejson != null) && servicejson.Exists() && servicejson.ChildExist("app_id"))
            {
                CurrentAppId = servicejson.GetStringValue("app_id");
            }
        }

      
        public void BuildSession(ParserJson sessionejson)
        {
            SetServiceFromJSON(sessionejson);
        }

        /// <summary>
        /// This is plain string equality, so two null ids count as the same.
        /// </summary>
        internal bool IsTheSame(string storedAppId)
        {
            return storedAppId == CurrentAppId;
        }
    }
}
