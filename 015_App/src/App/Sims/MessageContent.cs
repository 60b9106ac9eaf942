namespace App.Sims
{
    public class MessageContent
    {
    }
}
