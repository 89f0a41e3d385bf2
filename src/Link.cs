/*
 * Each link takes the next key from a static counter shared by all links, plus a random starting
 * weight below one in magnitude and of either sign.
 */
namespace BRIRETO
{
	public class Link
	{
		private int mLinkKey;
		public double LinkWeight;

		private static int lID = 0;
		private static double mPreviousRandomDouble = 0;

		public Link()
		{
			mLinkKey = lID++;

			LinkWeight = Utilities.GetRandomDouble(0, 500, true);
			mPreviousRandomDouble = LinkWeight;
		}

		public int GetKey{get {return mLinkKey;}}

	}
}
