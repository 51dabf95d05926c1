/*
 * Lists the bevel decoration shapes and the square or round light shapes.
 */
namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// Bevel decoration shapes
	/// </summary>
	public enum BevelStyle
	{
		None,
		Flat,
		Single,
		Double,
		Raised,
		Lowered,
		DoubleRaised,
		DoubleLowered,
		FrameRaised,
		FrameLowered
	}

	public enum LightStyle
	{
		Square, Round
	}
}
