/*
 * Names the two slider orientations; Vertical is zero and so the default.
 */
namespace App.Controls2
{
	public enum SliderOrientation
	{
		Vertical = 0,
		Horizontal
	} 
}
