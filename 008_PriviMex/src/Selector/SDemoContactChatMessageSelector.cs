/*
 * Chooses the chat bubble template for each SContactDemoMessage in a message list.
 */
using PriviMex.ContactDemo.Chat;
using Xamarin.Forms;

namespace PriviMex.Selector
{
    public class SDemoContactChatMessageSelector : DataTemplateSelector
    {
        #region Public Properties

        public DataTemplate IncomingTemplate { get; set; }

        public DataTemplate OutcomingTemplate { get; set; }

        #endregion

        #region Protected Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Each item must be an SContactDemoMessage, or the cast throws InvalidCastException.
            // Messages with IsMine false get IncomingTemplate, and all others get
            // OutcomingTemplate.
            var message = (SContactDemoMessage)item;
            bool isIncoming = !message.IsMine;
            return isIncoming
                ? IncomingTemplate
                : OutcomingTemplate;
        }

        #endregion
    }
}
