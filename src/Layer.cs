/*
 * Holds one layer's nodes in an ArrayList that callers read or replace through NodeList.
 */
using System.Collections;

namespace BRIRETO
{
	public class Layer
	{
		private ArrayList mNodeList = new ArrayList();
		private int mLayerNumber;

		public Layer(int lLayerNumber)
		{
			mLayerNumber = lLayerNumber;
		}

		public ArrayList NodeList{get{ return mNodeList;}set{mNodeList=value;}}

	}
}
