namespace App.CallHistory
{
    public class SystemSettings
    {
    }
}
