/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace DriveSwitching
{
    public class ReservedModel
    {
        public ReservedModel()
        {
        }
    }
}
