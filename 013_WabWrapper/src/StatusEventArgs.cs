/*
 * Declares the status callback signature, which receives a single MapiEvent.
 */
using MapiLibrary;



namespace WabWrapper
{
    public delegate void StatusEventHandler(MapiEvent mevent);
}
