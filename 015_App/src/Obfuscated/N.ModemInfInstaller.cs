namespace N
{
    public class ModemInfInstaller
    {
    }
}
