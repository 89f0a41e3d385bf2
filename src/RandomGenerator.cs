using System;

namespace BRIRETO
{
	/// <summary>
	/// Draws the random integers that Utilities turns into link weights.
	/// </summary>
	public class RandomGenerator
	{
		private Random mRandom = new Random();

		/// <summary>
		/// Returns a random integer from pLow to pHigh, both included.
		/// </summary>
		public int RandomRange(int pLow, int pHigh)
		{
			return mRandom.Next(pLow, pHigh + 1);
		}
	}
}
