/*
 * Declares a delegate type for parameterless methods that return nothing.
 */
namespace App.CallLog
{
    public delegate void VoidCallback();
}
