/*
 * A network node holding its value, target, description and outgoing links. It has helpers that
 * turn the link weights into a slash-separated string and back using the invariant culture. Keys
 * come from the static nID counter, and every constructed node is added to the static
 * CompleteNodeList; both are shared by all nodes.
 */
using System;
using System.Collections;
using System.Globalization;

namespace BRIRETO
{
	public class Node
	{
		public static int nID = 0;
		public double NodeValue;

		private int mNodeLayer;
		private int mNodeType; 
	    
		private int mNodeKey;
		private string mTargetDescription = "";
		public ArrayList mLinkList = new ArrayList();
		private double mTargetValue;
		private double mOutputError;
		private double mActivation;

		public static ArrayList CompleteNodeList = new ArrayList();

		/// <summary>
		/// Creates pLinks links, each with its own random weight; zero leaves the list empty.
		/// </summary>
		public Node(int pNodeLayer, int pNodeType, int pLinks)
		{
			mNodeKey = nID++;
			mNodeLayer = pNodeLayer;
			mNodeType = pNodeType;
			NodeValue = 0;
			mOutputError = 0;
			Node.CompleteNodeList.Add(this);
			for (int i = 0; i < pLinks; i++)
			{
				mLinkList.Add(new Link());
			}
        }
        public string CompressLinkWeightList()
        {
            string sLinkWeightList = "";
            Link LinkWork;
            for (int i = 0; i < mLinkList.Count; i++)
            {
                LinkWork = (Link)mLinkList[i];
                // The invariant culture keeps "." as the decimal mark, and every weight is
                // followed by "/", so weights 0.5 and -0.25 give "0.5/-0.25/".
                sLinkWeightList += LinkWork.LinkWeight.ToString(CultureInfo.InvariantCulture) + "/";
            }
            return sLinkWeightList;
        }

		public void ExpandLinkWeightList(string pLinkWeightList)
		{
			Link LinkWork;
			string WorkString = "";
			// BeginPosition starts at -1 and is incremented on each pass to step past the previous
			// slash. "0.5/-0.25/" reads positions 0 to 3 as "0.5", then 4 to 9 as "-0.25". There
			// must be a slash after each of the mLinkList.Count weights, or IndexOf returns -1 and
			// Substring throws. Extra fields are ignored, and an empty string leaves the weights
			// unchanged.
			int BeginPosition = -1;
			int EndPosition = 0;
			if (pLinkWeightList.Length > 0)
			{
				for (int i = 0; i < mLinkList.Count; i++)
				{
					LinkWork = (Link)mLinkList[i];
					BeginPosition++;
					EndPosition = pLinkWeightList.IndexOf("/", BeginPosition);
					WorkString = pLinkWeightList.Substring(BeginPosition, EndPosition - (BeginPosition));
					BeginPosition = EndPosition;
					LinkWork.LinkWeight = ToDouble(WorkString);
				}
			}
		}
		public double ToDouble(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		public double OutputError{get {return mOutputError;} set{ mOutputError= value;}}

		public double Activation{get {return mActivation;} set{ mActivation = value;}}
		public double TargetValue{get{return mTargetValue;}set{mTargetValue=value;}}
		public string TargetDescription{get{return mTargetDescription;}set{mTargetDescription=value;}}
		public int NodeLayer{get{return mNodeLayer;}set{mNodeLayer=value;}}
		public int NodeType{get{return mNodeType;}set{mNodeType=value;}}
		public int NodeKey{get {return mNodeKey;} set{mNodeKey = value;}}
		public ArrayList LinkList{get {return mLinkList;}}
	}
}
