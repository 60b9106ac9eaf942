namespace App.Callbacks
{
	/// <summary>
	/// Answers a request of the viewer with an object: a text for a text id, a colour for
	/// UpdateColor, or nothing when the request only asks the host to do something (show a box).
	/// </summary>
	public delegate object ObjectResolver(object key);

	/// <summary>
	/// A call with no argument and no result, posted to the viewer's thread.
	/// </summary>
	public delegate void VoidCallback();
}
