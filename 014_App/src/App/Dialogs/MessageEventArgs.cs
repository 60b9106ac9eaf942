/*
 * Carries one message string with an event; it is set once in the constructor and can only be read
 * afterwards.
 */
namespace App.Dialogs
{
    using System;

    public class MessageEventArgs : EventArgs
    {
        private string message;

        public MessageEventArgs(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get
            {
                return this.message;
            }
        }
    }
}
