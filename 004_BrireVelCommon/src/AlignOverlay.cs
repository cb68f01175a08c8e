/*
 * Names the four corners at which an overlay can be aligned.
 */
namespace BrireVel.Common
{
	public enum AlignOverlay
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
}
