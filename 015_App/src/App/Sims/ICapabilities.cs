namespace App.Sims
{
    public interface ICapabilities
    {
    }
}
