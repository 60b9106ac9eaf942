/*
 * A list view row that holds a sender name, readable through SenderName, and a protected imported
 * flag.
 */
using System.Windows.Forms;


using JaldeVel;


namespace App.Access
{
    internal partial class MessageListItem : ListViewItem
    {
        protected bool isImported;

        protected string senderName;

        public string SenderName
        {
            get { return senderName; }
        }
    }
}
