namespace f
{
    public class MachineIdentity
    {
    }
}
