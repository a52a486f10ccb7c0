/*
 * Stores per-section home notification flags, and a quiz counter, in local settings keyed by
 * EBookItem, and broadcasts notification changes through MessagingCenter. The Set methods write a
 * key; the matching Get…AndReset methods read it and clear it when it was set, so a pending value
 * is returned once. Notify publishes a SHomeNotificationParam under "HomeNotification", but only
 * after Forms is initialized and only for demo contact, agenda and aula.
 */
using PriviMex.Enum;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.Util.HomeNotification
{
    public class SHomeNotification
    {
        private ILocalSettingsService _localSettingsService;

        public SHomeNotification(ILocalSettingsService localSettingsService)
        {
            _localSettingsService = localSettingsService;
        }

        public void SetCount(EBookItem bookItem, int value)
        {
            // Only QUIZ has a counter; calls for other items write nothing.
            if (bookItem == EBookItem.QUIZ)
            {
                _localSettingsService.SetInt("CustomQuizNotificationCount", value);
            }
        }

        public int GetCountAndReset(EBookItem bookItem)
        {
            string settingProperty = string.Empty;
            int currentValue = 0;

            if (bookItem == EBookItem.QUIZ)
            {
                settingProperty = "CustomQuizNotificationCount";
            }

            // Items without a counter return 0 and leave settings untouched.
            if (settingProperty != string.Empty)
            {
                currentValue = _localSettingsService.GetInt(settingProperty);
                // The counter is cleared only when it is positive: a stored 3 returns 3 and leaves
                // 0, while 0 or a negative value is returned and not rewritten.
                if (currentValue > 0)
                {
                    this.SetCount(bookItem, 0);
                }
            }
            return currentValue;
        }

        public void SetEnabled(EBookItem bookItem, bool value)
        {
            // Each of these four items has its own boolean key; other items write nothing.
            if (bookItem == EBookItem.DEMO_CONTACT)
            {
                _localSettingsService.SetBool("DemoContactNotificationEnabled", value);
            }
            else if (bookItem == EBookItem.QUIZ)
            {
                _localSettingsService.SetBool("CustomQuizNotificationEnabled", value);
            }
            else if (bookItem == EBookItem.AGENDA)
            {
                _localSettingsService.SetBool("AgendaNotificationEnabled", value);
            }
            else if (bookItem == EBookItem.AULA)
            {
                _localSettingsService.SetBool("AulaNotificationEnabled", value);
            }
        }

        public bool GetEnabledAndReset(EBookItem bookItem)
        {
            string settingProperty = string.Empty;
            bool currentValue = false;

            if (bookItem == EBookItem.DEMO_CONTACT)
            {
                settingProperty = "DemoContactNotificationEnabled";
            }
            else if (bookItem == EBookItem.QUIZ)
            {
                settingProperty = "CustomQuizNotificationEnabled";
            }
            else if (bookItem == EBookItem.AGENDA)
            {
                settingProperty = "AgendaNotificationEnabled";
            }
            else if (bookItem == EBookItem.AULA)
            {
                settingProperty = "AulaNotificationEnabled";
            }

            if (settingProperty != string.Empty)
            {
                currentValue = _localSettingsService.GetBool(settingProperty);
                // A true flag is consumed: it is returned once and stored back as false. A false
                // flag causes no write.
                if (currentValue)
                {
                    this.SetEnabled(bookItem, false);
                }
            }
            return currentValue;
        }

        public void Notify(EBookItem bookItem, bool value, int count = 0)
        {
            // Calls made before Xamarin.Forms is initialized are dropped without sending.
            if (Forms.IsInitialized)
            {
                SHomeNotificationParam parameter = new SHomeNotificationParam()
                {
                    BookItem = bookItem,
                    Enabled = value,
                    Count = count
                };

                // For QUIZ and any other item, the parameter is built but not sent.
                if (bookItem == EBookItem.DEMO_CONTACT || bookItem == EBookItem.AGENDA || bookItem == EBookItem.AULA)
                {
                    MessagingCenter.Send(this, "HomeNotification", parameter);
                }
            }
        }

        /// <summary>
        /// Sends a disabled notification with count 0, which passes through the same filters as
        /// Notify.
        /// </summary>
        public void ResetHomeNotification(EBookItem bookItem)
        {
            this.Notify(bookItem, false);
        }
    }

    /// <summary>
    /// Payload carried by the "HomeNotification" message.
    /// </summary>
    public class SHomeNotificationParam
    {
        public bool Enabled { get; set; }
        public EBookItem BookItem { get; set; }
        public int Count { get; set; }
    }
}
