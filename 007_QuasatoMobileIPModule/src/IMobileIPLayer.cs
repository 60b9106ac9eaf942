/*
 * Contract for a layer that hands out IMobileIP instances, optionally chosen by technology.
 */
namespace Quasato.MobileIPModule
{
    public enum MobileIPTechnoEnumeration
    {
        Secgo,
    }

    public interface IMobileIPLayer
    {
        IMobileIP GetInstance();
        IMobileIP GetInstance(MobileIPTechnoEnumeration mobileIPTechno);
    }
}
