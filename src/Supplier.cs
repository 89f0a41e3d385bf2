namespace BRIRETO
{
	/// <summary>
	/// Names the four sides that Segment grows or searches from a box.
	/// </summary>
	public sealed class Supplier
	{
		public enum Direction
		{
			PositionNorth,
			PositionSouth,
			PositionWest,
			PositionEast
		}
	}
}
