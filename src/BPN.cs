/*
 * Builds, loads and trains a feed-forward network of Layer and Node objects kept in lists
 * inherited from Network. Both constructors end in BPN_Create: one passes counts straight through,
 * the other first reads them from the first row of an XML table and then restores each node's type
 * and link weights from the following rows, in layer order. ForwardPropagateInputPattern computes
 * sigmoid values from layer 1 upward. BackPropagate then uses those values and each output node's
 * TargetValue to compute error terms and shift every link weight by mLearningRate. Input node
 * values are only read here, so the caller sets them before the forward pass.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BRIRETO
{
    /// <summary>
    /// description : An example of back propagation neural network
    /// exception   : N/A
    /// </summary>
    public sealed class BPN : Network
    {
        /// <summary>
        /// Checks pZ against a value derived from the current date, then builds the layers through
        /// BPN_Create. A RegistrationException from the check is caught and replaced by one with a
        /// different message; other exceptions pass through unchanged.
        /// </summary>
        public BPN
            (
                int pZ,
                int pTotalInputNodes,
                int pTotalHiddenLayers,
                int pTotalHiddenNodesPerLayer,
                int pTotalOutputNodes,
                double pBiasValue,
                int pNetworkType
            )
        {
            try
            {
                if (pZ != (DateTime.Now.Day)
                           * (DateTime.Now.Month))
                {
                    throw new RegistrationException("FINET is not registered");
                }
                // BPN_Create returns at once while INVALID is set, so it must be cleared first.
                INVALID = false;

                BPN_Create
                    (
                        pTotalInputNodes,
                        pTotalHiddenLayers,
                        pTotalHiddenNodesPerLayer,
                        pTotalOutputNodes,
                        pBiasValue,
                        pNetworkType
                    );
            }
            catch (RegistrationException)
            {
                throw new RegistrationException("invalid registration codes");
            }
        }

        /// <summary>
        /// Row 0 of the table holds the six network parameters in NodeLinkList, separated by "/".
        /// Each later row holds one node, in the order BPN_Create creates them.
        /// </summary>
        public BPN(int pZ, string XMLFileName)
        {
            try
            {
                if (pZ != (DateTime.Now.Day)
                          * (DateTime.Now.Month))
                {
                    throw new RegistrationException("FINET is not registered");
                }
                INVALID = false;

                Layer mLY = null;
                ArrayList mList = new ArrayList();
                Node mND = null;
                DataRow mRow;
                // The columns are added before ReadXml so that the file's rows fill this table's
                // columns.
                DataTable mTable = new DataTable(mNetworkTableName);
                DataColumn[] mColumns = SetDataColumnNames(mNetworkTableName);
                mTable.Columns.AddRange(mColumns);

                DataSet mDataSet = new DataSet(mNetworkTableName);
                mDataSet.Tables.Add(mTable);
                mDataSet.ReadXml(XMLFileName);

                mRow = mTable.Rows[0];
                int.Parse(mRow["NodeType"].ToString());
                string mRecord = mRow["NodeLinkList"].ToString();
                // Starts at -1 because GetNetworkParameter steps forward one place before reading.
                // For "2/1/3/1/0.5/0/" the first call reads from index 0 and returns "2" with x at
                // 1, and the next returns "1" with x at 3.
                int x = -1;
                // The six reads must follow the field order of the record; each field, the last
                // included, needs a following "/" or IndexOf gives -1 and Substring throws.
                int TotalInputNodes = int.Parse(GetNetworkParameter(ref x, mRecord));
                int TotalHiddenLayers = int.Parse(GetNetworkParameter(ref x, mRecord));
                int TotalHiddenNodesPerLayer = int.Parse(GetNetworkParameter(ref x, mRecord));
                int TotalOutputNodes = int.Parse(GetNetworkParameter(ref x, mRecord));
                double BiasValue = double.Parse(GetNetworkParameter(ref x, mRecord));
                int pNetworkType = int.Parse(GetNetworkParameter(ref x, mRecord));

                // Node rows start at 1 because row 0 holds the parameters.
                x = 1;
                BPN_Create
                    (TotalInputNodes,
                    TotalHiddenLayers,
                    TotalHiddenNodesPerLayer,
                    TotalOutputNodes,
                    BiasValue,
                    pNetworkType
                      );

                int y;
                // Walks layers and nodes in creation order, so row x must belong to the node
                // reached. With 2 inputs, one hidden layer of 3 and 1 output, rows 1 to 6 are
                // read, and a missing row makes Rows[x] throw.
                for (int mLayerIndex = 0; mLayerIndex < mLayerList.Count; mLayerIndex++)
                {
                    mLY = (Layer)mLayerList[mLayerIndex];
                    mList = mLY.NodeList;

                    for (y = 0; y < mList.Count; y++)
                    {
                        mND = (Node)mList[y];
                        mRow = mTable.Rows[x];

                        mND.NodeType = int.Parse(mRow["NodeType"].ToString());
                        // The node's link weights are restored from the row's NodeLinkList text.
                        mND.ExpandLinkWeightList(mRow["NodeLinkList"].ToString());

                        x++;
                    }
                }
            }
            catch (RegistrationException)
            {
                throw new RegistrationException("invalid registration codes");
            }
        }

        /// <summary>
        /// Returns the text from just after pStartIndex up to the next "/", and leaves pStartIndex
        /// on that slash so the next call continues after it.
        /// </summary>
        public string GetNetworkParameter(ref int pStartIndex, string pRecord)
        {
            string X = "";
            int y = 0;
            pStartIndex += 1;
            y = pRecord.IndexOf("/", pStartIndex);
            X = pRecord.Substring(pStartIndex, y - pStartIndex);
            pStartIndex = y;
            return X;
        }
        /// <summary>
        /// Layer 0 holds the inputs, layers 1 to pTotalHiddenLayers the hidden nodes, and the last
        /// layer the outputs, giving pTotalHiddenLayers + 2 layers. The third Node argument equals
        /// the node count of the layer before.
        /// </summary>
        public void BPN_Create
            (
                int pTotalInputNodes,
                int pTotalHiddenLayers,
                int pTotalHiddenNodesPerLayer,
                int pTotalOutputNodes,
                double pBiasValue,
                int pNetworkType
            )
        {
            if (INVALID) return;
            ArrayList mList = new ArrayList();
            bool mFirst = true;
            int mLayerNumber = 0;
            int mTotalPreviousNodes = 0;

            mTotalInputNodes = pTotalInputNodes;
            mTotalOutputNodes = pTotalOutputNodes;
            mTotalHiddenLayers = pTotalHiddenLayers;
            mTotalHiddenNodesPerLayer = pTotalHiddenNodesPerLayer;
            mBiasValue = pBiasValue;
            mNetworkType = pNetworkType;
            // Reset before any Node is created, so each network built here starts from the same
            // value.
            Node.nID = 0;

            // Input nodes get 0 as third argument because no layer precedes them.
            for (int x = 0; x < mTotalInputNodes; x++)
            {
                mInputNodeList.Add(new Node(mLayerNumber, INPUT_NODE_TYPE, 0));
            }

            mLayerList.Add(new Layer(mLayerNumber));
            ((Layer)mLayerList[mLayerNumber]).NodeList = mInputNodeList;
            mLayerNumber++;
            // mFirst is true only while the first hidden layer is filled, so that layer gets the
            // input count and later ones the hidden count. For 2 inputs, 2 hidden layers of 3 and
            // 1 output, the third arguments are 0, 2, 3 and 3.
            for (int x = 0; x < mTotalHiddenLayers; x++)
            {
                mLayerList.Add(new Layer(mLayerNumber));
                // The new layer's NodeList is filled here and then assigned back to the layer.
                mList = ((Layer)mLayerList[mLayerNumber]).NodeList;
                for (int y = 0; y < mTotalHiddenNodesPerLayer; y++)
                {
                    if (mFirst)
                    {
                        mTotalPreviousNodes = mTotalInputNodes;
                    }
                    else
                    {
                        mTotalPreviousNodes = mTotalHiddenNodesPerLayer;
                    }
                    mList.Add(new Node(mLayerNumber, LAYER_NODE_TYPE, mTotalPreviousNodes));
                }
                // mFirst stays true after the loop only when there is no hidden layer.
                mFirst = false;
                ((Layer)mLayerList[mLayerNumber]).NodeList = mList;
                mLayerNumber++;
            }

            mLayerList.Add(new Layer(mLayerNumber));
            for (int x = 0; x < mTotalOutputNodes; x++)
            {
                // Output nodes get the size of the last hidden layer as their third argument, or
                // the input count when there is no hidden layer.
                mOutputNodeList.Add(new Node(mLayerNumber, OUTPUT_NODE_TYPE, mFirst ? mTotalInputNodes : mTotalHiddenNodesPerLayer));
            }
            ((Layer)mLayerList[mLayerNumber]).NodeList = mOutputNodeList;
        }

        /// <summary>
        /// Each node from layer 1 upward gets the logistic sigmoid of the sum over its links of
        /// previous node value times weight. Link k pairs with node k of the previous layer, so a
        /// node may not have more links than that layer has nodes. With inputs 1 and 0.5 and
        /// weights 0.4 and -0.2, the sum is 0.3 and the value about 0.574.
        /// </summary>
        public void ForwardPropagateInputPattern()
        {
            ArrayList mList;
            ArrayList mPreviousNodeList;
            ArrayList mLinks;

            int TotalLayer = mLayerList.Count;
            int TotalNode = 0;
            int TotalLink = 0;
            int mLayer = 0;
            int mNode = 0;
            int mLink = 0;
            double mSum = 0;

            // Starts at 1, leaving the input values as the caller set them.
            for (mLayer = 1; mLayer < TotalLayer; mLayer++)
            {
                Layer mPreviousLayer = (Layer)mLayerList[(mLayer - 1)];
                mPreviousNodeList = mPreviousLayer.NodeList;

                Layer mLY = (Layer)mLayerList[mLayer];
                mList = mLY.NodeList;
                TotalNode = mList.Count;
                for (mNode = 0; mNode < TotalNode; mNode++)
                {
                    Node mND = (Node)mList[mNode];
                    mLinks = mND.LinkList;
                    TotalLink = mLinks.Count;
                    // Reset per node so each sum covers only that node's own links.
                    mSum = 0;
                    for (mLink = 0; mLink < TotalLink; mLink++)
                    {
                        Node mPreviousND = (Node)mPreviousNodeList[mLink];
                        Link mLK = (Link)mND.LinkList[mLink];
                        mSum += (mPreviousND.NodeValue) * (mLK.LinkWeight);
                    }
                    // The result lies between 0 and 1 and is 0.5 when the sum is zero.
                    mND.NodeValue = (1 / (1 + (Math.Exp(-1 * mSum))));
                }
            }
        }

        /// <summary>
        /// Runs three passes and expects the values of a forward pass. The first computes output
        /// error terms and this pattern's error. The second carries error terms down to the hidden
        /// layers. The third changes the weights. mTotalNetworkError is only added to here, so the
        /// caller resets it between epochs.
        /// </summary>
        public void BackPropagate()
        {
            ArrayList mList,    // contains the Node objects of the current layer
                mPreviousNodeList,  // contains the Node objects of the previous layer
                mLinks;    // contains the Link objects of the current node

            Layer mLY,     // i-th layer to be processed
                mPreviousLayer; // (i-1)th layer that is processed prior to the i-th layer

            Link mLK;     // link between node, and weight object
            Node mND,   //current node
                mPreviousND, // node of a previous layer that is connected to the current node
                mOutputND;

            double mValue = 0,
                mSum = 0;

            int mNodeIndex,
                mLinkIndex,
                mLayerIndex,
                mListIndex;

            // Reset per call so mNetworkError holds only this pattern's error.
            mNetworkError = 0;

            for (mLayerIndex = 0; mLayerIndex < mOutputNodeList.Count; mLayerIndex++)
            {
                mOutputND = (Node)mOutputNodeList[mLayerIndex];
                // Output error term is (target minus value) times value times (1 minus value).
                // With target 1 and value 0.8 this gives 0.2 * 0.8 * 0.2 = 0.032.
                mValue = mOutputND.TargetValue - mOutputND.NodeValue;
                mOutputND.OutputError = mValue * mOutputND.NodeValue * (1 - mOutputND.NodeValue);
                mNetworkError += (0.5 * UT.Square(mValue));
            }
            mTotalNetworkError += mNetworkError;

            // Goes downward so each layer's error terms are final before the layer below uses
            // them. It stops above 1, so the input layer gets no error term, as the weight pass
            // never reads one.
            for (mLayerIndex = (mLayerList.Count - 1); mLayerIndex > 1; mLayerIndex--)
            {
                mPreviousLayer = (Layer)mLayerList[(mLayerIndex - 1)];
                mPreviousNodeList = mPreviousLayer.NodeList;
                mLY = (Layer)mLayerList[mLayerIndex];
                mList = mLY.NodeList;

                for (mNodeIndex = 0; mNodeIndex < mPreviousNodeList.Count; mNodeIndex++)
                {
                    mPreviousND = (Node)mPreviousNodeList[mNodeIndex];
                    mSum = 0;

                    mValue = (mPreviousND.NodeValue)
                        * (1 - mPreviousND.NodeValue);

                    for (mListIndex = 0; mListIndex < mList.Count; mListIndex++)
                    {
                        mND = (Node)mList[mListIndex];
                        mLinks = mND.LinkList;
                        // Link mNodeIndex of an upper node points to previous node mNodeIndex, the
                        // same pairing as the forward pass.
                        mLK = (Link)mLinks[mNodeIndex];
                        mSum += (mLK.LinkWeight * mND.OutputError);
                    }
                    // Hidden error term is value times (1 minus value) times the weighted sum of
                    // the error terms of the layer above.
                    mPreviousND.OutputError = mValue * mSum;
                }
            }

            // Runs only after all error terms are set, so weight changes cannot alter them within
            // this call. It reaches layer 1, so weights into the first hidden layer are changed
            // too. With rate 0.5, error term 0.032 and sending value 0.6, a weight grows by
            // 0.0096.
            for (mLayerIndex = (mLayerList.Count - 1); mLayerIndex > 0; mLayerIndex--)
            {
                mPreviousLayer = (Layer)mLayerList[(mLayerIndex - 1)];
                mPreviousNodeList = mPreviousLayer.NodeList;
                mLY = (Layer)mLayerList[mLayerIndex];
                mList = mLY.NodeList;
                for (mListIndex = 0; mListIndex < mList.Count; mListIndex++)
                {
                    mND = (Node)mList[mListIndex];
                    mLinks = mND.LinkList;
                    for (mLinkIndex = 0; mLinkIndex < mLinks.Count; mLinkIndex++)
                    {
                        mLK = (Link)mLinks[mLinkIndex];
                        mPreviousND = (Node)mPreviousNodeList[mLinkIndex];
                        mLK.LinkWeight += mLearningRate * mND.OutputError * mPreviousND.NodeValue;
                    }
                }
            }
        }
    }
}
