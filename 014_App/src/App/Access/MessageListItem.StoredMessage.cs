using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace App.Access
{
    internal partial class MessageListItem
    {
        private readonly global::Configuration.StoredMessage messageIdx;

        /// <summary>
        /// A row of the message list: sender, recipients, date and subject; unread messages are
        /// bold.
        /// </summary>
        public MessageListItem(global::Configuration.StoredMessage iMessage)
        {
            messageIdx = iMessage;
            senderName = iMessage.Sender;
            Text = senderName;
            SubItems.Add(iMessage.Recipients);
            SubItems.Add(iMessage.Date == System.DateTime.MinValue ? "" : iMessage.Date.ToString(CultureInfo.CurrentCulture));
            SubItems.Add(iMessage.Subject);
            UpdateReadState();
        }

        public global::Configuration.StoredMessage MessageIdx
        {
            get { return messageIdx; }
        }

        /// <summary>
        /// Shows the read state of the message.
        /// </summary>
        public void UpdateReadState()
        {
            Font = new Font(SystemFonts.DefaultFont, messageIdx.IsRead ? FontStyle.Regular : FontStyle.Bold);
        }
    }
}
