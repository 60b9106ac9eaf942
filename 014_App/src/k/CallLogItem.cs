namespace k
{
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// A call of the call log in the call list: number, date and duration.
    /// </summary>
    public class CallLogItem : ListViewItem
    {
        private readonly App.CallLog.CallRecord call;

        public CallLogItem(App.CallLog.CallRecord iCall)
        {
            call = iCall;
            Text = iCall.Number;
            SubItems.Add(iCall.DateOfCall == System.DateTime.MinValue ? "" : iCall.DateOfCall.ToString(CultureInfo.CurrentCulture));
            SubItems.Add(iCall.Duration.ToString());
        }

        public App.CallLog.CallRecord Call
        {
            get { return call; }
        }
    }
}
