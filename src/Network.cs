/*
 * Base network holding input, layer and output node lists, with the operations shared across them:
 * loading input bits, setting output targets, disqualifying outputs, choosing a winning output and
 * saving layer nodes to an XML DataSet. Winner selection compares NodeValue on output nodes and
 * skips any output whose TargetDescription is non-blank. So SetWinnerDisqualify and
 * SetNetworkOutputDescription both exclude a node until InitializeNetworkDescriptions clears it.
 * Saving does nothing while INVALID is true, its starting value, and nothing in this class sets it
 * false.
 */
using System;
using System.Collections;
using System.Data;

namespace BRIRETO
{
	public class Network
	{
		public Network(){ }

		public Network(int pTotalInputNodes, int pTotalHiddenLayers, int pTotalHiddenNodesPerLayer,
			int pTotalOutputNodes, double pBiasValue)
		{
		}

		public class RegistrationException : ApplicationException	{
			public RegistrationException(string message) : base (message) {
			}
		}

		protected int mNetworkType;
		protected int mTotalInputNodes;
		protected int mTotalOutputNodes;
		protected int mTotalHiddenLayers;
		protected int mTotalHiddenNodesPerLayer;

		protected bool INVALID = true;

		protected string mNetworkTableName = "NetworkTable";
		protected string mSampleTableName = "SampleTable";


		protected ArrayList mInputNodeList = new ArrayList();
		protected ArrayList mLayerList = new ArrayList();
		protected ArrayList mOutputNodeList = new ArrayList();
		protected ArrayList mSampleList = new ArrayList();

		protected double mBiasValue;
		protected double mLearningRate;
		protected double mErrorThreshHold;
		protected Utilities UT = new Utilities();

		/// <summary>
		/// Learning / Training Values
		/// </summary>  
		protected double mNetworkError = 999;
		protected double mTotalNetworkError = 999;
				
		/// <summary>
		/// Node type codes written to the NodeType column of the saved table; the header row uses
		/// -1 instead.
		/// </summary>
		public const int INPUT_NODE_TYPE = (1);
		public const int LAYER_NODE_TYPE = (2);
		public const int OUTPUT_NODE_TYPE = (3);
		public const int TARGET_NODE_TYPE = (4);
		public const int BIAS_NODE_TYPE = (5);

		protected System.Data.DataColumn[] SetDataColumnNames(string pTableName)
			//-----------------------------------------
		{
			DataColumn[] Columns = {
									   new DataColumn("TotalInputNodes", typeof(int)), 
									   new DataColumn("TotalHiddenLayers", typeof(int)), 
									   new DataColumn("TotalHiddenNodesPerLayer", typeof(int)), 
									   new DataColumn("TotalOutputNodes", typeof(int)), 
									   new DataColumn("BiasValue", typeof(Double)),
									   new DataColumn("NodeKey", typeof(int)), 
									   new DataColumn("NodeType", typeof(int)),
									   new DataColumn("NodeLinkList", typeof(string))
								   };
			return Columns;
		}

		public void SaveNetworkToXMLFile(string pFileName)
			//--------------------------------------------
		{
			if (this.INVALID == true)
			{
				return;
			}

			string OutputString = "";
			Layer LayerWork;
			ArrayList LayerNodeList = new ArrayList();
			Node NodeWork;
			DataRow DataRowWork;
			DataTable NetworkTable = new DataTable(mNetworkTableName);
			DataColumn[] FULLCOL = SetDataColumnNames(mNetworkTableName);

			NetworkTable.Columns.AddRange(FULLCOL);
			// The first row is a header with NodeKey and NodeType set to -1. Its NodeLinkList
			// holds the sizes, bias and type joined by slashes, e.g. "64/1/10/26/1/2/" for 64
			// inputs, one hidden layer of 10 nodes, 26 outputs, bias 1 and type 2.
			DataRowWork = NetworkTable.NewRow();
			DataRowWork["NodeType"] = -1;									// Redundant, but makes a useful test field
			DataRowWork["NodeKey"] = -1;

			OutputString =
				mTotalInputNodes + "/" +
				mTotalHiddenLayers + "/" +
				mTotalHiddenNodesPerLayer + "/" +
				mTotalOutputNodes + "/" +
				mBiasValue + "/" +
				mNetworkType + "/";

			DataRowWork["NodeLinkList"] = OutputString;
			NetworkTable.Rows.Add(DataRowWork);

			// Only nodes reached through mLayerList are written, one row each with the node's key,
			// its type and its slash-joined link weights.
			for (int i = 0; i < mLayerList.Count; i++)
			{
				LayerWork = (Layer)mLayerList[i];
				LayerNodeList = LayerWork.NodeList;
				for (int j = 0; j < LayerNodeList.Count; j++)
				{
					NodeWork = (Node)LayerNodeList[j];
					DataRowWork = NetworkTable.NewRow();
					DataRowWork["NodeType"] = NodeWork.NodeType;
					DataRowWork["NodeKey"] = NodeWork.NodeKey;
					DataRowWork["NodeLinkList"] = NodeWork.CompressLinkWeightList();
					NetworkTable.Rows.Add(DataRowWork);
				}
			}

			DataSet NetWorkDataSet = new DataSet(mNetworkTableName);
			NetWorkDataSet.Tables.Add(NetworkTable);
			// WriteXml with only a file name writes the data without a schema, so column types are
			// not kept in the file.
			NetWorkDataSet.WriteXml(pFileName);
		}

		public void InputOneBitPatternToNetwork(string pBitmap)
		{
			Node NodeWork;
			// The first mTotalInputNodes characters set the inputs in order: "0" gives 0 and any
			// other character gives 1, so "0110" gives 0,1,1,0. A shorter string makes Substring
			// throw.
			for (int i = 0; i < mTotalInputNodes; i++)
			{
				NodeWork = (Node)mInputNodeList[i];
				if (pBitmap.Substring(i, 1) == "0")
				{ NodeWork.NodeValue = 0; } 
				else
				{ NodeWork.NodeValue = 1; }
			}
		}
		public void SetNetworkInputValue(int pIndex, double pValue)
		{
			Node NodeWork = (Node) mInputNodeList[pIndex];
			NodeWork.NodeValue = pValue;
		}

		public void SetNetworkOutputValue(int pIndex, double pValue)
		{
			Node NodeWork = (Node) mOutputNodeList[pIndex];
			NodeWork.NodeValue = pValue;
		}

		public void SetNetworkOutputTargetValue(int pIndex, double pValue)
		{
			Node NodeWork;
			// Every target is zeroed first, so afterwards at most one output has a nonzero target;
			// for example pIndex 2 with value 1 gives 0,0,1,0,...
			for (int i = 0; i < mTotalOutputNodes; i++)
			{
				NodeWork = (Node) mOutputNodeList[i];
				if (NodeWork.TargetValue != 0)
				{
					NodeWork.TargetValue = 0;
				}
			}
			NodeWork = (Node) mOutputNodeList[pIndex];
			NodeWork.TargetValue = pValue;
		}
		public void SetNetworkOutputDescription(int pIndex, string pDescription)
		{
			Node NodeWork = (Node) mOutputNodeList[pIndex];
			NodeWork.TargetDescription = pDescription;
		}
		public void SetWinnerDisqualify(int pIndex)
		{
			Node NodeWork = (Node) mOutputNodeList[pIndex];
			// Any non-blank description keeps the node out of GetWinnerQualify; "X" is simply the
			// marker used here.
			NodeWork.TargetDescription = "X";
		}
		public void InitializeNetworkDescriptions()
		{
			Node NodeWork = (Node) mOutputNodeList[0];
			for (int i = 0; i < mTotalOutputNodes; i++)
			{
				NodeWork = (Node) mOutputNodeList[i];
				// Clearing every non-blank description lets all outputs compete in
				// GetWinnerQualify again, including outputs described through
				// SetNetworkOutputDescription.
				if (NodeWork.TargetDescription.Trim().Length > 0)
				{ NodeWork.TargetDescription = ""; }
			}
		}

		public int GetNetworkOutputWithHighestValue()
		{		
			// Starts from node 0 and takes a new node only on a strictly greater value, so ties go
			// to the lowest index: values 0.2, 0.7, 0.7 return 1. Descriptions are ignored here.
			Node NodeWork = (Node) mOutputNodeList[0];
			int   Result = 0;
			double WinningValue = NodeWork.NodeValue;
			int i = 0;

			for (i = 0; i < mOutputNodeList.Count; i++)
			{ 
				NodeWork = (Node) mOutputNodeList[i];
				if (NodeWork.NodeValue > WinningValue)
				{
					Result = i;
					WinningValue = NodeWork.NodeValue;
				}
			}
			return Result;
		}

		public int GetWinnerQualify(ref double pNodeValue)
		{
			Node NodeWork = (Node)mOutputNodeList[0];
			// Starting at -1 means a node must beat -1 to win. If no node qualifies, for example
			// when every output is disqualified, -1 is returned and pNodeValue is also set to -1.
			// Ties go to the lowest index.
			int WinningNodeIndex = -1;
			double WinningValue = -1;

			for (int i = 0; i < mTotalOutputNodes; i++)
			{
				NodeWork = (Node)mOutputNodeList[i];
				if (NodeWork.NodeValue > WinningValue
					&& NodeWork.TargetDescription.Trim().Length == 0)
				{
					WinningNodeIndex = i;
					WinningValue = NodeWork.NodeValue;
				}
			}
			pNodeValue = WinningValue;
			return WinningNodeIndex;
		}

		public double GetNetworkOutputWithHighestValueValue()
		{		
			Node NodeWork = (Node) mOutputNodeList[0];
			// Starting at 0 means all-negative outputs return 0 rather than their largest value;
			// descriptions are ignored here.
			double   Result = 0;
			int i = 0;

			for (i = 0; i < mTotalOutputNodes; i++)
			{ 
				NodeWork = (Node) mOutputNodeList[i];
				if (NodeWork.NodeValue > Result)
				{
					Result = NodeWork.NodeValue;
				}
			}
			return Result;
		}
		public double GetNetworkOutputValue(int pIndex)
		{		
			Node NodeWork = (Node) mOutputNodeList[pIndex];
			return NodeWork.NodeValue;
		}
		public string GetNetworkOutputDescription(int pIndex)
		{		
			Node NodeWork = (Node) mOutputNodeList[pIndex];
			return NodeWork.TargetDescription;
		}
	
		public void DumpOutputValues()
		{
			Node NodeWork;
			string s = "";

			for (int i = 0; i < mOutputNodeList.Count; i++)
			{
				NodeWork = (Node)mOutputNodeList[i]; 
				s = s + i.ToString() + ":" + 
					Convert.ToString(Math.Round(NodeWork.NodeValue, 5)); 
			}
		}
	
		public double NetworkError { get { return mNetworkError; } }
		public double TotalNetworkError { get { return mTotalNetworkError; } set { mTotalNetworkError = value; } }
		public double BiasValue { get { return mBiasValue; }  set { mBiasValue = value; } }
		public double ErrorThreshHold { get { return mErrorThreshHold; }  set { mErrorThreshHold = value; } }
		public double LearningRate { get { return mLearningRate; }  set { mLearningRate = value; } }
		public int NetworkType{ get{return mNetworkType; } set { mNetworkType = value; } }
		public int TotalInputNodes{get{return mTotalInputNodes;}}
		public int TotalHiddenLayers{get{return mTotalHiddenLayers;}}
		public int TotalHiddenNodesPerLayer{get{return mTotalHiddenNodesPerLayer;}}
		public int TotalOutputNodes{get{return mTotalOutputNodes;}}

		protected ArrayList	LayerList {get{return mLayerList;}}
		protected ArrayList InputNodeList{get{return mInputNodeList;}}			
		protected ArrayList OutputNodeList{get{return mOutputNodeList;}}
	}
}
