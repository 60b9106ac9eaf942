using System.Drawing;

/// <summary>
/// A font that a skinned window draws its texts with.
/// </summary>
internal class FontHolder
{
	private Font font;

	public FontHolder(Font iFont)
	{
		this.font = iFont;
	}

	public Font Font
	{
		get
		{
			return this.font;
		}
	}
}
