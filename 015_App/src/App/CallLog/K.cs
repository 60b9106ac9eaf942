namespace App.CallLog
{
    public class K
    {
    }
}
