/*
 * Defines a handler signature that takes one MapiLibrary.MapiEvent and returns nothing.
 */
namespace VistaContacts
{
    public delegate void DelegateEvent(MapiLibrary.MapiEvent evt);
}
