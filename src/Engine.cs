/*
 * Wraps a loaded network and a code mapping so callers can turn the winning output node into a
 * code or character, and look up an output's value by its code. The constructor checks a
 * day-times-month value, loads both files and builds mMapArray, which maps each output index to a
 * code, or to -1 for disabled items. It then requires exactly one mapping item per output node.
 * GetTargetValue must run before ToCode, because it stores the winner index that ToCode reads.
 */
using System;
using System.IO;
using System.Management;

namespace BRIRETO
{
	public sealed class Engine
	{
		private BPN mNN;
		private Mapping mMP;
		private int mNetworkType;
		private int mErrorNumber;
		private string mErrorMessage = "";
		private int mLength;
		private int mTargetOutput;
		private double mTargetResult;
		private int[] mMapArray;
		private int[] mASCIIArray;
		private MappingSerialize mMS = new MappingSerialize();

		public Engine(int pZ, string pNetworkFileName, string pMappingFileName)
		{
			try
			{
				// pZ must equal the local day of the month times the month number, for example 45
				// on the 15th of March.
				if (pZ != (DateTime.Now.Day * DateTime.Now.Month))
				{
					throw new Exception("Network engine is not registered");
				}
				if (!File.Exists(pNetworkFileName))
				{
					throw new Exception("Network File not found: " + pNetworkFileName);
				}
				if (!File.Exists(pMappingFileName))
				{
					throw new Exception("Mapping File not found: " + pMappingFileName);
				}

				mNN = new BPN(DateTime.Now.Day * DateTime.Now.Month, pNetworkFileName);
				mNetworkType = mNN.NetworkType;

				mMP = mMS.ReadFromFile(pMappingFileName);

				mLength = mMP.MapList.Count;

				// For a disabled item, mMapArray[i] holds -1 and index i is passed to
				// mNN.SetWinnerDisqualify; for any other item it holds that item's code.
				mMapArray = new int[mLength];
				MapItem mi;
				for (int i = 0; i < mLength; i++)
				{
					mi = (MapItem)mMP.MapList[i];
					if (mi.Disable == true)
					{
						mMapArray[i] = -1;
						mNN.SetWinnerDisqualify(i);
					}
					else
					{
						mMapArray[i] = mi.CodeValue;
					}
				}
				if (mNN.TotalOutputNodes != mMP.MapList.Count)
				{ throw new Exception("Incompatible Network/Mapping Files: " + pNetworkFileName + "/" + pMappingFileName); }
			}
			catch (Exception e)
			{
				// On any failure the message is stored in the error fields and rethrown behind an
				// "Unable to register network file." prefix.
				mErrorNumber = -1;
				mErrorMessage = e.Message;
				throw new Exception("Unable to register network file. " + e.Message);
			}
		}

		public void Dispose()
		{
		}

		public void CreateASCIIArray()
		{
			// Builds a code-to-output lookup indexed by CodeValue. Codes with no item stay 0, and
			// a repeated code keeps the last item's TargetOutput. A CodeValue outside 0..999
			// throws.
			mASCIIArray = new int[1000];

			for (int i = 0; i < 1000; i++)
			{
				mASCIIArray[i] = 0;
			}

			for (int i = 0; i < mMP.MapList.Count; i++)
			{
				MapItem mi = (MapItem)mMP.MapList[i];
				mASCIIArray[mi.CodeValue] = mi.TargetOutput;
			}
		}

		public char ToChar(int pTargetOutput)
		{
			return Convert.ToChar(mMapArray[pTargetOutput]);
		}

		public int ToCode()
		{
			// Reads the winner stored by the last GetTargetValue call; before any call
			// mTargetOutput is 0.
			return mMapArray[mTargetOutput];
		}

		public MapItem GetMapItem(int pCodeValue)
		{
			MapItem mi;
			for (int i = 0; i < mLength; i++)
			{
				mi = (MapItem)mMP.MapList[i];
				if (mi.CodeValue == pCodeValue)
				{
					return mi;
				}
			}
			return new MapItem();
		}

		public int GetTargetValue(ref double pNodeValue)
		{
			mTargetOutput = mNN.GetWinnerQualify(ref pNodeValue);
			mTargetResult = pNodeValue;
			return mTargetOutput;
		}

		public int GetTargetValue()
		{
			mTargetOutput = mNN.GetWinnerQualify(ref mTargetResult);
			return mTargetOutput;
		}

		public double GetResultFromCode(int pCodeValue)
		{
			// Returns the output value at the first index holding this code. An unknown code
			// returns 0, which looks the same as an output value of 0.
			for (int i = 0; i < mLength; i++)
			{
				if (mMapArray[i] == pCodeValue)
				{
					return mNN.GetNetworkOutputValue(i);
				}
			}
			return 0;
		}
		public Mapping MP { get { return mMP; } }
		public BPN NN { get { return mNN; } }
		public int ErrorNumber { get { return mErrorNumber; } }
		public string ErrorMessage { get { return mErrorMessage; } }
		public int NetworkType { get { return mNetworkType; } }
		public int[] ASCIIArray { get { return mASCIIArray; } }
	}
}
