using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using static BRIRETO.Errors;

namespace BRIRETO
{
	/// <summary>
	/// Summary description for Segment.
	/// </summary>
	public sealed partial class Segment
	{
		/** This dataset contains the results of the function get_all_bars_dynamic_scanhorizontal() */

		private DataSet mDataSet = null;
		private DataTable mDataTable = null;
		private DataView mDataView = null;
		/// <summary>
		/// PG is built with the same day times month product, so it is valid on the day the object
		/// is created.
		/// </summary>
		public Page PG = new Page(System.DateTime.Now.Day * System.DateTime.Now.Month);
		private ArrayList mBarList = new ArrayList();
		private System.Drawing.Bitmap mBitmap = null;
		private Vector mSegmentMatrix = null;
		private double mBrightness = 0.0;
		private bool mAbort = false;
		private bool mDebugSegmentation = false;
		private bool mDeskew = false;
		private int mRemoveHorizontal = 0;
		private int mRemoveVertical = 0;
		private bool INVALID = true;
		/// <summary>
		/// Number of edge lines searched for bridges in ParseCharacters. Shapes smaller than three
		/// times this are never cut.
		/// </summary>
		private int mParseMargin = 3;
		public bool mErrorCorrection = true;

		/** There are three types of characters are prepared and put in this dataset.
			 * (a) All original dectected characters are put here. These may include multiple connected characters.
			 * (b) The thinned (all connected characters are identified) version of the original.
			 * (c) A sample character image.
			 */         
		private ArrayList mCharacterList = new ArrayList();
		private ArrayList mxPendingList = new ArrayList();
		private ArrayList mxProcessedList = new ArrayList();
		private ArrayList mxCoordinateList = new ArrayList();
		private Hashtable mHashTable = new Hashtable();

		/**Stores pointers to the characters row by row,
			 * without carriage returns at end of line.
		    	 */
		private ArrayList mRowList = new ArrayList();
		// here are hash tables containing rows read from an image
		// a number is assigned arbitrarily to each character
		private ArrayList mRowNumber = new ArrayList();

		/// <summary>
		/// Returns Row by Row Row Numbers on the page.
		/// </summary>
		private ArrayList mPageRowNumbers = new ArrayList();

		/// <summary>
		/// Shared histogram for GetBarWidth and GetPrefixWidth. Its length must stay at least
		/// mMeanMaximum, because both clear and index it up to that bound.
		/// </summary>
		private int[] mMean = new int[500];
		private int mMeanMaximum = 500;
		private decimal mBorderMarginPercent = 0.05M;
		private int mBitVariance = 10;
		private int mBitVarianceWidth = 2;
		private int mBitWhiteThreshold = 20; //percent

		private int mMaximumSize = 10000;
		private int mMaximumCharacters = 5000;
		private int mMaximumWidth = 150;
		private int mMaximumHeight = 150;

		/*
			 * Characters smaller than a certain size are treated as noise and eliminated
			 */
		private int mDespeckle = 1;

		/// <summary>
		/// Item Attribute Enumerations
		/// </summary>
		public enum Orientation
		{
			Zero = 0,
			Ninety = 1
		}

		/// <summary>
		/// Creates an instance without an image. CreateDataTableBar runs here, as in the bitmap
		/// constructor, and the bar tables must exist before GetAllBars_Dynamic_ScanHorizontal runs.
		/// </summary>
		public Segment(int pZ)
		{
			try
			{

				// The registration value must equal the current local day times month. For
				// example, on the 7th of March it is 21. Any other value throws and leaves the
				// object unusable.
				if (pZ != System.DateTime.Now.Day * System.DateTime.Now.Month)
				{
					throw (new GF_RegistrationException("FISEG is not registered"));
				}
				else
				{
					// INVALID stays true unless the check passes. Every public operation that
					// tests it then does nothing or returns false.
					INVALID = false;
				}
				CreateDataTableBar();
			}
			catch (GF_RegistrationException)
			{
				// The inner exception is replaced by one with a fixed message, so callers always
				// see the same text for a failed check.
				throw (new Errors.GF_RegistrationException("invalid registration codes"));
			}
		}

		/// <summary>
		/// Instantiates a new segment instance. A bitmap must be provided as a minimum
		/// to pass the image the segmentation engine.
		/// </summary>
		/// <param name="pZ"></param>
		/// <param name="pBitmap"></param>
		public Segment(int pZ, System.Drawing.Bitmap pBitmap)
		{
			try
			{

				if (pZ != System.DateTime.Now.Day * System.DateTime.Now.Month)
				{
					throw (new GF_RegistrationException("FISEG is not registered"));
				}
				else
				{
					INVALID = false;
				}
				mBitmap = pBitmap;
				// Converts the bitmap to the black and white matrix at the current Brightness. The
				// matrix is built before any caller can set Brightness, so it uses 0.0.
				ToVector();
				CreateDataTableBar();
			}
			catch (GF_RegistrationException)
			{
				throw (new Errors.GF_RegistrationException("invalid registration codes"));
			}
		}

		public void ToVector()
		{
			if (INVALID)
			{
				return;
			}
			if (mSegmentMatrix != null)
			{
				mSegmentMatrix.Dispose();
				mSegmentMatrix = null;
			}
			// Any previous matrix is disposed first. Earlier tracing erased pixels from it, so a
			// rebuild is needed before the same image can be scanned again.
			mSegmentMatrix = new Vector(mBitmap, mBrightness);
		}

		public void ToVector(System.Drawing.Bitmap pBitmap)
		{
			if (INVALID)
			{
				return;
			}
			if (mSegmentMatrix != null)
			{
				mSegmentMatrix.Dispose();
				mSegmentMatrix = null;
			}
			// The setter stores the new bitmap in mBitmap, which the next line reads.
			SegmentBitmap = pBitmap;
			mSegmentMatrix = new Vector(mBitmap, mBrightness);
		}

		public Vector HashedSampleMatrix(int pIndex)
		{
			HashValue v = (HashValue) mHashTable[pIndex];
			return v.SampleMatrix;
		}

		public Vector HashedOriginalMatrix(int pIndex)
		{
			HashValue v = (HashValue) mHashTable[pIndex];
			return v.OriginalMatrix;
		}

		public Vector HashedThinnedMatrix(int pIndex)
		{
			HashValue v = (HashValue) mHashTable[pIndex];
			return v.ThinnedMatrix;
		}


		public void SegmentMatrixPrint()
		{
			mSegmentMatrix.Print();
		}

		/// <summary>
		/// Rebuilds both tables, Zero at index 0 and Ninety at index 1. Code throughout uses those
		/// indices to mean the orientation values.
		/// </summary>
		public void CreateDataTableBar()
		{
			if ((mDataView != null))
			{
				mDataView = null;
			}

			if ((mDataSet != null))
			{
				mDataSet.Clear();
			}
            
			mDataSet = null;

			mDataSet = new DataSet();
			mDataSet.Tables.Add("Zero");
			mDataSet.Tables.Add("Ninety");

			mDataSet.Tables[0].Columns.AddRange(GetDataColumns());

			mDataSet.Tables[1].Columns.AddRange(GetDataColumns());
		}

		private DataColumn[] GetDataColumns()
		{
			//local variable(s) to hold information
			DataColumn[] dataCols;

			// The 21 columns are filled by position in InsertDataRowCharacterBar, so the count and
			// names must stay in step with it.
			dataCols = new DataColumn[21];

			/// <summary>
			/// Provides a Unique ID in the Context of this Segementation Run
			/// This is an internal identifier directly linked to the Hashtable
			/// Only Unique IDs which are not connected to physical array elements
			/// are derived during segmentation.
			/// </summary>
			dataCols[0] = new DataColumn("UniqueID",typeof(int));

			/// <summary>
			/// This field contains a pointer to the Hashtable Index of the associated
			/// Segement. Thihs is required for sorting since the sort order of the
			/// element will be based off of the Segement and not the UniqueID
			/// </summary>
			dataCols[1] = new DataColumn("HashTableIndex",typeof(int));
            
			/// <summary>
			/// The original pixel which triggered a segmentation trace.
			/// </summary>
			dataCols[2] = new DataColumn("Starting_X",typeof(int));
			dataCols[3] = new DataColumn("Starting_Y",typeof(int));
            
			/// <summary>
			/// The pixel cordiates of a Segments outer limits.
			/// </summary>
			dataCols[4] = new DataColumn("Segment_X1",typeof(int));
			dataCols[5] = new DataColumn("Segment_Y1",typeof(int));
			dataCols[6] = new DataColumn("Segment_X2",typeof(int));
			dataCols[7] = new DataColumn("Segment_Y2",typeof(int));
            
			/// <summary>
			/// The pixel coordinates of where the black fills begins and where the white ends.
			/// </summary>
			dataCols[8] = new DataColumn("TrueLeft",typeof(int));
			dataCols[9] = new DataColumn("TrueRight",typeof(int));
            
            
			/// <summary>
			/// Dimensions
			/// </summary>
			dataCols[10] = new DataColumn("Height",typeof(int));
			dataCols[11] = new DataColumn("Width",typeof(int));
            
			/// <summary>
			/// Orientation
			/// </summary>
			dataCols[12] = new DataColumn("Orientation",typeof(int));
            
			/// <summary>
			/// This is a calculated value. The #RowNumber will be copied back
			/// to the original segement list which allows the construction of
			/// an Cronological list of page order.
			/// </summary>
			dataCols[13] = new DataColumn("RowNumber",typeof(int));
			dataCols[14] = new DataColumn("ColumnNumber",typeof(int));
            
			/// <summary>
			/// This is a calculate value. It assists in relating barcode segments
			/// which are required for decoding.
			/// </summary>
			dataCols[15] = new DataColumn("BarcodeID",typeof(int));
			dataCols[16] = new DataColumn("Sequence",typeof(int));
            
			/// <summary>
			/// Contain a ratio between white to black elements histories.
			/// This List is used as an audit of final results but could be used to determine
			/// Parsing errors after the final results are accepted.
			/// </summary>
			dataCols[17] = new DataColumn("BlackCount",typeof(int));
			dataCols[18] = new DataColumn("PrefixSpace",typeof(int));
            
			/// <summary>
			/// Contain a ratio between white to black elements histories.
			/// This List is used as an audit of final results but could be used to determine
			/// Parsing errors after the final results are accepted.
			/// </summary>
			dataCols[19] = new DataColumn("BlackValue",typeof(string));
			dataCols[20] = new DataColumn("WhiteValue",typeof(string));
            

			for (int i = 0;i < dataCols.Length;i++)
			{
				if ((dataCols[i].DataType == typeof(int)))
				{
					dataCols[i].DefaultValue = -1;
				}

				else if ((dataCols[i].DataType == typeof(string)))
				{
					dataCols[i].DefaultValue = "";
				}

				else if ((dataCols[i].DataType == typeof(string)))
				{
					dataCols[i].DefaultValue = false;
				}
			}

			return dataCols;
		}

		public void InsertDataRowCharacterBar(int pUniqueID, int pHashTableIndex, int pStarting_X, int pStarting_Y, int pSegment_X1, int pSegment_Y1, int pSegment_X2, int pSegment_Y2, int pTrueLeft, int pTrueRight, int pHeight, int pWidth, int pOrientation, int pRowNumber, int pColumnNumber, int pBarcodeID, int pSequence, int pBlackCount, int pPrefixSpace, string pBlackValue, string pWhiteValue)
		{
			// pOrientation selects the table and must be 0 (Zero) or 1 (Ninety).
			System.Data.DataRow newRow = mDataSet.Tables[pOrientation].NewRow();
			newRow["UniqueID"] = pUniqueID;
			newRow["HashTableIndex"] = pHashTableIndex;
			newRow["Starting_X"] = pStarting_X;
			newRow["Starting_Y"] = pStarting_Y;
			newRow["Segment_X1"] = pSegment_X1;
			newRow["Segment_Y1"] = pSegment_Y1;
			newRow["Segment_X2"] = pSegment_X2;
			newRow["Segment_Y2"] = pSegment_Y2;
			newRow["TrueLeft"] = pTrueLeft;
			newRow["TrueRight"] = pTrueRight;
            
			newRow["Height"] = pHeight;
			newRow["Width"] = pWidth;
			newRow["Orientation"] = pOrientation;
			newRow["RowNumber"] = pRowNumber;
			newRow["ColumnNumber"] = pColumnNumber;
            
			newRow["BarcodeID"] = pBarcodeID;
			newRow["Sequence"] = pSequence;
            
			newRow["BlackCount"] = pBlackCount;
			newRow["PrefixSpace"] = pPrefixSpace;
            
			newRow["BlackValue"] = pBlackValue;
			newRow["WhiteValue"] = pWhiteValue;


			mDataSet.Tables[pOrientation].Rows.Add(newRow);
		}

		/// <summary>
		/// Processes a complete bitmap utilizing vector convolution to verify
		/// complete vertical structures.
		/// It ignores horizontal spaces between characters so it locates
		/// words and phrases as one object. 
		/// </summary>
		public void GetAllCharacters_HorizontalScan()
		{
			// Splits the page into vertical strips separated by fully blank columns. Each strip
			// becomes one Character spanning the full height.
			if (INVALID)
			{
				return;
			}
			int x = 0;
			int right = mSegmentMatrix.Width;
			int y = 0;
			int bottom = mSegmentMatrix.Height;
			do
			{
				// Each call returns the first blank column after the strip, or the right edge, so
				// x only moves forward and the loop ends.
				x = GetCharacter_HorizontalScan(x, y, right, bottom);
			} while (!(x >= right));
		}

		/// <summary>
		/// Processes a complete bitmap utilizing vector convolution to verify
		/// complete vertical structures.
		/// It ignores horizontal spaces between characters so it locates
		/// words and phrases as one object. 
		/// </summary>
		public int GetCharacter_HorizontalScan(int pLeft, int pTop, int pRight, int pBottom)
		{
			Font f = new Font("Arial", pRight - pLeft);
			int left = pLeft;
			int top = pTop;
			int right = pRight;
			int bottom = pBottom;
			left = FindFirstNonBlankColumn(left, top, right, bottom);
			right = FindFirstBlankColumn(left, top, right, bottom);
			// A strip is kept only when it is at least one column wide. Reaching the right edge
			// with no ink yields none.
			if (left < right)
			{
				mCharacterList.Add(new Character(this.mSegmentMatrix, left, right, top, bottom, mBrightness));
			}
			f.Dispose();
			return right;
		}

		/// <summary>
		/// Returns pRight when every column up to it is blank.
		/// </summary>
		public int FindFirstNonBlankColumn(int pLeft, int pTop, int pRight, int pBottom)
		{
			bool found = false;
			int left = pLeft;
			int right = pRight;
			int top = pTop;
			int bottom = pBottom;
			do
			{
				for (int y = top; y < bottom; y++)
				{
					if (mSegmentMatrix.GetIndexPixel(left, y))
					{
						found = true;
					}
				}
				if (!found)
				{
					left++;
				}
			} while (!(found || left >= right));
			//nothing on first column, increase left one
			return left;
		}

		/// <summary>
		/// Returns the first column at or after pLeft that holds no ink, or pRight if ink continues
		/// to the edge.
		/// </summary>
		public int FindFirstBlankColumn(int pLeft, int pTop, int pRight, int pBottom)
		{
			int found;
			int left = pLeft;
			int right = pRight;
			int top = pTop;
			int bottom = pBottom;
			do
			{
				found = 0;
				for (int y = top; y < bottom; y++)
				{
					if (mSegmentMatrix.GetIndexPixel(left, y))
					{
						found++;
					}
				}
				if (found > 0)
				{
					left++;
				}
			} while (!(found <= 0 || left >= right));
			//blank column found or end of boundary
			return left;
		}

		public bool GetAllCharacters_Dynamic_ScanHorizontal()
		{
			int i = 0;
			int x = 0;
			int y = 0;
			int CharacterHeight = 0;
			int LastCharacterHeight = 0;
			int left_boundary = 0;
			int right_boundary = 0;
			int top_boundary = 0;
			int bottom_boundary = 0;
			int width = 0;
			int height = 0;
			int RowNumber = 0;
			int StartLeft = 0;
			int StartTop = 0;
			int RowTop = -1;
			int RowBottom = -1;
			int MatrixHeight = 0;
			int MatrixWidth = 0;
			bool ParseReturn = false;
			bool Peel = false;
			Page.Element SegmentSectionElement = null;

			if (INVALID)
			{
				return false;
			}
			if (mSegmentMatrix == null)
			{
				//no image, cannot segmentize
				return false;
			}
			if (mSegmentMatrix.Size == 0)
			{
				//not frames to segmentize, matrix empty
				return false;
			}
			MatrixHeight = mSegmentMatrix.Height - 1;
			MatrixWidth = mSegmentMatrix.Width - 1;

			try
			{
				// All lists and the hash table are reset, so each call starts hash indices at 0.
				// Earlier results are lost.
				PG.Initilialize();

				mCharacterList.Clear();
				mxPendingList.Clear();
				mxProcessedList.Clear();
				mxCoordinateList.Clear();

				mHashTable.Clear();
				mRowList.Clear();
				mRowNumber.Clear();

				Coordinate testCoordinate;

				Character LastCharacter = new Character(this.mBrightness);



				mHashTable.Clear();

				DebugTime("Segmentation Start Time");

				// Both loops stop one short of the last row and column, so ink that lies only on
				// the last row or column never starts a trace. A trace started elsewhere can still
				// reach it.
				for (y = 0; y < MatrixHeight; y++)
				{
					// Past mMaximumCharacters stored shapes the scan stops, and the method reports
					// false further down.
					if (i > mMaximumCharacters)
					{
						break;
					}

					for (x = 0; x < MatrixWidth; x++)
					{
						if (i > mMaximumCharacters)
						{
							break;
						}

                
						if (mSegmentMatrix.GetIndexPixel(x, y))
						{
							if (mAbort)
							{
								return true;
							}
							StartLeft = x;
							StartTop = y;
							CharacterHeight = GetCharacter_Dynamic(x,y);

							// Shapes of mDespeckle pixels or fewer are dropped as noise. So are
							// shapes of MaximumSize pixels or more. With the default Despeckle of
							// 1, a single-pixel dot is discarded and a two-pixel shape is kept.
							if ((CharacterHeight > mDespeckle) && (CharacterHeight < MaximumSize))
							{
								CoordinateBounds(ref left_boundary,ref top_boundary,ref right_boundary,ref bottom_boundary);
								SetSize(left_boundary, top_boundary, right_boundary, bottom_boundary, ref width, ref height);
								Vector mMatrix = new Vector(width,height);
                
								int CoordinateCount = mxCoordinateList.Count;
								for (int CoordinateIndex = 0;CoordinateIndex < CoordinateCount;CoordinateIndex++)
								{
									testCoordinate = (Coordinate)mxCoordinateList[CoordinateIndex];
									if (!testCoordinate.Processed)
									{
										mMatrix.SetIndexPixel(testCoordinate.X - left_boundary, testCoordinate.Y - top_boundary, true);
										testCoordinate.Processed = true;
									}
								}

								Peel = ParseCharacters(ref mMatrix);
								if (Peel)
								{
									// The flood fill already erased this shape from
									// mSegmentMatrix, so it has to be painted back before the
									// rescan can find its pieces.
									RecreateMatrix(mMatrix,left_boundary,top_boundary,right_boundary,bottom_boundary);
									// After a bridge pixel is cut, RecreateMatrix writes the
									// remaining ink back into the page matrix at its old offset.
									// Stepping x back makes the loop's x++ rescan this column, so
									// the separated pieces are traced as their own shapes.
									x--; //Retry this line.
								}
                                    
								else                                     
									LastCharacter.ProcessSample(mMatrix);
                
								// Only shapes that were not cut apart and fit under MaximumWidth
								// and MaximumHeight get a hash entry and a page element. The index
								// i therefore counts stored shapes only.
								if (mMatrix.Width < mMaximumWidth && mMatrix.Height < mMaximumHeight && !Peel && !ParseReturn)
								{
									// Do not add to hash table elements which will be rejected in the
									// next screening level
									   
									HashValue h = new HashValue();
									h.OriginalMatrix = mMatrix;
									h.ThinnedMatrix = LastCharacter.ThinnedMatrix;
									h.SampleMatrix = LastCharacter.SampleMatrix;
									LastCharacterHeight = LastCharacter.BlackCount(h.SampleMatrix);
									mHashTable.Add(i,h);
                
									// Caclulate the Page Element hierarchy as they are being inserted
									// in the hash table.
									if (RowTop < 0)
									{
										RowNumber = 0;
										RowTop = top_boundary;
										RowBottom = bottom_boundary;
									}
									else
									{
										// A shape that starts inside the band and reaches lower
										// stretches the band downward. For example, band 10..30
										// and a shape spanning 25..40 give band 10..40.
										if ((top_boundary >= RowTop) && (top_boundary <= RowBottom) && (bottom_boundary > RowBottom))
										{
											RowBottom = bottom_boundary;
										}
										// A shape whose top lies below the band starts a new row.
										// With band 10..40, a shape starting at 45 becomes row 1
										// with band 45..bottom.
										if (top_boundary > RowBottom)
										{
											RowNumber++;
											RowTop = top_boundary;
											RowBottom = bottom_boundary;
										}
									}
									SegmentSectionElement = new Page.Element(i,StartLeft,StartTop,left_boundary,top_boundary,right_boundary,bottom_boundary,RowNumber,left_boundary,CharacterHeight,LastCharacterHeight);
									PG.ElementList.Add(SegmentSectionElement);

									i++;
								} //Not Peel
							} //If CharacterHeight>Min_Height
						} //GetIndexPixel(x,y)
					} //next x
				} //next y
				DebugTime("Segmentation End Time");

				PG.HashList = mHashTable;

				PG.ElementList.Sort();

				if (PG.ElementList.Count <= 0)
				{
					return false;
				}
				else
				{
					// A page that hit the character limit returns false even though its elements
					// are already in PG.
					if (i > mMaximumCharacters)
					{
						return false;
					}
					if (mAbort)
					{
						return true;
					}
					else
					{
						return true;
					}
				}
			}
			catch (System.Exception err)
			{
				throw (new System.Exception("Segment(1): " + err.Message));
			}
		}

		/// <summary>
		/// Cuts thin joins between touching characters. An ink pixel in the top or bottom
		/// mParseMargin lines with no other ink in its column toward the far edge is removed when
		/// ParseCharacters2 finds two ink runs on both sides. Returns true if any pixel was cut.
		/// </summary>
		private bool ParseCharacters(ref Vector pMatrix)
		{

			int X;
			int Y = 0;
			int y = 0;
			int MatrixWidth = pMatrix.Width;
			int MatrixHeight = pMatrix.Height;
			bool Merged = false;
			bool DebugParse = false;
			bool ParseReturn = false;
			// A shape needs at least 3 * mParseMargin lines and columns, 9 by default. Smaller
			// shapes are never cut.
			if (MatrixHeight < 3 * mParseMargin || MatrixWidth < 3 * mParseMargin)
			{
				return false;
			}
            
			try
			{
				if (DebugParse)
				{
					pMatrix.Print();
				}
                

				for (y = 0; y < mParseMargin; y++)
				{
					for (X = 0; X < MatrixWidth; X++)
					{
						if (pMatrix.GetIndexPixel(X, y))
						{
							Merged = false;
							for (Y = y + 1; Y < MatrixHeight; Y++)
							{
								if (pMatrix.GetIndexPixel(X, Y))
								{
									Merged = true;
									break;
								}
							}
							if (!Merged)
							{
								if (ParseCharacters2(pMatrix,X))
								{
									pMatrix.SetIndexPixel(X,y,false);
									ParseReturn = true;
								}
							} //Merged
						} //if document
					} //Next X
				} //Next Y

				int BreachDown = MatrixHeight - mParseMargin;

				for (y = MatrixHeight - 1; y >= BreachDown; y--)
				{
					for (int X1 = 0; X1 < MatrixWidth; X1++)
					{
						if (pMatrix.GetIndexPixel(X1, y))
						{
							Merged = false;
							for (Y = y - 1; Y >= 0; Y--)
							{
								if (pMatrix.GetIndexPixel(X1, Y))
								{
									Merged = true;
									break;
								}
							}
							if (!Merged)
							{
								if (ParseCharacters2(pMatrix,X1))
								{
									pMatrix.SetIndexPixel(X1,y,false);
									ParseReturn = true;
								}
							} //Merged
						} //if document
					} //Next X
				} //Next Y
				if (DebugParse)
				{
					System.Console.WriteLine("-------------------------");
					pMatrix.Print();
					System.Console.WriteLine("=========================");
					System.Console.WriteLine("=========================");

				}
			}
			catch (System.Exception)
			{
				// Any read outside the matrix abandons the cut attempt and reports no cut. Pixels
				// already cleared stay cleared.
				return false;
			}
			return ParseReturn;
		}

		/// <summary>
		/// Looks for a bridge at column pX. Within the middle band it counts separate ink runs
		/// starting at pX and going left, then going right, on the same line. It reports true once
		/// two runs are seen on each side. The counts stop being recomputed once they reach 2, so
		/// the two sides may be satisfied on different lines.
		/// </summary>
		private bool ParseCharacters2(Vector pMatrix, int pX)
		{
			int x = 0;
			int y = 0;
			int X = pX;
			int X0 = 0;
			int X1 = 0;
			int MatrixHeight = pMatrix.Height;
			int LeftCount = 0;
			int RightCount = 0;
            
			bool InvestigateValue = false;
			bool Value = false;
            
			// Convert.ToInt32 on a double rounds halves to even. For height 45, 0.1 * 45 = 4.5
			// gives 4, so the investigated band is rows 7..38. For height 40 it is also rows
			// 7..32.
			int InvestigateTopMargin = this.mParseMargin + System.Convert.ToInt32(0.1 * MatrixHeight);
			int InvestigateTop = InvestigateTopMargin;
			int InvestigateBottom = MatrixHeight - InvestigateTopMargin;
			// Short shapes leave no middle band, so no bridge is reported.
			if (InvestigateTop >= MatrixHeight - 1)
			{
				return false;
			}

			if (InvestigateBottom >= MatrixHeight - 1)
			{
				return false;
			}



			try
			{
				y = InvestigateTop;
				while (y < InvestigateBottom)
				{
					if (LeftCount >= 2 && RightCount >= 2)
					{
						return true;
					}

					if (LeftCount < 2)
					{
						LeftCount = 0;
						InvestigateValue = false;
						X0 = X;
						while (X0 >= 0)
						{
							Value = pMatrix.GetIndexPixel(X0, y);
							if (Value && !InvestigateValue)
							{
								LeftCount++;
							}
							if (LeftCount >= 2)
							{
								break;
							}
							InvestigateValue = Value;
							X0--;
						}
					}
					if (RightCount < 2)
					{
						RightCount = 0;
						InvestigateValue = false;
						X1 = X;
						while (X1 < pMatrix.Width)
						{
							Value = pMatrix.GetIndexPixel(X1, y);
							if (Value && !InvestigateValue)
							{
								RightCount++;
							}
							if (RightCount >= 2)
							{
								break;
							}
							InvestigateValue = Value;
							X1++;
						}
					}

					y++;
				}
				if (LeftCount >= 2 && RightCount >= 2)
				{
					return true;
				}
				return false;
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Clears the single pixel of every column that holds exactly one ink pixel, and reports
		/// whether any was cleared.
		/// </summary>
		private bool ParseCharacters3(ref Vector pMatrix)
		{
			int X = 0;
			int y = 0;
			int Y = 0;
			int MatrixWidth = pMatrix.Width;
			int MatrixHeight = pMatrix.Height;
			int PixelCount = 0;
			int LastGoodPixel = 0;
			bool Return = false;
            
			try
			{
				for (X = 0; X < MatrixWidth; X++)
				{
					PixelCount = 0;
					for (Y = 0; Y < MatrixHeight; Y++)
					{
						if (pMatrix.GetIndexPixel(X, Y))
						{
							PixelCount++;
							LastGoodPixel = Y;
						}
					}
					if (PixelCount == 1)
					{
						pMatrix.SetIndexPixel(X,LastGoodPixel,false);
						Return = true;
					}
				}
			}
			catch (System.Exception)
			{
				return false;
			}
			return Return;
		}

		/// <summary>
		/// Paints the shape back onto the page matrix with (X1, Y1) as its top-left corner. X2 and
		/// Y2 do not affect the result.
		/// </summary>
		private void RecreateMatrix(Vector pMatrix, int X1, int Y1, int X2, int Y2)
		{
			int X;
			int y;
			int Width = pMatrix.Width;
			int Height = pMatrix.Height;

            
			try
			{
				for (X = 0; X < Width; X++)
				{
					for (y = 0; y < Height; y++)
					{
						if (pMatrix.GetIndexPixel(X, y))
						{
							mSegmentMatrix.SetIndexPixel(X + X1, y + Y1, true);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Grows ink from the box in one direction, column by column for west and east or line by
		/// line for north and south. It stops at the first ink pixel or after pDistance times the
		/// box span pixels. For example, distance 3 north of a box 5 wide fills at most 15 pixels.
		/// </summary>
		private void BoxFill(int X1, int Y1, int X2, int Y2, int pWidth, int pHeight, int pPosition, int pDistance)
		{
			int i = 0;
			int j = 0;
			bool Value;
			int BoxFillDistance = 0;
			if (pPosition == (int)Supplier.Direction.PositionNorth || pPosition == (int)Supplier.Direction.PositionSouth)
			{
				pDistance = pDistance * (X2 - X1 + 1);
			}
			else
			{
				pDistance = pDistance * (Y2 - Y1 + 1);
			}
			switch (pPosition)
			{
				case (int) Supplier.Direction.PositionWest:
					for (i = X1 - 1; i >= 0; i--)
					{
						for (j = Y1; j <= Y2; j++)
						{
							Value = mSegmentMatrix.GetIndexPixel(i, j);
							if (!Value && BoxFillDistance < pDistance)
							{
								mSegmentMatrix.SetIndexPixel(i,j,true);
								BoxFillDistance++;
							}
							else
							{
								return;
							}
						}
					}
					break;
				case (int) Supplier.Direction.PositionEast:
                    for (i = X2 + 1; i < pWidth; i++)
					{
						for (j = Y1; j <= Y2; j++)
						{
							Value = mSegmentMatrix.GetIndexPixel(i, j);
							if (!Value && BoxFillDistance < pDistance)
							{
								mSegmentMatrix.SetIndexPixel(i,j,true);
								BoxFillDistance++;
							}
							else
							{
								return;
							}
						}
					}
					break;
				case (int) Supplier.Direction.PositionNorth:
					for (j = Y1 - 1; j >= 0; j--)
					{
						for (i = X1; i <= X2; i++)
						{
							Value = mSegmentMatrix.GetIndexPixel(i, j);
							if (!Value && BoxFillDistance < pDistance)
							{
								mSegmentMatrix.SetIndexPixel(i,j,true);
								BoxFillDistance++;
							}
							else
							{
								return;
							}
						}
					}
					break;
				case (int) Supplier.Direction.PositionSouth:
					for (j = Y2 + 1; j < pHeight; j++)
					{
						for (i = X1; i <= X2; i++)
						{
							Value = mSegmentMatrix.GetIndexPixel(i, j);
							if (!Value && BoxFillDistance < pDistance)
							{
								mSegmentMatrix.SetIndexPixel(i,j,true);
								BoxFillDistance++;
							}
							else
							{
								return;
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Scans outward from the box in all four directions until ink is met. Each count of blank
		/// pixels is divided by the box span, giving roughly the number of blank columns or lines.
		/// </summary>
		private void GetNearestNeighbor(int X1, int Y1, int X2, int Y2, int pWidth, int pHeight, ref int pPosition, ref int pDistance, ref int pLeft, ref int pRight, ref int pTop, ref int pBottom)
		{
			int i = 0;
			int j = 0;
			bool Value = false;
			bool Found_West = false;
			bool Found_East = false;
			bool Found_North = false;
			bool Found_South = false;
			int Left_Distance = 0;
			int Right_Distance = 0;
			int Top_Distance = 0;
			int Bottom_Distance = 0;
			for (i = X1 - 1; i >= 0; i--)
			{
				for (j = Y1; j <= Y2; j++)
				{
					Value = mSegmentMatrix.GetIndexPixel(i, j);
					if (!Value)
					{
						Left_Distance = Left_Distance + 1;
					}
					else
					{
						Found_West = true;
						break;
					}
				}
            
				if (Found_West)
				{
					break;
				}
			}
            
			for (i = X2 + 1; i < pWidth; i++)
			{
				for (j = Y1; j <= Y2; j++)
				{
					Value = mSegmentMatrix.GetIndexPixel(i, j);
                
					if (!Value)
					{
						Right_Distance = Right_Distance + 1;
					}
					else
					{
						Found_East = true;
						break;
					}
                
				}
				if (Found_East)
				{
					break;
				}
			}
            
			for (j = Y1 - 1; j >= 0; j--)
			{
				for (i = X1; i <= X2; i++)
				{
					Value = mSegmentMatrix.GetIndexPixel(i, j);
					if (!Value)
					{
						Top_Distance = Top_Distance + 1;
					}
					else
					{
						Found_North = true;
						break;
					}
				}
				if (Found_North)
				{
					break;
				}
			}
            
			for (j = Y2 + 1; j < pHeight; j++)
			{
				for (i = X1; i <= X2; i++)
				{
					Value = mSegmentMatrix.GetIndexPixel(i, j);
					if (!Value)
					{
						Bottom_Distance = Bottom_Distance + 1;
					}
					else
					{
						Found_South = true;
						break;
					}
				}
				if (Found_South)
				{
					break;
				}
			}

			pLeft = Left_Distance / (Y2-Y1+1);
			pRight = Right_Distance / (Y2-Y1+1);
			pTop = Top_Distance / (X2-X1+1);
			pBottom = Bottom_Distance / (X2-X1+1);
            
			// With no neighbour found, the position stays north and the distance stays width times
			// height, larger than any real gap.
			pPosition = (int) Supplier.Direction.PositionNorth;
			pDistance = pWidth * pHeight;
            
			// The comparisons are strict and run west, east, north, south. On a tie the earlier
			// direction wins.
			if (Found_West && pLeft < pDistance)
			{
				pPosition = (int) Supplier.Direction.PositionWest;
				pDistance = pLeft;
			}

			if (Found_East && pRight < pDistance)
			{
				pPosition = (int) Supplier.Direction.PositionEast;
				pDistance = pRight;
			}
			if (Found_North && pTop < pDistance)
			{
				pPosition = (int) Supplier.Direction.PositionNorth;
				pDistance = pTop;
			}
			if (Found_South && pBottom < pDistance)
			{
				pPosition = (int) Supplier.Direction.PositionSouth;
				pDistance = pBottom;
			}
		}

		/// <summary>
		/// Within the first 20 percent of the row image (at least one column), finds the first and
		/// last lines holding ink. It stores them as page lines FY1 and FY2.
		/// </summary>
		private void GetRowFront(ref PageRowNumber p)
		{
			int x = 0;
			int y = 0;
			Vector matrix = p.CharacterMatrix;
			int Height = p.Height;
			int TopMargin = Convert.ToInt32(RoundDecimal(0.2M * p.Width));
			if (TopMargin <= 0)
			{
				TopMargin = 1;
			}
            
			bool Value = false;
			y = 0;
			while (y < Height)
			{
				x = 0;
				while (x <= TopMargin)
				{
					if (matrix.GetIndexPixel(x, y))
					{
						Value = true;
						break;
					}
					x++;
				}
				if (Value)
				{
					break;
				}
				y++;
			}
			p.FY1 = p.Y1 + y;
            
			Value = false;
			y = Height - 1;
			while (y >= 0)
			{
				x = 0;
				while (x <= TopMargin)
				{
					if (matrix.GetIndexPixel(x, y))
					{
						Value = true;
						break;
					}
					x++;
				}
				if (Value)
				{
					break;
				}
				y--;
			}
			p.FY2 = p.Y1 + y;
		}

		/// <summary>
		/// Same as GetRowFront for the last 20 percent of the row. A row of width 10 starts its
		/// back margin at column 8.
		/// </summary>
		private void GetRowBack(ref PageRowNumber p)
		{
			int x = 0;
			int y = 0;
			Vector matrix = p.CharacterMatrix;
			int Height = p.Height;
			int Width = p.Width;
			int BackMargin = p.Width - Convert.ToInt32(RoundDecimal(0.2M * p.Width));
			if (BackMargin > Width)
			{
				BackMargin = Width - 1;
			}

			bool Value = false;
			for (x = BackMargin; x < Width; x++)
			{
				for (y = 0; y < Height; y++)
				{
					if (matrix.GetIndexPixel(x, y))
					{
						Value = true;
						break;
					}
				}
				if (Value)
				{
					break;
				}
			}
			p.BY1 = p.Y1 + y;

			Value = false;
			for (x = BackMargin; x < Width; x++)
			{
				for (y = Height - 1; y >= 0; y--)
				{
					if (matrix.GetIndexPixel(x, y))
					{
						Value = true;
						break;
					}
				}
				if (Value)
				{
					break;
				}
			}
			p.BY2 = p.Y1 + y;

		}

		/// <summary>
		/// Gap histogram helper with 100 slots. PRINT and CLEAR act on slots 0..99. GET doubles the
		/// index of the most common gap and returns 99 when no gap at or beyond that is seen.
		/// Otherwise it returns about the average occupied index plus 2, pulled forward to a
		/// following empty slot when one lies within 4.
		/// </summary>
		private int CalcSpaceArray(string pFunction, ref int[] pArray)
		{
			int Space = 0;
			int i = 0;
			if (pFunction == "PRINT")
			{
				System.Console.WriteLine("");
				for (i = 0; i < 100; i++)
				{
					System.Console.WriteLine(pArray[i].ToString());
				}
			}

			if (pFunction == "CLEAR")
			{
				for (i = 0; i < 100; i++)
				{
					pArray[i] = 0;
				}
			}

			if (pFunction == "GET")
			{
				int MaxD = 0;
				int MaxI = 0;
				for (i = 99; i >= 0; i--)
				{
					if (pArray[i] >= MaxD)
					{
						MaxD = pArray[i];
						MaxI = i;
					}
				}
				// Example: if gap 3 is most common, GET looks for any gap of 6 or more.
				MaxI = MaxI * 2;
				bool Found = false;
				for (i = MaxI; i < 100; i++)
				{
					if (pArray[i] > 0)
					{
						Found = true;
						break;
					}
				}
				if (!Found)
				{
					Space = 99;
					return Space;
				}
                
				int TotFound = 0;
				int CalcSpace = 0;
				for (i = 0; i < 99; i++)
				{
					if (pArray[i] > 0)
					{
						TotFound++;
						CalcSpace = CalcSpace + i;
					}
				}
				int StopSpace = 0;
				if (TotFound > 0)
				{
					StopSpace = Convert.ToInt32(RoundDecimal(CalcSpace / TotFound + 2));
					for (i = StopSpace; i < MaxI; i++)
					{
						if (pArray[i] == 0)
						{
							break;
						}
					}
					if (i - StopSpace < 4)
					{
						StopSpace = i;
					}
				}
				Space = StopSpace;
			}
			return Space;
		}


		/// <summary>
		/// Traces only the first ink shape met in scan order and returns it. This consumes the
		/// shape's pixels from mSegmentMatrix. With no ink, it returns a Character built from the
		/// whole bitmap.
		/// </summary>
		public Character GetOneCharacter_Dynamic_ScanHorizontal()
		{
			Coordinate testCoordinate;
			int x = 0;
			int y = 0;
			int Width = mSegmentMatrix.Width - 1;
			int Height = mSegmentMatrix.Height - 1;
			Character SampleCharacter;
			int left_boundary = 0;
			int right_boundary = 0;
			int top_boundary = 0;
			int bottom_boundary = 0;
			y = 0;
			while (y<Height)
			{
				x = 0;
				while (x<Width)
				{
					if (mSegmentMatrix.GetIndexPixel(x, y))
					{
						GetCharacter_Dynamic(x,y);
						CoordinateBounds(ref left_boundary,ref top_boundary,ref right_boundary,ref bottom_boundary);
						Vector matrix = new Vector(right_boundary - left_boundary + 1,bottom_boundary - top_boundary + 1);
						for (int i = 0; i < mxCoordinateList.Count; i++)
						{
		testCoordinate = (Coordinate)mxCoordinateList[i];
		matrix.SetIndexPixel(testCoordinate.X - left_boundary,testCoordinate.Y - top_boundary,true);
						}
						SampleCharacter = new Character(matrix,mBrightness);
						mCharacterList.Add(SampleCharacter);
						return SampleCharacter;
					}
					x++;
				}
				y++;
			}
			return new Character(mBitmap);
		}

		/// <summary>
		/// Traces one 8-connected ink shape starting at (x, y) and returns how many pixels it
		/// holds. This is destructive: every traced pixel is cleared in mSegmentMatrix, so a shape
		/// is found once and the outer scans skip it. mxCoordinateList receives a pixel when it is
		/// queued and again when it is dequeued, so it can hold the same pixel twice. Bounds are
		/// unaffected by this, but its count can exceed the returned value.
		/// </summary>
		public int GetCharacter_Dynamic(int x, int y)
		{

			int SearchSize = 0;
			mxPendingList.Clear();
			mxProcessedList.Clear();
			mxCoordinateList.Clear();

			ListAdd(mxPendingList,x,y);

			do
			{
				if (GetOnePending(ref x,ref y))
				{
					mxPendingList.RemoveAt(0);
					ListAdd(mxProcessedList,x,y);
					ListAdd(mxCoordinateList,x,y);
					// Clearing the pixel here and in ProcessOneCoordinate marks it as visited.
					// Without this the fill would queue the same pixel again and never finish.
					mSegmentMatrix.SetIndexPixel(x,y,false);
					AddNeighbors(x,y);
					SearchSize++;
				}
			} while (!(mxPendingList.Count <= 0));

			return SearchSize;
		}

		public void AddNeighbors(int x, int y)
		{
			ProcessOneCoordinate(x,y - 1);
			ProcessOneCoordinate(x + 1,y - 1);
			ProcessOneCoordinate(x + 1,y);
			ProcessOneCoordinate(x + 1,y + 1);
			ProcessOneCoordinate(x,y + 1);
			ProcessOneCoordinate(x - 1,y + 1);
			ProcessOneCoordinate(x - 1,y);
			ProcessOneCoordinate(x - 1,y - 1);
		}

		public void ProcessOneCoordinate(int x, int y)
		{

			if (x < 0 || x >= mSegmentMatrix.Width)
			{
				return;
			}
            
			if (y < 0)
			{
				return;
			}
            
			if (y >= mSegmentMatrix.Height)
			{
				return;
			}
                
			if (mSegmentMatrix.GetIndexPixel(x, y))
			{
				ListAdd(mxCoordinateList,x,y);
				// The pixel is cleared as soon as it is queued, not when it is processed. That
				// keeps a neighbour shared by two queued pixels from entering the pending list
				// twice.
				mSegmentMatrix.SetIndexPixel(x,y,false);
				ListAdd(mxPendingList,x,y);
			}


		}

		/// <summary>
		/// With an empty coordinate list, the sentinels 99999999 and -1 are left in place. Callers
		/// always pass at least the seed pixel.
		/// </summary>
		public void CoordinateBounds(ref int X1, ref int Y1, ref int X2, ref int Y2)
		{
			X1 = 99999999;
			X2 = - 1;
			Y1 = 99999999;
			Y2 = - 1;
			int CoordinateCount = mxCoordinateList.Count;
			for (int i = 0; i < CoordinateCount; i++)
			{
				Coordinate testCoordinate = (Coordinate)mxCoordinateList[i];
				if (testCoordinate.X < X1)
				{
					X1 = testCoordinate.X;
				}
				if (testCoordinate.X > X2)
				{
					X2 = testCoordinate.X;
				}
				if (testCoordinate.Y < Y1)
				{
					Y1 = testCoordinate.Y;
				}
				if (testCoordinate.Y > Y2)
				{
					Y2 = testCoordinate.Y;
				}
			}
		}


		/// <summary>
		/// Reads the head of the queue without removing it. GetCharacter_Dynamic removes it, which
		/// makes the fill breadth-first.
		/// </summary>
		public bool GetOnePending(ref int x, ref int y)
		{
			x = 0;
			y = 0;
			if (mxPendingList.Count > 0)
			{
				Coordinate testCoordinate = (Coordinate)mxPendingList[0];
				x = testCoordinate.X;
				y = testCoordinate.Y;
				return true;
			}
            
			return false;
		}

		public void ListAdd(System.Collections.ArrayList pArray, int x, int y)
		{
			Coordinate NewCoordinate = new Coordinate(x,y);
			pArray.Add(NewCoordinate);
		}

		public void ListRemove(System.Collections.ArrayList pArray, int x, int y)
		{
			int Index = ListFind(pArray,x,y);
			if (Index >= 0)
			{
				pArray.RemoveAt(Index);
			}
		}

		/// <summary>
		/// Sorts the list in place before the binary search, so callers must not rely on list order
		/// afterwards. Coordinate must be comparable.
		/// </summary>
		public int ListFind(System.Collections.ArrayList pArray, int x, int y)
		{
			Coordinate NewCoordinate = new Coordinate(x,y);
			int Index = 0;
			if (pArray.Count == 0)
			{
				return - 1;
			}
			else
			{
				pArray.Sort();
				Index = pArray.BinarySearch(NewCoordinate);
				if (Index < 0)
				{
					return -1;
				}
			}
			return Index;
		}


		/// <summary>
		/// Processes a complete bitmap utilizing vector convolution to verify
		/// complete vertical structures. This function uses the function GetCharacter_Dynamic()
		/// It ignores horizontal spaces between characters so it locates
		/// words and phrases as one object.
		/// This functions simply breaks the bitmap apart into images with defined X, Y coordinates
		/// and height and width dimensions with no contexutal inforamtion for any characters.
		/// This function creates a dataset datatable which is a flat file containing
		/// the offsets, heights and widths of segmentations. The output of this function
		/// serves as the input to the assembly of any characters.
		/// </summary>
		public void GetAllBars_Dynamic_ScanHorizontal()
		{
			if (INVALID)
			{
				return;
			}

			if (mSegmentMatrix == null)
			{
				//no image, cannot segmentize
				return;
			}
			if (mSegmentMatrix.Size == 0)
			{
				//not frames to segmentize, matrix empty
				return;
			}
			Coordinate testCoordinate;
			Character LastCharacter = new Character(mBrightness);
			Vector mMatrix;
			HashValue h;
			int i = 0; //We will use this as a hash table index value, starts at 0 each time called.
			int height = 0;
			int barwidth = 0;
			int orientation = 0;
			int RowNumber = -1;
			int ColumnNumber = 0;
			int Sequence = -1;
			int BarcodeID = -1;
			int DiscoverLength = 0;
			string BlackValue = "";
			string WhiteValue = "";
			int TrueLeft = 0;
			int TrueRight = 0;
			int StartLeft = 0;
			int StartTop = 0;
			// width of the image
			int Width = mSegmentMatrix.Width;
			int Height = mSegmentMatrix.Height;

			// make sure that segementation item list is empty.
			mDataSet.Tables[0].Clear();
			mDataSet.Tables[1].Clear();
			mHashTable.Clear();

			DebugTime("Segmentation Start Time");
			// Step through points of the image
			for (int y = 0; y < Height; y++)
			{
				// Horizontal loop
				for (int x = 0; x < Width; x++)
				{
		if (mSegmentMatrix.GetIndexPixel(x, y))
		{
			// found possible character
			StartLeft = x;
			StartTop = y;
			DiscoverLength = GetCharacter_Dynamic(x,y);// trace out a character

			if (mAbort)
			{
				return;
			}

			if (DiscoverLength > mDespeckle)
			{
				// found a character
				int left_boundary = 0, right_boundary = 0,
				    top_boundary = 0, bottom_boundary = 0;
				// boxes that surround character
				CoordinateBounds(ref left_boundary,ref top_boundary,ref right_boundary,ref bottom_boundary);

				// find boundary points * set up matrix to
				// save them
				mMatrix = new Vector(right_boundary - left_boundary + 1, bottom_boundary - top_boundary + 1);
				// DiscoverLength is reused here as the coordinate-list length and is stored as
				// BlackCount. It may exceed the traced pixel count, since the list can repeat
				// pixels.
				DiscoverLength = mxCoordinateList.Count;
				for (int j = 0; j < DiscoverLength; j++)
				{
		// transfer points to character matrix
		testCoordinate = (Coordinate)mxCoordinateList[j];
		// Processed guards against a coordinate being written twice if the list is read again.
		if (!testCoordinate.Processed)
		{
			// transfer points to character matrix
			mMatrix.SetIndexPixel(testCoordinate.X - left_boundary, testCoordinate.Y - top_boundary, true);
			testCoordinate.Processed = true;
		}
				}
				// Size limits are checked before IsLine, so oversized shapes never reach the line
				// tests.
				if (mMatrix.Height < MaximumHeight && mMatrix.Width < MaximumWidth && mMatrix.Size < MaximumSize //(1) If we have a bitmap up to the maximum size we allow before we terminate the segmentation OK
	&& IsLine(mMatrix,ref height,ref barwidth,ref orientation)) //(2) if using a Vector and convolving it and we find that this is a line, not a character, cool by me.
				{
		LastCharacter.ProcessSample(mMatrix);

		// Do not add to hash table elements which will be rejected in the next screening level
		h = new HashValue();
		h.OriginalMatrix = mMatrix;
		mHashTable.Add(i,h);
				    

		GetTrueLeftRight(mMatrix,ref TrueLeft,ref TrueRight,orientation);
				    
		if (orientation == (int) Orientation.Zero)
		{
			TrueLeft = left_boundary + TrueLeft;
			// TrueRight is measured from the right edge inward, so it is subtracted from the right
			// boundary, not added to the left one.
			TrueRight = right_boundary - TrueRight;
		}
		else
		{
			TrueLeft = top_boundary + TrueLeft;
			TrueRight = bottom_boundary - TrueRight;
		} //orientation==90 or 0

		barwidth = GetBarWidth(mMatrix,orientation);
 
		InsertDataRowCharacterBar(i,i,StartLeft,StartTop,left_boundary,top_boundary,right_boundary,bottom_boundary,TrueLeft,TrueRight,height,barwidth,orientation,RowNumber,ColumnNumber,BarcodeID,Sequence,DiscoverLength,0,BlackValue,WhiteValue);

		i++; //Increment the IHashTable member for our next hash table entry
				} //character found
			} //no EOF
		} //more characters
				} // x
			} // y
			DebugTime("Segmentation End Time");


			// With no bars found, the grouping passes are skipped and BarList keeps its earlier
			// contents.
			if (i == 0)
			{
				return;
			}

			Process_Orientation(0); //Zero
			Process_Orientation(1); //Ninety
			Process_BarList();

		}

		/// <summary>
		/// The three passes must run in this order. Pass2 sets RowNumber, Pass3 uses it to compute
		/// PrefixSpace, and Pass4 uses both to assign BarcodeID and Sequence. Any exception ends
		/// the passes for this orientation silently.
		/// </summary>
		private void Process_Orientation(int pOrientation)
		{
			try
			{
				mDataView = new DataView(mDataSet.Tables[pOrientation]);
				// matrix. rows are sorted according to this
				// array contains row numbers
				mRowNumber.Clear();
                
				Pass2_Barcode1D(pOrientation);
				Pass3_Barcode1D(pOrientation);
				Pass4_Barcode1D(pOrientation);
			}
			catch (System.Exception)
			{
			}
		}


		/// <summary>
		/// Row grouping. Each row still without a barcode marker acts as an anchor. Every
		/// unnumbered row that IsRow matches gets the next row number, and its BarcodeID becomes 0
		/// so it is not used as an anchor again. The anchor always matches itself through its
		/// UniqueID.
		/// </summary>
		private void Pass2_Barcode1D(int pOrientation)
		{
			int i = 0;
			int x = 0;
			int n = 0;
			int NextRowNumber = 1;
			new RowNumber();
			if (pOrientation == (int) Orientation.Zero)
			{
				mDataView.Sort = "Segment_Y1, Segment_X1 ASC";
			}
			else if (pOrientation == (int) Orientation.Ninety)
			{
				// Ninety-degree rows are numbered from 1000, so they do not collide with
				// zero-degree row numbers.
				NextRowNumber = 1000;
				mDataView.Sort = "Segment_X1, Segment_Y1 ASC";
			}


			n = mDataView.Count;
			mDataView.AllowEdit = true;
			System.Data.DataRow RowA;
			System.Data.DataRow RowB;
			for (i = 0; i < n; i++)
			{
				// start with first match
				RowA = mDataView[i].Row;
				// The -1 column default set in GetDataColumns is what marks a row as not yet
				// grouped.
				if ((int) RowA["BarcodeID"] < 0 )
				{
					// start with first match
					for (x = 0; x < n; x++)
					{
		// compare to others
		RowB = mDataView[x].Row;
		if (((int) RowB["RowNumber"] < 0) && IsRow(RowA, RowB, pOrientation))
		{
			RowB.BeginEdit();
			RowB["BarcodeID"] = 0;
			RowB["RowNumber"] = NextRowNumber;
			RowB.EndEdit();
		} //matches row

					}
					NextRowNumber++; //Incremnet to next line
				} //RowNumber==-1
			} //next item element
		}

		/// <summary>
		/// Walks each row in reading order and stores in PrefixSpace the gap to the segment before
		/// it. The first segment of a row gets the box distance from GetPrefixWidth's no-previous
		/// branch.
		/// </summary>
		private void Pass3_Barcode1D(int pOrientation)
		{
			int RowNumber = 0;
			int RowNumber1 = - 1;
			int Left = 0;
			int Top = 0;
			int Right = 0;
			int Bottom = 0;
			int Format0_Left = 0;
			int Format0_Top = 0;
			int Format0_Right = 0;
			int Format0_Bottom = 0;
			int Format1_Left = - 1;
			int Format1_Top = - 1;
			int Format1_Right = - 1;
			int Format1_Bottom = - 1;
			int Format0_TrueRight = - 1;
			int Format1_TrueRight = - 1;
			int Format0_TrueLeft = - 1;
			int Format1_TrueLeft = - 1;
			int TrueLeft = - 1;
			int TrueRight = - 1;
			int Space = - 1;

			int w = - 1;
			HashValue h;
			Vector mMatrix;
			Vector mLastmMatrix = new Vector();
			try
			{

				if (pOrientation == (int) Orientation.Zero)// Zero Degrees
				{
					mDataView.Sort = "RowNumber, Segment_X1 ASC";
				}
				else // 90 Degrees
				{
					mDataView.Sort = "RowNumber, Segment_Y1 ASC";
				}

				foreach (System.Data.DataRowView DatarowView in mDataView)
				{
					RowNumber = (int) DatarowView["RowNumber"];
					w = (int) DatarowView["HashTableIndex"];
                    
					h = (HashValue) mHashTable[w];
					mMatrix = h.OriginalMatrix;
                    
                    
					if (pOrientation == (int) Orientation.Zero)
					{
						if (RowNumber != RowNumber1)
						{
							// The -1 reset tells GetPrefixWidth that no previous segment exists in
							// this row.
							Format0_Left = - 1;
							Format0_Top = - 1;
							Format0_Right = - 1;
							Format0_Bottom = - 1;
							Format0_TrueRight = - 1;
						}
                           
						Left = (int) DatarowView["Segment_X1"];
						Top = (int) DatarowView["Segment_Y1"];
						Right = (int) DatarowView["Segment_X2"];
						Bottom = (int) DatarowView["Segment_Y2"];
                           
						TrueLeft = (int) DatarowView["TrueLeft"];
						TrueRight = (int) DatarowView["TrueRight"];
                           
                           
						Space = GetPrefixWidth(pOrientation,mLastmMatrix,mMatrix,Format0_Left,Format0_Top,Format0_Right,Format0_Bottom,Left,Top,Right,Bottom,Format0_TrueRight,TrueLeft);

						DatarowView.BeginEdit();

						DatarowView["PrefixSpace"] = Space;

						DatarowView.EndEdit();
                           
						RowNumber1 = RowNumber;
						mLastmMatrix = mMatrix;
						Format0_Left = Left;
						Format0_Top = Top;
						Format0_Right = Right;
						Format0_Bottom = Bottom;
						Format0_TrueRight = TrueRight;
					}

					if (pOrientation == (int) Orientation.Ninety)
					{
						if (RowNumber != RowNumber1)
						{
							Format1_Left = - 1;
							Format1_Top = - 1;
							Format1_Right = - 1;
							Format1_Bottom = - 1;
							Format1_TrueRight = - 1;
						}
                        
						Left = (int) DatarowView["Segment_X1"];
						Top = (int) DatarowView["Segment_Y1"];
						Right = (int) DatarowView["Segment_X2"];
						Bottom = (int) DatarowView["Segment_Y2"];
                        
						TrueLeft = (int) DatarowView["TrueLeft"];
						TrueRight = (int) DatarowView["TrueRight"];
                        

						Space = GetPrefixWidth(pOrientation,mLastmMatrix,mMatrix,Format1_Left,Format1_Top,Format1_Right,Format1_Bottom,Left,Top,Right,Bottom,Format1_TrueRight,TrueLeft);

			DatarowView.BeginEdit();

			DatarowView["PrefixSpace"] = Space;
		    
			DatarowView.EndEdit();

						RowNumber1 = RowNumber;
						mLastmMatrix = mMatrix;
						Format1_Left = Left;
						Format1_Top = Top;
						Format1_Right = Right;
						Format1_Bottom = Bottom;
						Format1_TrueRight = TrueRight;
					}
				} //Next mDataSet row
			}
			catch (System.Exception)
			{
			}
            
		}

		/// <summary>
		/// Assigns BarcodeID and Sequence. A new barcode starts at each new row, or when the gap
		/// before a bar exceeds ten times its own width. For example, a bar 2 wide preceded by a
		/// gap of 21 starts a new barcode. Sequence restarts at 0 each time.
		/// </summary>
		private void Pass4_Barcode1D(int pOrientation)
		{

			int SpaceCumulation = 0;
			int RowNumber = 0;
			int RowNumber1 = - 1;
			int barcodenumber = 0; //This is application-wide textural line identifier
			int Sequence = 0;
			int width;
			int height;
			try
			{
				if (pOrientation == (int) Orientation.Zero)
				{
					mDataView.Sort = "RowNumber, Segment_X1 ASC";

					// Rows loop
					foreach (DataRowView rowView in mDataView)
					{
						RowNumber = (int) rowView["RowNumber"];
						SpaceCumulation = (int) rowView["PrefixSpace"];
						width = (int) rowView["Width"];
						height = (int) rowView["Height"];

						if (RowNumber != RowNumber1)
						{
							FindNarrowBar(RowNumber,width,height,0);
							barcodenumber++;
							Sequence = 0;
                    
						}
						else
						{
                        
							if (SpaceCumulation > width * 10)
							{
								barcodenumber++;
								Sequence = 0;
							}
						}
						rowView.BeginEdit();

						rowView["BarcodeID"] = barcodenumber;
			
						rowView["Sequence"] = Sequence++;
		    
		    
						rowView.EndEdit();

						RowNumber1 = RowNumber;

					} //Next Row in Dataview for Zero
				}
				else if (pOrientation == (int) Orientation.Ninety)
				{
					// Ninety-degree barcode IDs start after 1000 so they never collide with the
					// zero-degree IDs, which start at 1.
					barcodenumber = 1000;

					mDataView.Sort = "RowNumber, Segment_Y1, Segment_X1 ASC";
					foreach (DataRowView rowView in mDataView)
					{
						RowNumber = (int) rowView["RowNumber"];

						SpaceCumulation = (int) rowView["PrefixSpace"];

						width = (int) rowView["Width"];

						height = (int) rowView["Height"];


						if (RowNumber != RowNumber1)
						{
							FindNarrowBar(RowNumber,width,height,1);
							barcodenumber++;
							Sequence = 0;
						}
						else
						{
							if (SpaceCumulation > width * 10)
							{
								barcodenumber++;
								Sequence = 0;
							}
						}

						rowView.BeginEdit();
		    
						rowView["BarcodeID"] = barcodenumber;

						rowView["Sequence"] = Sequence++;
		    
		    
						rowView.EndEdit();

						RowNumber1 = RowNumber;

					} //Next Row in Dataview for Ninety
				}

			}
			catch (System.Exception)
			{
			}
		}


		/// <summary>
		/// Builds one RowStatisticBar per BarcodeID, zero-degree table first, then ninety. Each bar
		/// adds two items: a white item holding its prefix gap, then a black item holding its width
		/// and box. Item sequence numbers in a row start at 1000. The row box grows to cover every
		/// bar.
		/// </summary>
		private void Process_BarList()
		{
			RowStatisticBar Row = new RowStatisticBar();
			RowStatisticBar.Item Col;
			int Width;
			int height = 0;
			int RowNumber;
			int row_number_1 = - 1;
			int ID;
			int PrefixWidth = 0;
			int Sequence = 0;
			int RowSequence = 1000;

			int Orient = 0;
			int X1 = 0;
			int Y1 = 0;
			int X2 = 0;
			int Y2 = 0;
			int TrueLeft = 0;
			int TrueRight = 0;



			mBarList.Clear();

			try
			{
				Row.Items.Clear();

				mDataView = new DataView(mDataSet.Tables[0]);
				// Sorting by BarcodeID, then Sequence, keeps a barcode's bars contiguous and in
				// order, which the change test on row_number_1 depends on.
				mDataView.Sort = "BarcodeID, Sequence ASC";

				// Rows loop
				foreach (DataRowView rowView in mDataView)
				{
					RowNumber = (int) rowView["BarcodeID"];
					ID = (int) rowView["UniqueID"];
					//Incrment sequence number counter: shared over both types of detection routine.
					Sequence++;
					Width = (int) rowView["Width"];
					height = (int) rowView["Height"];
					PrefixWidth = (int) rowView["PrefixSpace"];
					Orient = (int) rowView["Orientation"];
					X1 = (int) rowView["Segment_X1"];
					Y1 = (int) rowView["Segment_Y1"];
					X2 = (int) rowView["Segment_X2"];
					Y2 = (int) rowView["Segment_Y2"];
					TrueLeft = (int) rowView["TrueLeft"];
					TrueRight = (int) rowView["TrueRight"];
					if (RowNumber != row_number_1)
					{
						Row = new RowStatisticBar();
						Row.Sequence = Sequence++;
						RowSequence = 1000;
                        
						Row.Orientation = Orient;
						Row.X1 = X1;
						Row.Y1 = Y1;
						Row.X2 = X2;
						Row.Y2 = Y2;
                        

						mBarList.Add(Row);
					}

					Col = new RowStatisticBar.Item();

					Col.Sequence = RowSequence;
					RowSequence++;
					Col.Black = false;
					Col.Width = PrefixWidth;
					Row.Count++;
					Row.Items.Add(Col);

					Col = new RowStatisticBar.Item();
					Col.UniqueID = ID;
					Col.Sequence = RowSequence;
					RowSequence++;
					Col.Black = true;
					Col.Width = Width;

					Col.X1 = X1;
					Col.Y1 = Y1;
					Col.X2 = X2;
					Col.Y2 = Y2;
					Col.TrueLeft = TrueLeft;
					Col.TrueRight = TrueRight;

					Row.Count++;
					Row.BarCount++;
					Row.Items.Add(Col);

					if (X1 < Row.X1)
					{
						Row.X1 = X1;
					}

					if (X2 < Row.X1)
					{
						Row.X1 = X2;
					}

					if (X2 > Row.X2)
					{
						Row.X2 = X2;
					}

					if (X1 > Row.X2)
					{
						Row.X2 = X1;
					}

					if (Y1 < Row.Y1)
					{
						Row.Y1 = Y1;
					}

					if (Y2 < Row.Y1)
					{
						Row.Y1 = Y2;
					}

					if (Y2 > Row.Y2)
					{
						Row.Y2 = Y2;
					}

					if (Y1 > Row.Y2)
					{
						Row.Y2 = Y1;
					}


					row_number_1 = RowNumber;
				} //Next Row in Dataview

				mDataView = new DataView(mDataSet.Tables[1]);
				mDataView.Sort = "BarcodeID, Sequence ASC";

				foreach (System.Data.DataRowView rowView in mDataView)
				{
					RowNumber = (int) rowView["BarcodeID"];
					ID = (int) rowView["UniqueID"];
					//Incrment sequence number counter: shared over both types of detection routine.
					Sequence++;
					Width = (int) rowView["Width"];
					height = (int) rowView["Height"];
					PrefixWidth = (int) rowView["PrefixSpace"];
					Orient = (int) rowView["Orientation"];
					X1 = (int) rowView["Segment_X1"];
					Y1 = (int) rowView["Segment_Y1"];
					X2 = (int) rowView["Segment_X2"];
					Y2 = (int) rowView["Segment_Y2"];
					TrueLeft = (int) rowView["TrueLeft"];
					TrueRight = (int) rowView["TrueRight"];


					if (RowNumber != row_number_1)
					{
						Row = new RowStatisticBar();
						Row.Sequence = Sequence++;
						RowSequence = 1000;
                        
						Row.Orientation = Orient;
						Row.X1 = X1;
						Row.Y1 = Y1;
						Row.X2 = X2;
						Row.Y2 = Y2;
                        

						mBarList.Add(Row);
					}

					Col = new RowStatisticBar.Item();
					Col.Sequence = RowSequence;
					RowSequence++;
					Col.Black = false;
					Col.Width = PrefixWidth;
					Row.Count++;
					Row.Items.Add(Col);

					Col = new RowStatisticBar.Item();
					Col.UniqueID = ID;
					Col.Sequence = RowSequence;
					RowSequence++;
					Col.Black = true;
					Col.Width = Width;

					Col.X1 = X1;
					Col.Y1 = Y1;
					Col.X2 = X2;
					Col.Y2 = Y2;
					Col.TrueLeft = TrueLeft;
					Col.TrueRight = TrueRight;

					Row.Count++;
					Row.BarCount++;
					Row.Items.Add(Col);

					if (X1 < Row.X1)
					{
						Row.X1 = X1;
					}

					if (X2 < Row.X1)
					{
						Row.X1 = X2;
					}

					if (X2 > Row.X2)
					{
						Row.X2 = X2;
					}

					if (X1 > Row.X2)
					{
						Row.X2 = X1;
					}

					if (Y1 < Row.Y1)
					{
						Row.Y1 = Y1;
					}

					if (Y2 < Row.Y1)
					{
						Row.Y1 = Y2;
					}

					if (Y2 > Row.Y2)
					{
						Row.Y2 = Y2;
					}

					if (Y1 > Row.Y2)
					{
						Row.Y2 = Y1;
					}


					row_number_1 = RowNumber;
				} //Next Row in Dataview

				foreach (RowStatisticBar o in BarList)
				{
					//ZERO; Start location of bottom to Left
					if (o.Y1 > o.Y2)
					{
						X1 = o.X1;
						Y1 = o.Y1;
						o.X1 = o.X2;
						o.Y1 = o.Y2;
						o.X2 = X1;
						o.Y2 = Y1;
					}
				}


			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Returns the most common ink span across the bar, measured from first to last ink pixel
		/// on each line, so stray bumps do not widen it. Ties go to the smaller span because the
		/// comparison is strict.
		/// </summary>
		private int GetBarWidth(Vector pCharacterMatrix, int pOrientation)
		{
			int i;
			// mMean is a shared scratch histogram with 500 slots. It is cleared here because
			// GetPrefixWidth uses it too.
			for (i = 0; i < mMeanMaximum; i++)
			{
				mMean[i] = 0;
			}
			int Height = pCharacterMatrix.Height;
			int Width = pCharacterMatrix.Width;
			int Best = 0;
			int Size = 0;
            
			// Builds the table columns. Every int column defaults to -1 and every string column to
			// the empty string. The passes use -1 to mean unassigned.
			int x;
			int y;
			int beginx;
			int beginy;
			int endx;
			int endy;

			try
			{
				if (pOrientation == (int) Orientation.Zero)
				{
					for (y = 0; y < Height; y++)
					{
						for (x = 0; x < Width; x++)
						{
							if (pCharacterMatrix.GetIndexPixel(x, y))
							{
								break;
							}
						}
                    
						beginx = x;
						for (x = Width - 1; x > 0; x--)
						{
							if (pCharacterMatrix.GetIndexPixel(x, y))
							{
								break;
							}
						}
                    
						endx = x;
						Size = endx - beginx + 1;
						// A line with no ink, or a span of 500 or more, gives an index outside
						// mMean. That throws, and the catch then returns the matrix width, at
						// least 1.
						mMean[Size] = mMean[Size] + 1;
					}
                
					Best = 0;
					int n;
					for (n = 0; n < mMean.Length; n++)
					{
						if (mMean[n] > Best)
						{
							Size = n;
							Best = mMean[n];
						}
					}
                
					if (Size <= 0)
					{
						Size = 1;
					}
					return Size;
				}
                
				for (x = 0; x < Width; x++)
				{
					for (y = 0; y <= Height; y++)
					{
						if (pCharacterMatrix.GetIndexPixel(x, y))
						{
							break;
						}
					}
                

					beginy = y;
					for (y = Height - 1; y > 0; y--)
					{
						if (pCharacterMatrix.GetIndexPixel(x, y))
						{
							break;
						}
					}
                
					endy = y;
					Size = endy - beginy + 1;
					mMean[Size] = mMean[Size] + 1;
				}
                
				Best = 0;
				int m;
				for (m = 0; m < mMean.Length; m++)
				{
					if (mMean[m] > Best)
					{
						Size = m;
						Best = mMean[m];
					}
				}
                
				if (Size <= 0)
				{
					Size = 1;
				}
				return Size;
			}
			catch (System.Exception)
			{
				if (Width <= 0)
				{
					Width = 1;
				}
				return Width;
			}
		}

		

		/// <summary>
		/// Returns the most common white gap between the previous segment and the current one. It
		/// is measured line by line over the span where the two boxes overlap. Each line's gap is
		/// clamped to 1..499, so touching segments report 1.
		/// </summary>
		private int GetPrefixWidth(int pOrientation, Vector pPrevious, Vector pCurrent, int pPreviousX0, int pPreviousY0, int pPreviousX1, int pPreviousY1, int pX0, int pY0, int pX1, int pY1, int pPreviousTrueRight, int pTrueLeft)
		{
			int Size = 0;
			int Best = 0;
			int Y0;
			int Y1;
			int PreviousY0;
			int X;
			int y;
			int x;
			int Previousx;
			int Height = 0;
			int PreviousWidth;
			int PreviousHeight = 0;
			int WH;
			int WD;
			int TearTop;
			int TearBottom;
			int ResizeX0 = pX0 - pPreviousX1;
			int ResizeY0 = pY0 - pPreviousY1;
            
			for (WH = 0; WH < mMeanMaximum; WH++)
			{
				mMean[WH] = 0;
			}

			// A previous top of -1 means this is the first segment of its row. The gap is then
			// simply the current start minus the previous end coordinate.
			if (pPreviousY0 < 0)
			{
				// no previous character
				if (pOrientation == (int) Orientation.Zero)
				{
					return ResizeX0;
				}
				else
				{
					return ResizeY0;
				}
			}

			try
			{
				if (pOrientation == (int) Orientation.Zero)
				{
					// change width
					Y0 = 0;
					Y1 = 0;
					PreviousY0 = pPrevious.Width;
					PreviousHeight = pPrevious.Height;
					PreviousWidth = pCurrent.Width;
					Height = pCurrent.Height;
                    
					if (pY0 > pPreviousY0)
					{
						Y0 = pY0;
					}
					else
					{
						Y0 = pPreviousY0;
					}

					if (pY1 < pPreviousY1)
					{
						Y1 = pY1;
					}
					else
					{
						Y1 = pPreviousY1;
					}
                    
					// TC and MC are where the overlap starts inside the current and the previous box.
					int TC = Y0 - pY0;
					int MC = Y0 - pPreviousY0;
					WD = 0;
					for (WH = Y0; WH < Y1; WH++)
					{
						x = 0;
						while (x < PreviousWidth)
						{
							if (WH - Y0 + TC < 0 || WH - Y0 + TC >= pCurrent.Height)
							{
								System.Console.WriteLine((WH - Y0 + TC).ToString());
							}
							if (pCurrent.GetIndexPixel(x, WH - Y0 + TC))
							{
								break;
							}
							WD++;
							x++;
						}
                        
						// x becomes the page column of the current segment's first ink on this
						// line.
						x = pX0 + WD;
                        

						WD = 0;
						Previousx = PreviousY0 - 1;
						while (Previousx >= 0)
						{
							if (WH - Y0 + MC < 0 || WH - Y0 + MC >= pPrevious.Height)
							{
								System.Console.WriteLine((WH - Y0 + MC).ToString());
							}
							if (pPrevious.GetIndexPixel(Previousx, WH - Y0 + MC))
							{
								break;
							}
							WD++;
							Previousx--;
						}
                        
						// Previousx becomes the page column of the previous segment's last ink on
						// this line.
						Previousx = pPreviousX1 - WD;
                        
						// Example: previous box ends at column 20 with two blank columns at its
						// edge, so its ink ends at 18. The current box starts at 25 with ink in
						// its first column. The gap is then 25 - 18 - 1 = 6.
						Size = x - Previousx - 1;
						if (Size >= mMeanMaximum)
						{
							Size = mMeanMaximum - 1;
						}
						else
						{
							if (Size <= 0)
							{
								Size = 1;
							}
						}
						mMean[Size] = mMean[Size] + 1;
					}
                    
					Best = 0;
					WD = 0;
					for (WD = 0; WD < mMean.Length; WD++)
					{
						if (mMean[WD] > Best)
						{
							Size = WD;
							Best = mMean[WD];
						}
					}
                

					return Size;
				}
				else
				{
					// change height
					Y0 = 0;
					Y1 = 0;
					PreviousY0 = pPrevious.Width;
					PreviousWidth = pCurrent.Width;
					PreviousHeight = pPrevious.Height;
					Height = pCurrent.Height;
                    
					if (pX0 > pPreviousX0)
					{
						Y0 = pX0;
					}
					else
					{
						Y0 = pPreviousX0;
					}
                    
					if (pX1 < pPreviousX1)
					{
						Y1 = pX1;
					}
					else
					{
						Y1 = pPreviousX1;
					}
                    
					TearTop = Y0 - pX0;
					TearBottom = Y0 - pPreviousX0;
					WD = 0;
					for (WH = Y0; WH < Y1; WH++)
					{
						y = 0;
						while (y < Height)
						{
							if (pCurrent.GetIndexPixel(WH - Y0 + TearTop, y))
							{
								break;
							}
							WD++;
							y++;
						}
                        
						y = pY0 + WD;
						WD = 0;
						Previousx = PreviousHeight - 1;
						while (Previousx > 0)
						{
							if (pPrevious.GetIndexPixel(WH - Y0 + TearBottom, Previousx))
							{
								break;
							}
							WD++;
							Previousx--;
						}
                        
						Previousx = pPreviousY1 - WD;
                        
						Size = y - Previousx - 1;
						if (Size >= mMeanMaximum)
						{
							Size = mMeanMaximum - 1;
						}
						else
						{
							if (Size <= 0)
							{
								Size = 1;
							}
						}
						mMean[Size] = mMean[Size] + 1;
					}
                    
					Best = 0;
					WD = 0;
					for (WD = 0; WD < mMean.Length; WD++)
					{
						if (mMean[WD] > Best)
						{
							Size = WD;
							Best = mMean[WD];
						}
					}
                
					return Size;
				}
			}
			catch (System.Exception)
			{
				if (pOrientation == (int) Orientation.Zero)
				{
					return ResizeX0;
				}
				else
				{
					return ResizeY0;
				}
			}
		}

		/// <summary>
		/// Treats the shape as a bar when its short side is at most a quarter of its long side
		/// (integer division) and its gaps pass LineWhiteCount. pWidth returns the short side and
		/// pHeight the long side. pOrientation is 1 when the shape is wider than tall.
		/// </summary>
		private bool IsLine(Vector pCharacterMatrix, ref int pHeight, ref int pWidth, ref int pOrientation)
		{
			pHeight = 0;
			pWidth = 0;
			pOrientation = 0;
			// horizontal 0, vertical 1
			// see if it is a Horizontal line
            
			// image dimensions, depending on orientation
			pWidth = pCharacterMatrix.Width;
			pHeight = pCharacterMatrix.Height;
			if (pWidth > pHeight)
			{
				int temp = pWidth;
				pWidth = pHeight;
				pHeight = temp;
				pOrientation = 1;
			}

			// A shape 40 pixels long may be at most 10 wide. One 41 long may also be at most 10
			// wide, because 41 / 4 is 10.
			if (pWidth > pHeight / 4)
			{
				return false;
			}

			// is line if height at least 4 times width
			if (!LineWhiteCount(pCharacterMatrix, pOrientation))
			{
				return false;
			}
			return true;
		}

		

		private bool LineGradeLeft(Vector pCharacterMatrix, int pOrientation)
		{
			bool Dark = false;
			int TotalHeight;
			int TotalWidth;
			int i = 0;
			int MaxX = 0;
			int MinX = 0;
			int BEGX = 0;
			int dX = 0;

			if (pOrientation == (int) Orientation.Zero)
			{
				TotalHeight = pCharacterMatrix.Height;
				TotalWidth = pCharacterMatrix.Width;
			}
			else
			{
				TotalHeight = pCharacterMatrix.Width;
				TotalWidth = pCharacterMatrix.Height;
			}

			decimal Ratio = this.RoundDecimal(TotalHeight * (mBitVariance * 0.01M));

			int VARX = Convert.ToInt32(Ratio);
			i = TotalWidth;
			MaxX = 0;

			for (int y = 0; y < TotalHeight; y++)
			{
				Dark = false;
				BEGX = 0;
				while (MinX < TotalWidth)
				{
					if (pOrientation == (int) Orientation.Zero)
					{
						Dark = pCharacterMatrix.GetIndexPixel(MinX, y);
					}
					else
					{
						Dark = pCharacterMatrix.GetIndexPixel(y, MinX);
					}

					if (Dark)
					{
						break;
					}
					MinX++;
				}


				dX = MinX - BEGX;
				if (dX < 0)
				{
					dX = dX * -1;
				}

				if (dX > mBitVariance)
				{
					// keep track of black center
					return false;
				}
				if (i > MinX)
				{
					i = MinX;
				}

				if (MaxX < MinX)
				{
					MaxX = MinX;
				}
				BEGX = MinX;
				dX = MaxX - i;
				if (dX < 0)
				{
					dX = dX * -1;
				}

				if (dX > mBitVarianceWidth)
				{
					return false;
				}
			}
			return true;
		}

		private bool LineGradeRight(Vector pCharacterMatrix, int pOrientation)
		{
			bool Dark = false;
			int TotalHeight;
			int TotalWidth;
			int i = 0;
			int MaxX = 0;
			int MinX = 0;
			int BEGX = 0;
			int dX = 0;

			if (pOrientation == (int) Orientation.Zero)
			{
				TotalHeight = pCharacterMatrix.Height;
				TotalWidth = pCharacterMatrix.Width;
			}
			else
			{
				TotalHeight = pCharacterMatrix.Width;
				TotalWidth = pCharacterMatrix.Height;
			}


			i = TotalWidth;
			MaxX = 0;

			for (int y = 0; y < TotalHeight; y++)
			{
				MinX = TotalWidth - 1;
				Dark = false;
				BEGX = TotalWidth - 1;
				while (MinX >= 0)
				{
					if (pOrientation == (int) Orientation.Zero)
					{
						Dark = pCharacterMatrix.GetIndexPixel(MinX, y);
					}
					else
					{
						Dark = pCharacterMatrix.GetIndexPixel(y, MinX);
					}
					if (Dark)
					{
						break;
					}
					MinX--;
				}
				dX = MinX - BEGX;
				if (dX < 0)
				{
					dX = dX * -1;
				}
				// keep track of black center
				if (dX > mBitVariance)
				{
					return false;
				}

				if (i > MinX)
				{
					i = MinX;
				}

				if (MaxX < MinX)
				{
					MaxX = MinX;
				}
				BEGX = MinX;
				dX = MaxX - i;
				if (dX < 0)
				{
					dX = dX * -1;
				}
			}
			return true;
		}


		/// <summary>
		/// Counts white pixels lying between the first and last ink pixel of each line across the
		/// bar. The count adds up over all lines and is not reset per line.
		/// </summary>
		private bool LineWhiteCount(Vector pCharacterMatrix, int pOrientation)
		{
			if (pOrientation == (int) Orientation.Zero)
			{
				int Height = pCharacterMatrix.Height;
				int Width = pCharacterMatrix.Width;
				int beginX;
				int endX;
				int dX;
				int wCount = 0;

				decimal TotalPercent = 0.01M;

				// In orientation 0 the allowance is mBitWhiteThreshold percent of the whole box,
				// rounded. For a 4 by 40 box at 20 percent that is 32 white pixels.
				decimal Total = RoundDecimal(Height * Width * (mBitWhiteThreshold * TotalPercent));

				int Maximum = Convert.ToInt32(Total);

				for (int y = 0; y < Height; y++)
				{
					for (beginX = 0; beginX < Width; beginX++)
					{
						if (pCharacterMatrix.GetIndexPixel(beginX, y))
						{
							break;
						}
					}
					endX = beginX;

					for (beginX = Width - 1; beginX >= 0; beginX--)
					{
						if (pCharacterMatrix.GetIndexPixel(beginX, y))
						{
							break;
						}
					}
					dX = beginX;

					for (int x = endX; x <= dX; x++)
					{
						if (!pCharacterMatrix.GetIndexPixel(x, y))
						{
							wCount++;
						}
					}


					if (wCount > Maximum)
					{
						return false;
					}
				}
			}
			else
			{
				int Width = pCharacterMatrix.Width;
				int Height = pCharacterMatrix.Height;
				int beginY;
				int endY;
				int Dy;
				int wCount = 0;
				for (int x = 0; x < Width; x++)
				{
					for (beginY = 0; beginY < Height; beginY++)
					{
						if (pCharacterMatrix.GetIndexPixel(x, beginY))
						{
							break;
						}
					}
					endY = beginY;
					for (beginY = Height - 1; beginY >= 0; beginY--)
					{
						if (pCharacterMatrix.GetIndexPixel(x, beginY))
						{
							break;
						}
					}
					Dy = beginY;
					for (int y = endY; y <= Dy; y++)
					{
						if (!pCharacterMatrix.GetIndexPixel(x, y))
						{
							wCount++;
						}
					}
					// In orientation 1 the running count is compared with mBitWhiteThreshold
					// itself, as a pixel count rather than a percentage.
					if (wCount > mBitWhiteThreshold)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Measures along the middle line across the bar. pTrueLeft is the offset of the first ink
		/// pixel. pTrueRight is the distance from the end of that first ink run to the far edge.
		/// </summary>
		private void GetTrueLeftRight(Vector pCharacterMatrix, ref int pTrueLeft, ref int pTrueRight, int pOrientation)
		{
			try
			{
				int Width = pCharacterMatrix.Width;
				int Height = pCharacterMatrix.Height;
				int MidpointHeight = 0;
				int X = 0;
				int MidpointWidth = 0;
				int y = 0;

				if (pOrientation == (int) Orientation.Zero)
				{
					//Find the first Black Left Pixel
					MidpointHeight = Height / 2;
					X = 0;
					while (X < Width)
					{
						if (pCharacterMatrix.GetIndexPixel(X, MidpointHeight))
						{
							break;
						}
						X++;
					}

					//Find the first right White Pixel
					y = X;

					while (y < Width)
					{
						if (!pCharacterMatrix.GetIndexPixel(y, MidpointHeight))
						{
							break;
						}
						y++;
					}
					pTrueLeft = X;
					// Example: width 6 with ink in columns 1 to 3 gives X = 1, y = 4, pTrueLeft =
					// 1 and pTrueRight = 2. The caller turns these into page coordinates left+1
					// and right-2, which are the first and last ink columns.
					pTrueRight = Width - y;
				}
				else
				{
					//Find the Top Black Pixel
					MidpointWidth = Width / 2;
					X = 0;
					while (X < Height)
					{
						if (pCharacterMatrix.GetIndexPixel(MidpointWidth, X))
						{
							break;
						}
						X++;
					}

					//Find the first Bottom White Pixel
					y = X;
					while (y < Height)
					{
						if (!pCharacterMatrix.GetIndexPixel(MidpointWidth, y))
						{
							break;
						}
						y++;
					}
                    
					pTrueLeft = X;
					pTrueRight = Height - y;
				}
            
			}
			catch (Exception err)
			{
				throw (new Exception(err.Message));
			}
		}


		private int FindNarrowBar(int pRowNumber, int pWidth, int pHeight, int pOrientation)
		{
			int i;
			int Spacing = pWidth;
			int Row;
			int Orient;
			int visual;
			int BarWidth;
			foreach (System.Data.DataRowView rowView in mDataView)
			{
				Row = (int) rowView["RowNumber"];

				Orient = (int) rowView["Orientation"];

				if (Row == pRowNumber && Orient == pOrientation)
				{
					BarWidth = (int) rowView["Width"];

					visual = (int) rowView["Height"];

					if (BarWidth < Spacing)
					{
						if (visual > 0.3 * pHeight && visual < 1.3 * pHeight)
						{
							Spacing = BarWidth;
						}
					}
				}
			}
			return Spacing;
		}

		/// <summary>
		/// Decides whether row B belongs with anchor row A. For zero degrees, widths must be within
		/// a factor of 10, B's prefix gap must be at most ten times A's width, and the vertical
		/// extents must overlap. For ninety degrees, the same tests use height and horizontal
		/// extents, plus a 30 percent closeness test on the edges. A read error counts as a match.
		/// </summary>
		private bool IsRow(System.Data.DataRow pRow, System.Data.DataRow pRow2, int pOrientation)
		{
			int Left = 0;
			int Right = 0;
			int Top = 0;
			int Bottom = 0;
			int Width = 0;
			int visual = 0;
			int Space = 0;
			int bLeft = 0;
			int bRight = 0;
			int bTop = 0;
			int bBottom = 0;
			int bWidth = 0;
			int bVisual = 0;
			int bSpace = 0;
			int pId = 0;
			int nId = 0;
			try
			{

				pId = (int) pRow["UniqueID"];

				nId = (int) pRow2["UniqueID"];

				// The same row always matches itself, which is how the anchor receives its own row
				// number.
				if (pId == nId)
				{
					return true;
				}

				Left = (int) pRow["Segment_X1"];

				Right = (int) pRow["Segment_X2"];

				Top = (int) pRow["Segment_Y1"];

				Bottom = (int) pRow["Segment_Y2"];
				Width = (int) pRow["Width"];
				visual = (int) pRow["Height"];
				Space = (int) pRow["PrefixSpace"];
				bLeft = (int) pRow2["Segment_X1"];
				bRight = (int) pRow2["Segment_X2"];
				bTop = (int) pRow2["Segment_Y1"];
				bBottom = (int) pRow2["Segment_Y2"];
				bWidth = (int) pRow2["Width"];
				bVisual = (int) pRow2["Height"];
				bSpace = (int) pRow2["PrefixSpace"];

				if (pOrientation == (int) Orientation.Zero)
				{
					if (bWidth < Width)
					{
						if (Width > 10 * bWidth)
						{
							return false;
						}
					}

					if (Width < bWidth)
					{
						if (bWidth > 10 * Width)
						{
							return false;
						}
					}


					if (bSpace > Width * 10)
					{
						return false;
					}

					if (Bottom < bTop)
					{
						return false;
					}

					if (Top > bBottom)
					{
						return false;
					}


					return true;
				}

				else if (pOrientation == (int) Orientation.Ninety)
				{
					if (bVisual < visual)
					{
						if (visual > 10 * bVisual)
						{
							return false;
						}
					}

					if (visual < bVisual)
					{
						if (bVisual > 10 * visual)
						{
							return false;
						}
					}
					if (bSpace > visual * 10)
					{
						return false;
					}

					if (Right < bLeft)
					{
						return false;
					}

					if (Left > bRight)
					{
						return false;
					}

					if (Left + 0.3 * Left >= bLeft && Right - 0.3 * Right <= bRight && bLeft + 0.3 * bLeft >= Left && bRight - 0.3 * bRight <= Right)
					{
						return true;
					}
					return false;
				}

			}
			catch (System.Exception)
			{
			}
			return true;
		}

		/// <summary>
		/// Redraws the stored shapes of PG's sections at their element offsets. The output has the
		/// page matrix size, and an element reaching past it makes SetPixel throw.
		/// </summary>
		public System.Drawing.Bitmap ToBitmap()
		{
			int X;
			int Y;
			int Width = mSegmentMatrix.Width;
			int Height = mSegmentMatrix.Height;
			if (Width < 0 || Height < 0)
			{
				return new System.Drawing.Bitmap(1,1);
			}

			Vector Matrix;
			Page.Element element;
			HashValue InputMatrices;
            
			System.Drawing.Bitmap OutputBitmap = new System.Drawing.Bitmap(Width, Height);
			foreach (Page.Section SectionElement in PG.SectionList)
			{
				int ElementCount = SectionElement.ElementList.Count;
				for (int ElementIndex = 0;ElementIndex < ElementCount;ElementIndex++)
				{
					element = (Page.Element)SectionElement.ElementList[ElementIndex];
					InputMatrices = (HashValue)mHashTable[element.HashTableIndex];
					Matrix = InputMatrices.OriginalMatrix;
					Width = Matrix.Width;
					Height = Matrix.Height;
					int xi = element.X0;
					int yi = element.Y0;
					for (Y = 0; Y < Height; Y++)
					{
						for (X = 0; X < Width; X++)
						{
							if (Matrix.GetIndexPixel(X, Y))
							{
								OutputBitmap.SetPixel(xi + X, yi + Y, Color.Black);
							}
						}
					}
				}
			}
			return OutputBitmap;
		}

		/// <summary>
		/// Gives inclusive sizes: columns 3 to 7 give width 5, and equal ends give 1.
		/// </summary>
		private void SetSize(int pX0, int pY0, int pX1, int pY1, ref int pWidth, ref int pHeight)
		{
			if (pX0 == pX1)
			{
				pWidth = 1;
			}
			else
			{
				pWidth = pX1 - pX0 + 1;
			}
			if (pY0 == pY1)
			{
				pHeight = 1;
			}
			else
			{
				pHeight = pY1 - pY0 + 1;
			}

			if (pWidth < 0)
			{
				pWidth = pWidth * -1;
			}

			if (pHeight < 0)
			{
				pHeight = pHeight * -1;
			}
		}

		/// <summary>
		/// Use this function to remove horizontal lines from a documen.
		/// This could be called by a user to remove undesired documents
		/// or it can be used to remove lines to ensure that sections of text
		/// more correctly detected.
		/// </summary>
		/// <param name="pSize"></param>
		public void FilterX(int pSize)
		{
			int stw;
			int statw;
			int width = mSegmentMatrix.Width;
			int height = mSegmentMatrix.Height;
			int x, stx = 0, w;
			if (pSize <= 0)
			{
				return;
			}
            
			for (x = 0; x < width; x++)
			{
				stw = 0;
				statw = 0;
				for (w = 0; w < height; w++)
				{
					if (!mSegmentMatrix.GetIndexPixel(x, w))
					{
						if ((statw > 0) && (statw <= pSize))
						{
							for (int i = stw; i < w; i++)
							{
								mSegmentMatrix.SetIndexPixel(x,i,false);
							}
						}
						//keep track of last white pixel for removal if less than  pixel limit
						stw = w;
						statw = 0;
					}
					else
					{
						statw++;
					}
				} //next w
                
                
				// Handles a run that reaches the bottom edge, since no white pixel follows to
				// trigger the check inside the loop.
				if ((statw > 0) && (statw <= pSize))
				{
					for (int i = stw; i < w; i++)
					{
						mSegmentMatrix.SetIndexPixel(x,i,false);
					}
				}
			}
		}

		/// <summary>
		/// Use this function to remove vertical lines from a documen.
		/// This could be called by a user to remove undesired documents
		/// or it can be used to remove lines to ensure that sections of text
		/// more correctly detected.
		/// </summary>
		/// <param name="pSize"></param>
		public void FilterY(int pSize)
		{
			int stw;
			int statw;
			int width = mSegmentMatrix.Width;
			int height = mSegmentMatrix.Height;
			int y, sty = 0, w;
			if (pSize <= 0)
			{
				return;
			}
            
			for (y = 0; y < height; y++)
			{
				stw = 0;
				statw = 0;
				for (w = 0; w < width; w++)
				{
					if (!mSegmentMatrix.GetIndexPixel(w, y))
					{
						if ((statw > 0) && (statw <= pSize))
						{
							for (int i = stw; i < w; i++)
							{
								mSegmentMatrix.SetIndexPixel(i,y,false);
							}
						}
						//keep track of last white pixel for removal if less than  pixel limit
						stw = w;
						statw = 0;
					}
					else
					{
						statw++;
					}
				} //next x
                
                
				if ((statw > 0) && (statw <= pSize))
				{
					for (int i = stw; i < w; i++)
					{
						mSegmentMatrix.SetIndexPixel(i,y,false);
					}
				}
			}
		}

		/// <summary>
		/// This internal function prints a debug timing indicator to
		/// the console which helps developers determine if tunings are
		/// driving function calls into the undesired range.
		/// </summary>
		/// <param name="pType"></param>
		public void DebugTime(string pType)
		{
			if (mDebugSegmentation)
			{
				System.DateTime dt = System.DateTime.Now;
				// The hh format is a 12-hour clock, so times an hour or more apart can look alike.
				System.Console.WriteLine(pType + ": " + dt.ToString("hh:mm:ss:fff"));
			}
		}

		private void DebugTimeSpan(string pType, System.DateTime pDateTime)
		{
			if (mDebugSegmentation)
			{
				System.DateTime dt = System.DateTime.Now;
				System.TimeSpan ts = System.DateTime.Now - pDateTime;
				Console.WriteLine(pType + ": " + ts.TotalHours + ":" + ts.TotalMinutes + ":" + ts.TotalSeconds + ":" + ts.TotalMilliseconds);
			}
		}

		/// <summary>
		/// Rounds half away from zero through an int cast: 2.5 gives 3 and -2.5 gives -3. Values
		/// outside the int range throw.
		/// </summary>
		private decimal RoundDecimal(decimal dec)
		{
			return (dec > 0 ? (int)(dec + 0.5M) : (int)(dec - 0.5M));
		}


		#region Variable Properties
		/// <summary>
		/// Returns a Data view of the lines, barlines within a segmented image.
		/// </summary>
		[Browsable(false)]
		public DataView SegementDataView
		{
			get
			{
				return mDataView;
			}
		}

		/// <summary>
		/// Horizontal Views
		/// </summary>
		public DataView SegementDataView1
		{
			// Each of these views replaces mDataView, so SegementDataView afterwards returns the
			// view last built.
			get
			{
				mDataView = new DataView(mDataSet.Tables[0]);
				mDataView.Sort = "BarcodeID, Sequence ASC";
				return mDataView;
			}
		}

		/// <summary>
		/// Vertical Views
		/// </summary>
		public DataView SegementDataView2
		{
			get
			{
				mDataView = new DataView(mDataSet.Tables[1]);
				mDataView.Sort = "BarcodeID, Sequence ASC";
				return mDataView;
			}
		}

		/// <summary>
		/// Set to true to use special Parity and Checksum calculations in Barcode Parsing.
		/// </summary>
		public bool ErrorCorrection
		{
			get
			{
				return mErrorCorrection;
			}
			set
			{
				mErrorCorrection = value;
			}
		}

		/// <summary>
		/// Gets or sets in Pixels a variance that must be met for two objects
		/// to be considered to be in the same row.
		/// </summary>
		[Browsable(false)]
		public double SectionHorizontalSpace
		{
			get
			{
				return PG.SectionHorizontalSpace;
			}
			set
			{
				PG.SectionHorizontalSpace = value;
			}
		}

		/// <summary>
		/// Gets or sets in Pixels a variance that must be met for two objects
		/// to be in qualified to contain parity or checksums.
		/// </summary>
		[Browsable(false)]
		public double SectionVerticalSpace
		{
			get
			{
				return PG.SectionVerticalSpace;
			}
			set
			{
				PG.SectionVerticalSpace = value;
			}
		}

		/// <summary>
		/// Sets or returns if Abort is pending;
		/// Set to true when the user wants to stop a running parsing operation.
		/// </summary>
		public bool Abort
		{
			get
			{
				return mAbort;
			}
			set
			{
				mAbort = value;
			}
		}

		/// <summary>
		/// Gets a reference to the bitmap passed in the instance of this segment object.
		/// </summary>
		public System.Drawing.Bitmap SegmentBitmap
		{
			get
			{
				return mBitmap;
			}
			// Replacing the bitmap does not rebuild the matrix. Call ToVector afterwards for the
			// new image to be scanned.
			set
			{
				if (mBitmap != null)
				{
					mBitmap = null;
				}
				mBitmap = value;
			}
		}

		/// <summary>
		/// Returns a copy of the segmented image converted to a bitmap.
		/// The function does NOT alter the input bitmap processed.
		/// </summary>
		public System.Drawing.Bitmap DebugSegmentSectionBitmap
		{
			get
			{
				System.Drawing.Bitmap delabelledBitmap = ToBitmap();
				return PG.SectionBitmap(delabelledBitmap);
			}
		}

		/// <summary>
		/// Returns a copy of the segmented rows of an image.
		/// </summary>
		public System.Drawing.Bitmap DebugSegmentRowBitmap
		{
			get
			{
				System.Drawing.Bitmap DelabelledBitmap = new System.Drawing.Bitmap(mBitmap);
				return PG.RowBitmap(DelabelledBitmap);
			}
		}

		/// <summary>
		/// Returns a copy of the segmented blocks of an image.
		/// </summary>
		public System.Drawing.Bitmap DebugSegmentWordBitmap
		{
			get
			{
				System.Drawing.Bitmap DelabelledBitmap = new System.Drawing.Bitmap(mBitmap);
				return PG.WordBitmap(DelabelledBitmap);
			}
		}

		/// <summary>
		/// Returns a copy of the segmented columns of an image.
		/// </summary>
		public System.Drawing.Bitmap DebugSegmentColumnBitmap
		{
			get
			{
				System.Drawing.Bitmap DelabelledBitmap = new System.Drawing.Bitmap(mBitmap);
				return PG.ColumnBitmap(DelabelledBitmap);
			}
		}

		/// <summary>
		/// Indicates the brightness level used to convert bitmaps from colors and gray levels
		/// to black and white vectors. In truth we are finding a level of gray.
		/// This comparison cannot exceed 255, the maximum level of white a Windows system can
		/// convert to a shade of white.
		/// </summary>
		public double Brightness
		{
			get
			{
				return mBrightness;
			}
			set
			{
				mBrightness = value;
			}
		}

		/// <summary>
		/// Vector scanning can pick up noise. Set this to a reasonable number
		/// if the document contains large amounts of noise. This is usually
		/// a result of photocopying or a fax.
		/// The default is 1.
		/// </summary>
		public int Despeckle
		{
			get
			{
				return mDespeckle;
			}
			set
			{
				mDespeckle = value;
			}
		}

		/// <summary>
		/// The number of cells (characters) which may exist within a
		/// segmented image. The default is 5000, the maximum 10000.
		/// </summary>
		public int MaximumCharacters
		{
			get
			{
				return mMaximumCharacters;
			}
			set
			{
				// Values above 10000 are capped at 10000. There is no lower bound, and a negative
				// value stops the character scan at once.
				if (value > 10000)
				{
					value = 10000;
				}
				mMaximumCharacters = value;
			}
		}

		/// <summary>
		/// This is the widest cell which is allowed to be trapped during segmentation.
		/// This is useful if the segmentation has merged too many characters in to one segment.
		/// A cell may never be wider than the section which contains it.
		/// The default is 150 pixels.
		/// </summary>
		public int MaximumWidth
		{
			get
			{
				return mMaximumWidth;
			}
			set
			{
				mMaximumWidth = value;
			}
		}

		/// <summary>
		/// Restricts the maximum broadest size of a segmented object. The default is 150 pixels.
		/// </summary>
		public int MaximumHeight
		{
			get
			{
				return mMaximumHeight;
			}
			set
			{
				mMaximumHeight = value;
			}
		}

		/// <summary>
		/// Restricts the maximum overall size of a segmented object. The default is 10000 pixels.
		/// </summary>
		public int MaximumSize
		{
			get
			{
				return mMaximumSize;
			}
			set
			{
				mMaximumSize = value;
			}
		}

		/// <summary>
		/// Indicates the number of vertical units (bar code lines) to remove per pass.
		/// The default for this is 0.  This is the starting vertical space to remove.
		/// </summary>
		public int RemoveHorizontal
		{
			get
			{
				return mRemoveHorizontal;
			}
			set
			{
				mRemoveHorizontal = value;
			}
		}


		/// <summary>
		/// Indicates the number of horizontal units (bar code lines) to remove per pass.
		/// The default for this is 0. This is the starting horizontal space to remove.
		/// </summary>
		public int RemoveVertical
		{
			get
			{
				return mRemoveVertical;
			}
			set
			{
				mRemoveVertical = value;
			}
		}

        

		/// <summary>
		/// Stores classifications for potential bar code images and indexed
		/// cross referenced hash information.
		/// </summary>
		public System.Collections.Hashtable HashList
		{
			get
			{
				return mHashTable;
			}
			set
			{
				mHashTable = value;
			}
		}

		/// <summary>
		/// Returns an ArrayList of one characters.
		/// </summary>
		public System.Collections.ArrayList CharacterList
		{
			get
			{
				return mCharacterList;
			}
			set
			{
				mCharacterList =value;
			}
		}

		/// <summary>
		/// Rows loop
		/// </summary>
		public System.Collections.ArrayList RowList
		{
			get
			{
				return mRowList;
			}
		}

		/// <summary>
		/// Returns Row by Row Row Numbers on the page.
		/// </summary>
		public System.Collections.ArrayList PageRowNumbers
		{
			get
			{
				return mPageRowNumbers;
			}
		}

		/// <summary>
		/// Returns a list of bar code structures once
		/// they have been segmented.
		/// </summary>
		public System.Collections.ArrayList BarList
		{
			get
			{
				return mBarList;
			}
		}

		/// <summary>
		/// Set to True to enable debug output of segmentation statistics.
		/// </summary>
		public bool SetDebug
		{
			set
			{
				mDebugSegmentation = value;
				PG.SetDebug = value;
			}
		}
		#endregion

	}
}
