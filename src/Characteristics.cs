using System;
using System.Collections;

namespace BRIRETO
{
	/// <summary>
	/// Measures features of one bit grid set through Matrix: stems, corners, holes and edge breaks.
	/// Width, Height and Length must come from Matrix before any measurement.
	/// </summary>
	public sealed class Characteristics
	{
		private	Vector mMatrix;

		public int Width;
		public int Height;
		private int Length;
		private int HoleCount;
		private bool HoleTop;
		private bool HoleMiddle;
		private bool HoleBottom;

		private byte[] mCharacterList;
		private int mCharacterListLength;
		private ArrayList mProcessList=new ArrayList();
		private int mTopThird;
		private int mBottomThird;

		public class HoleItem
		{
			public bool Top;
			public bool Middle;
			public bool Bottom;
			public int Count;
			public int Width;
			public int Height;
			public int X0;
			public int Y0;
			public int X1;
			public int Y1;

			public HoleItem()
			{
			}

			public void Clear()
			{
				Top=false;
				Middle=false;
				Bottom=false;
				Count=0;
				Width=0;
				Height=0;
				X0=0;
				Y0=0;
				X1=0;
				Y1=0;
			}
		}

		public class HoleCRD
		{
			public int x;
			public int y;
			public byte Status;

			public HoleCRD(int pX, int pY, byte pStatus)
			{
				x=pX;
				y=pY;
				Status=pStatus;
			}

			public HoleCRD(int pX, int pY)
			{
				x=pX;
				y=pY;
			}

			public HoleCRD()
			{
			}
		}

		public class StemItem
		{
			public int Count;
			public int X0;
			public int Y0;
			public int X1;
			public int Y1;
			public int Width;
			public int Height;
			public int MinimumWidth;
			public int MaximumWidth;
			public int MeanWidth;
			public int MeanCount;

			public StemItem()
			{
			}

			public void Clear()
			{
				Count=0;
				X0=-1;
				Y0=-1;
				X1=-1;
				Y1=-1;
				Width=0;
				Height=0;
				MinimumWidth=0;
				MaximumWidth=0;
				MeanWidth=0;
				MeanCount=0;
			}
		}

		private HoleItem Hole1 = new HoleItem();
		private HoleItem Hole2 = new HoleItem();
		public StemItem Stem=new StemItem();
		/// <summary>
		/// Pixels a stem row may reach beyond the keyed stem edges and still count as part of the
		/// same stem.
		/// </summary>
		private int mStemVariance=4;

		public class Means
		{
			public int Mean;
			public int MeanCount;

			public Means(int pMean, int pMeanCount)
			{
				Mean=pMean;
				MeanCount=pMeanCount;
			}
		}

		private ArrayList Holes = new ArrayList();

		public Characteristics()
		{
		}

		/// <summary>
		/// Maps a rectangle from the oriented view back to grid coordinates, then orders the
		/// corners so X0&lt;=X1 and Y0&lt;=Y1.
		/// </summary>
		public void ResetCoordinateOriented(int pOrientation, bool pMirror, ref int pX0, ref int pY0, ref int pX1, ref int pY1)
		{
			int Temp=0;

			GetCoordinateOriented(pOrientation, pMirror, ref pX0, ref pY0);
			GetCoordinateOriented(pOrientation, pMirror, ref pX1, ref pY1);
			SwitchCoordinatesOriented(pOrientation, ref pX0, ref pY0, ref pX1, ref pY1);

			Temp=pX0;
			if (pX0>pX1)
			{
				pX0=pX1;
				pX1=Temp;
			}
			Temp=pY0;
			if (pY0>pY1)
			{
				pY0=pY1;
				pY1=Temp;
			}
		}

		/// <summary>
		/// Rotates a point by 90, 180 or 270 and then mirrors it horizontally; any other
		/// orientation leaves the point unrotated. On a 5x3 grid at 180, (0,0) becomes (4,2).
		/// </summary>
		public void GetCoordinateOriented(int pOrientation, bool pMirror, ref int pX, ref int pY)
		{
			int Temp=0;

			if (pOrientation==90)
			{
				Temp=pX;
				pX=pY;
				pY=Temp;

				// After 90 and 270 the swapped coordinates are flipped against the unswapped Width
				// and Height, so on a grid that is not square they can land outside it.
				pY=Height-pY-1;
			}

			if (pOrientation==180)
			{
				pX=Width-pX-1;
				pY=Height-pY-1;
			}

			if (pOrientation==270)
			{
				Temp=pX;
				pX=pY;
				pY=Temp;

				pX=Width-pX-1;
			}

			if (pMirror)
			{
				pX=Width-pX-1;
			}
		}

		public bool GetIndexPixelOriented(int pOrientation, bool pMirror, int x, int y)
		{
			GetCoordinateOriented(pOrientation, pMirror, ref x, ref y);
			return mMatrix.GetIndexPixel(x, y);
		}

		/// <summary>
		/// At 180 and 270 the two corners swap roles after mapping; ResetCoordinateOriented still
		/// sorts them afterwards.
		/// </summary>
		private bool SwitchCoordinatesOriented(int pOrientation, ref int pX0, ref int pY0, ref int pX1, ref int pY1)
		{
			int a;
			int b;
			int c;
			int d;

			if (pOrientation==180 || pOrientation==270)
			{
				a=pX1;
				b=pY1;
				c=pX0;
				d=pY0;

				pX0=a;
				pY0=b;
				pX1=c;
				pY1=d;
			}
			return true;
		}

		/// <summary>
		/// At 90 and 270 the view's width and height are the grid's height and width.
		/// </summary>
		public bool SetWidthHeightOriented(int pOrientation, ref int pWidth, ref int pHeight)
		{
			int a;

			if ((pOrientation==90) || (pOrientation==270))
			{
				a=Height;
				pHeight=Width;
				pWidth=a;
			}
			else
			{
				pHeight=Height;
				pWidth=Width;
			}
			return true;
		}

		/// <summary>
		/// Rounds halves away from zero: 2.5 gives 3 and -2.5 gives -3.
		/// </summary>
		private decimal Rounder(decimal dec)
		{
			return (dec>0) ? (int)(dec + 0.5m) : (int)(dec - 0.5m);
		}

		public bool BreakTopRight(decimal pMargin, decimal pTruncate)
		{
			bool BreakFound;
			BreakFound=BreakStem(0, false, pMargin, pTruncate);
			return BreakFound;
		}

		public bool BreakTopLeft(decimal pMargin, decimal pTruncate)
		{
			bool BreakFound;
			BreakFound=BreakStem2(0, true, pMargin, pTruncate);
			return BreakFound;
		}

		public bool BreakBottomRight(decimal pMargin, decimal pTruncate)
		{
			bool BreakFound;
			BreakFound=BreakStem(180, true, pMargin, pTruncate);
			return BreakFound;
		}

		public bool BreakBottomLeft(decimal pMargin, decimal pTruncate)
		{
			bool BreakFound;
			BreakFound=BreakStem(180, false, pMargin, pTruncate);
			return BreakFound;
		}

		/// <summary>
		/// Scans rows down to pTruncate of the height, counting blank pixels from the right edge to
		/// the first ink. A break is reported when that count grows by more than pMargin of the
		/// width between two rows. With width 20 and margin 0.1, a jump of more than 2 pixels
		/// counts.
		/// </summary>
		public bool BreakStem(int pOrientation, bool pMirror, decimal pMargin, decimal pTruncate)
		{
			int ImageWidth=Width;
			int MaximumHeight=Convert.ToInt32(Rounder(Height*pTruncate));

			int PreviousIndexCount=0;
			int CurrentIndexCount=0;
			int Margin = Convert.ToInt32(Rounder(pMargin*ImageWidth));

			for (int h=0;h<MaximumHeight;h++)
			{
				CurrentIndexCount=0;
				for (int w=ImageWidth-1; w>=0; w--)
				{
					if (GetIndexPixelOriented(pOrientation, pMirror, w, h))
					{
						break;
					}
					CurrentIndexCount++;
				}
				if (h>0)
				{
					if ((CurrentIndexCount-PreviousIndexCount) > Margin)
					{
						return true;
					}
				}
				PreviousIndexCount=CurrentIndexCount;
			}
			return false;
		}

		public bool BreakStem2(int pOrientation, bool pMirror, decimal pMargin, decimal pTruncate)
		{
			int ImageWidth=Width;
			int MaximumHeight=Convert.ToInt32(Rounder(Height*pTruncate));

			int PreviousIndexCount=0;
			int CurrentIndexCount=0;
			int Margin = Convert.ToInt32(Rounder(pMargin*ImageWidth));

			for (int h=0;h<MaximumHeight;h++)
			{
				CurrentIndexCount=0;
				for (int w=ImageWidth-1; w>=0; w--)
				{
					if (GetIndexPixelOriented(pOrientation, pMirror, w, h))
					{
						break;
					}
					CurrentIndexCount++;
				}
				if (h>0)
				{
					if ((CurrentIndexCount-PreviousIndexCount) > Margin)
					{
						return true;
					}
				}
				PreviousIndexCount=CurrentIndexCount;
			}
			return false;
		}

		public bool GetTopStem()
		{
			return GetStem(0, false);
		}

		public bool GetRightStem()
		{
			return GetStem(270, false);
		}

		public bool GetBottomStem()
		{
			return GetStem(180, true);
		}

		public bool GetLeftStem()
		{
			return GetStem(270, true);
		}

		/// <summary>
		/// Follows a stem inward from the oriented top edge, one row per pass, as long as each row
		/// holds exactly one ink run lying within mStemVariance of the stem seen so far. Returns
		/// false only on an exception; an empty result leaves Stem cleared.
		/// </summary>
		private bool GetStem(int pOrientation, bool pMirror)
		{
			//pOrientation specifies the orientation of the character relative to the top


			int s;
			int x = 0;
			int y= 0;

			int X1=0;
			int X2=0;
			int XL=0;
			int XH=0;

			Stem.Clear();
			Stem.Width=Width;
			Stem.Height=Height;

			try
			{

				SetWidthHeightOriented(pOrientation, ref Stem.Width, ref Stem.Height);

				//While not finished...
				do
				{
					//Searching for the left hand edge of the character	 ***************************************
					for (x=0;x<Stem.Width;x++)
					{
						//Hit the character - found the left hand edge
						if (GetIndexPixelOriented(pOrientation, pMirror, x, y))
							break;
					}
					X1=x;	//Save the begining of the stem segment (x1)
					X2=x;	//Save the end of the stem segment (X2)	
	
					//Keep scanning while in the stem..with no holes...no border
					while (x < Stem.Width && GetIndexPixelOriented(pOrientation, pMirror, x, y)) 
					{
						X2=x;
						x++;
					}
					//Skip the blank space to the right of the stem
					while (x < Stem.Width && (!GetIndexPixelOriented(pOrientation, pMirror, x, y))) 
						x++;

					//s is the start of a second segment or the right margin
					s=x;

					//Stop on an empty line or on a line with more than one segment
					if (X1==Stem.Width || s<Stem.Width)
						break;
					else //Found a line with a single stem segment
					{

						//Testing simple case of first found stem segment
						if (Stem.X0==-1)
						{
							Stem.X0=X1;
							Stem.X1=X2;
							Stem.Y0=y;
						}

						XL= Stem.X0 - mStemVariance;	//Save the low range
						XH= Stem.X1 + mStemVariance;	//Save the High range

						//X1,X2 - open stem segment
						//XL,XH - pattern from previous keyed stem
						if (X1<XL && X2<XL)		//fall out...not in pattern to the left
							break;			

						if (X1>XH && X2>XH)		//fall out...not in pattern to the right
							break;			

						if (X1>=XL && X2<=XH)  //1.is in low and high pattern-save as keyed
						{

							//2.match to the left-new saved value for left
							if (X1<Stem.X0)
								Stem.X0=X1;

							//3.match to the right-new saved value for Right
							if (X2>Stem.X1)
								Stem.X1=X2;

							Stem.Y1=y;
							Stem.Count++;
							// The row advances only on a matching row; every other path breaks
							// out, so the loop cannot repeat a row.
							y++;        //Grab the next line down

						}
						else		//fall out...partial overlap is not in pattern
							break;
					}
					//Exit the do while if everything searched
				}while(y<Stem.Height);

				//Check for some sort of result
				if (Stem.Count==0)
				{
					Stem.Clear();
				}
				else
				{
					StemMeans(pOrientation, pMirror, ref Stem);
					// Width and Height are taken from view coordinates before the corners are
					// mapped back to the grid.
					Stem.Width=Stem.X1-Stem.X0+1;
					Stem.Height=Stem.Y1-Stem.Y0+1;
					ResetCoordinateOriented(pOrientation, pMirror, ref Stem.X0, ref Stem.Y0, ref Stem.X1, ref Stem.Y1);
				}
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Counts the ink pixels in each row of the stem box. MeanWidth is the most frequent count,
		/// not an average; on a tie the count seen first wins.
		/// </summary>
		public bool StemMeans(int pOrientation, bool pMirror, ref StemItem pItem)
		{
			ArrayList Mean = new ArrayList();
			bool Found = false;

			pItem.MinimumWidth=pItem.X1-pItem.X0+1;
			pItem.MaximumWidth=0;

			int Count;

			try
			{
				for (int h=pItem.Y0; h<=pItem.Y1; h++)
				{
					Count=0;
					for (int w=pItem.X0;w<=pItem.X1; w++)
					{
						if (GetIndexPixelOriented(pOrientation, pMirror, w, h))
							Count++;
					}

					//Set the minimum
					if (pItem.MinimumWidth>Count)
						pItem.MinimumWidth=Count;

					//Set the maximum
					if (pItem.MaximumWidth<Count)
						pItem.MaximumWidth=Count;


					Found=false;
					foreach (Means M2 in Mean)
					{
						if (M2.Mean==Count)
						{
							Found=true;
							M2.MeanCount++;
							break;
						}
					}
					if (!Found)
						Mean.Add(new Means(Count, 1));
				}

				//find the mean and the mean count
				foreach (Means M2 in Mean)
				{
					if (pItem.MeanCount<M2.MeanCount)
					{
						pItem.MeanWidth=M2.Mean;
						pItem.MeanCount=M2.MeanCount;
					}
				}

			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}

		public int GetUpperLeftCorner()
		{
			return GetCorner(0, false);
		}

		public int GetUpperRightCorner()
		{
			return GetCorner(270, false);
		}

		public int GetLowerLeftCorner()
		{
			return GetCorner(90, false);
		}

		public int GetLowerRightCorner()
		{
			return GetCorner(180, false);
		}

		/// <summary>
		/// Returns the number of blank steps taken along the diagonal from the oriented corner
		/// before ink or the view's edge is reached; -1 on an exception. The scan before it only
		/// fills locals that are not returned.
		/// </summary>
		private int GetCorner(int pOrientation, bool pMirror)
		{
			int x=Width;
			int y=Height;
			int s=0;
			int t=0;
			int s1=0;
			int p=0;
			int x2=0;
			int y2=0;
			int x1=0;
			int y1=0;
			int Dash=0;
			try
			{

				SetWidthHeightOriented(pOrientation, ref x, ref y);

				//Intersection with character...then blackness...find the maximum level of intersection
				//total length with max position...use this as the separator.

				do
				{	//while not all corners and separator found continue to run
					s=0;	//s - starts at zero traveling to the right
					if (GetIndexPixelOriented(pOrientation, pMirror, s, t))
						break;
					// A row with no ink stops at the view's edge.
					while (s<x && !GetIndexPixelOriented(pOrientation, pMirror, s, t))
					{
						x1=s;
						s1++;
						s++;
					}
					//s is where the intersect begins
					//s1 is the length the character elapses

					//Test for a maximum spot
					if (x1>p)
					{	//max intersect...hold the maximum position
						p=x1;
					}
					y1=t;

					//travel to the bottom of the screen
					if (t<y)
					{
						t++;
					}
				}while(t<y);

				//Walk the diagonal until it meets the character
				s=0;
				while(s<Width)
				{
					t=s;
					if (s>=x || t>=y)
						break;
					if (GetIndexPixelOriented(pOrientation, pMirror, s, t))
						break;
					s++;
					Dash++;
				}

				ResetCoordinateOriented(pOrientation, pMirror, ref x2, ref y2, ref p, ref y1);
				return Dash;
			}
			catch(Exception)
			{
				return -1;
			}
		}

		/// <summary>
		/// Flood-fills blank pixels reachable from each grid edge and then labels the first two
		/// remaining blank regions as enclosed holes. Returns 0 to 2, or -1 on an exception.
		/// </summary>
		public int GetHoles()
		{
			int X=0;
			int Y=0;

			try
			{
				HoleCount=0;
				Hole1.Clear();
				Hole2.Clear();
				mProcessList.Clear();
				mCharacterListLength=Length;
				// Uses Length as set through Matrix, so Matrix must be assigned first.
				mCharacterList=new byte[Length];

				//Clear out all the characters first
				for (int i=0;i<mCharacterListLength;i++)
				{
					mCharacterList[i]=0;
				}

				//Set all the black pixels
				for (Y=0;Y<Height;Y++)
				{
					for (X=0;X<Width;X++)
					{
						if (mMatrix.GetIndexPixel(X,Y))
						{
							mCharacterList[(Y*Width)+X]=HOLE_FILLED;
						}
					}
				}

				//////////////////////////////////////////////
				Y=0;
				for (X=0;X<Width;X++)
				{
					HolesProcessCoordinate(X, Y, HOLE_TOP);
					HolesProcessQueue();
				}

				X=Width-1;
				for (Y=0;Y<Height;Y++)
				{
					HolesProcessCoordinate(X, Y, HOLE_RIGHT);
					HolesProcessQueue();
				}

				////////////////////////////////////////////
				Y=Height-1;
				for (X=0;X<Width;X++)
				{
					HolesProcessCoordinate(X, Y, HOLE_BOTTOM);
					HolesProcessQueue();
				}

				////////////////////////////////////////////
				X=0;
				Y=0;
				for (Y=0;Y<Height;Y++)
				{
					HolesProcessCoordinate(X, Y, HOLE_LEFT);
					HolesProcessQueue();
				}

				////////////////////////////////////////////
				HolesFind(HOLE_ONE);
				HolesFind(HOLE_TWO);
				HolesStatisticsCalculate();

				//Sanity check...a hole needs at least 3 pixels.
				if (Hole1.Count>0)
				{
					if (Hole1.Count<3)
					{
						HoleCount--;
					}
				}
				if (Hole2.Count>0)
				{
					if (Hole2.Count<3)
					{
						HoleCount--;
					}
				}


				return HoleCount;
			}
			catch(Exception Ex)
			{
				Ex.Message.ToString();
				return -1;
			}
		}

		public void HolePrintProcessedGrid()
		{																  
			int X=0;
			int Y=0;

			for (Y=0;Y<Height;Y++)
			{
				for (X=0;X<Width;X++)
				{
					Console.Write(Convert.ToInt32(mCharacterList[Y*Width+X]));
				}
				Console.WriteLine("");
			}
		}

		private void HolesStatisticsCalculate()
		{
			int X=0;
			int Y=0;
			int Status=0;

			HoleTop=false;
			HoleBottom=false;
			HoleMiddle=false;

			for (Y=0;Y<Height;Y++)
			{
				for (X=0;X<Width;X++)
				{
					Status=mCharacterList[Y*Width+X];
					if (Status==HOLE_ONE)
					{
						if (Hole1.Count==0)
						{
							Hole1.X0=X;
							Hole1.X1=X;
							Hole1.Y0=Y;
							Hole1.Y1=Y;
						}
						if (X<Hole1.X0)
						{
							Hole1.X0=X;
						}
						if (X>Hole1.X1)
						{
							Hole1.X1=X;
						}
						if (Y<Hole1.Y0)
						{
							Hole1.Y0=Y;
						}
						if (Y>Hole1.Y1)
						{
							Hole1.Y1=Y;
						}
						Hole1.Count++;
					}

					if (Status==HOLE_TWO)
					{
						if (Hole2.Count==0)
						{
							Hole2.X0=X;
							Hole2.X1=X;
							Hole2.Y0=Y;
							Hole2.Y1=Y;
						}
						if (X<Hole2.X0)
						{
							Hole2.X0=X;
						}
						if (X>Hole2.X1)
						{
							Hole2.X1=X;
						}
						if (Y<Hole2.Y0)
						{
							Hole2.Y0=Y;
						}
						if (Y>Hole2.Y1)
						{
							Hole2.Y1=Y;
						}
						Hole2.Count++;
					}
				}
			}
			if (Hole1.Count==0)
				return;

			//Hole one is found
			if (Hole1.Count>0)
			{
				//Hole one check to see if hole is top, middle or bottom.

				if (Hole1.Y0<=mTopThird && Hole1.Y1<=mBottomThird)
				{
					HoleTop=true;
					Hole1.Top=true;
				}
				else if (Hole1.Y0>=mTopThird && Hole1.Y1>=mBottomThird)
				{
					HoleBottom=true;
					Hole1.Bottom=true;
				}
				if ((!Hole1.Top) && (!Hole1.Bottom))
				{
					HoleMiddle=true;
					Hole1.Middle=true;
				}

				Hole1.Width=Hole1.X1-Hole1.X0+1;
				Hole1.Height=Hole1.Y1-Hole1.Y0+1;
				HoleCount=1;
			}

			if (Hole2.Count>0)
			{
				if (Hole2.Y0<=mTopThird && Hole2.Y1<=mBottomThird)
				{
					Hole2.Top=true;
				}
				else if (Hole2.Y0>=mTopThird && Hole2.Y1>=mBottomThird)
				{
					Hole2.Bottom=true;
				}
				if ((!Hole2.Top) && (!Hole2.Bottom))
				{
					Hole2.Middle=true;
				}

				Hole2.Width=Hole2.X1-Hole2.X0+1;
				Hole2.Height=Hole2.Y1-Hole2.Y0+1;
				HoleCount=2;
			}
		}

		private bool HolesFind(byte pStatus)
		{
			int X=0;
			int Y=0;
			bool Found=false;

			for (Y=0;Y<Height;Y++)
			{
				for (X=0;X<Width;X++)
				{
					if (mCharacterList[Y*Width+X]==HOLE_BLANK)
					{
						Found=true;
						break;
					}
				}
				if (Found)
					break;
			}

			if (Found)
			{
				HolesProcessCoordinate(X, Y, pStatus);
				HolesProcessQueue();
			}

			return Found;
		}

		private void HolesAddCoordinate(int pX, int pY, byte pStatus)
		{
			int X=pX;
			int Y=pY;

			if (X<0 || X>=Width)
				return;

			if (Y<0 || Y>=Height)
				return;

			if (mCharacterList[(Y*Width)+X]!=HOLE_BLANK)
				return;

			HoleCRD HC = new HoleCRD(X, Y, pStatus);


			mProcessList.Add(HC);
		}

		/// <summary>
		/// Marks the seed pixel if it is blank and queues its blank 4-neighbours. A filled seed
		/// queues nothing.
		/// </summary>
		private void HolesProcessCoordinate(int pX, int pY, byte pStatus)
		{
			int X=pX;
			int Y=pY;

			if (mCharacterList[(Y*Width)+X]==HOLE_BLANK)
				mCharacterList[(Y*Width)+X]=pStatus;

			HolesAddBlock(X, Y, pStatus);
		}

		private void HolesAddBlock(int pX, int pY, byte pStatus)
		{										  
			int X=pX;
			int Y=pY;

			if (mCharacterList[(Y*Width)+X]==HOLE_FILLED)
				return;
			
			HolesAddCoordinate(X, Y-1, pStatus);
			HolesAddCoordinate(X+1, Y, pStatus);
			HolesAddCoordinate(X, Y+1, pStatus);
			HolesAddCoordinate(X-1, Y, pStatus);
		}

		/// <summary>
		/// Breadth-first fill. A pixel may be queued more than once; any copy after the first finds
		/// it already marked and is dropped.
		/// </summary>
		private void HolesProcessQueue()
		{
			int X=0;
			int Y=0;
			int Pos=0;
			HoleCRD HC;

			while (mProcessList.Count>0)
			{
				HC=(HoleCRD)mProcessList[0];
				X=HC.x;
				Y=HC.y;
				Pos=(Y*Width)+X;

				if (mCharacterList[Pos]==HOLE_BLANK)
				{
					mCharacterList[Pos]=HC.Status;
					HolesAddBlock(X, Y, HC.Status);
				}
				mProcessList.RemoveAt(0);
			}
		}

		/// <summary>
		/// BinarySearch on HoleCRD, which does not implement IComparable, throws once the list
		/// holds items.
		/// </summary>
		private int HolesProcessListFind(int pX, int pY)
		{
			int X=pX;
			int Y=pY;
			HoleCRD HC=new HoleCRD(X, Y);
			if (mProcessList.Count==0)
				return -1;
			int Found=mProcessList.BinarySearch(HC);
			if (Found<0)
				return -1;
			return Found;
		}

		public Vector Matrix 
		{
			set 
			{
				mMatrix=value;
				Width=mMatrix.Width;
				Height=mMatrix.Height;
				Length=(Width*Height);
				// A hole is top, middle or bottom by where it lies against these two lines.
				mTopThird=Height/3;
				mBottomThird=(Height*2)/3;
			}
		}

		public const byte HOLE_BLANK = 0;
		public const byte HOLE_FILLED = 1;  	
		public const byte HOLE_TOP = 2;  	
		public const byte HOLE_RIGHT = 3;	
		public const byte HOLE_BOTTOM = 4;	
		public const byte HOLE_LEFT = 5;  	
		public const byte HOLE_ONE = 6; 	
		public const byte HOLE_TWO = 7; 	

		private const bool SELDENOR_IS_GREAT=true;

	}
}
