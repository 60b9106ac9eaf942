namespace Phone
{
    /// <summary>
    /// A message kept in a phone memory in text form (App.Contacts.ISmsMessage of 010).
    /// </summary>
    public class SmsMessage
    {
        private readonly App.Contacts.ISmsMessage texto;

        public SmsMessage(App.Contacts.ISmsMessage iTexto)
        {
            texto = iTexto;
        }

        public App.Contacts.ISmsMessage Texto
        {
            get { return texto; }
        }

        /// <summary>Status as the phone gives it: "REC READ", "REC UNREAD", "STO SENT", "STO UNSENT".</summary>
        public string GetStatus()
        {
            return texto.Status;
        }
    }
}
