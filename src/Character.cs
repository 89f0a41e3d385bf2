using System;
using System.Drawing;

namespace BRIRETO
{
	public sealed class Character
	{

		// ENUMERATIONS

		public static int nID = 1;
		public static int UPPER_CASE_CHARACTER = 0;
		public static int LOWER_CASE_CHARACTER = 1;
		public static int NUMERIC_CHARACTER = 2;
		public static int SYMBOL_CHARACTER = 3;
		public static int UNKNOWN_CHARACTER = 4;
		public static int MICR_CODE_CHARACTER = 5;
		public static int HORIZONTAL_LINE = 1;
		public static int HORIZONTAL_NOT = 2;
		public static int HORIZONTAL_LEFT = 3;
		public static int HORIZONTAL_RIGHT = 4;
		public static int VERTICAL_LINE = 5;
		public static int VERTICAL_NOT = 6;
		public static int VERTICAL_TOP = 7;
		public static int VERTICAL_BOTTOM = 8;
		public static int KERNAL_SEGMENT = 9;

		// FIELDS

		private	int		mCharacterID;
		private	Vector	mOriginalMatrix;
		private	Vector	mBoundMatrix;
		private	Vector	mThinnedMatrix; 
		private	Vector	mSampleMatrix;
		private	double	mBrightness = 0.50;
		private	float	mTargetOutputValue;
		private	int		mCharacterType;
		private	char	mTargetOutputASCIIValue = ' ';
		private	int		mNeuralNetworkSampleID;
		private	Font	mFont;
		private	int		mCharacterBlackCount;
		private	int		mReducedStride = 24;
		private	int		mSampleStride = 12;
		private	int		mThinGridSize = 5;
		private	Vector	kGrid;
		private	string mBrokenCharacters = "!=ij:;?;%";
		private	string[] sRules = new string[21];
	
		// CONSTRUCTORS

		public Character( double pBrightness )
		{

			mBrightness = pBrightness;
			
			// nID is a shared static counter with no locking; every constructor takes the next ID
			// from it.
			mCharacterID = nID ++;
			mFont = new Font( "Arial", 8, FontStyle.Underline );
			mTargetOutputASCIIValue = ' ';		

			mOriginalMatrix = new Vector( 1, 1 );
			mBoundMatrix = new Vector( 1, 1 );
			mThinnedMatrix = new Vector( 1, 1 );
			mSampleMatrix = new Vector( 1, 1 );

			InitializeGrid();

		}//end of constructor

		public Character( Vector pSegmentMatrix, double pBrightness )
		{

			mBrightness = pBrightness;
			mCharacterID = nID ++;

			InitializeGrid();

			mOriginalMatrix = pSegmentMatrix;
			mBoundMatrix = pSegmentMatrix;

			ProcessBoundSample();

		}//end of constructor
		
		public Character( Vector pSegmentMatrix, int pLeft, int pRight, int pTop, int pBottom, double pBrightness )
		{
			mBrightness = pBrightness;

			int nX = 0;
			int nY = 0;
		
			mCharacterID = nID ++;

			InitializeGrid();

			mFont = new Font( "Arial", pRight - pLeft, FontStyle.Underline );
			mTargetOutputASCIIValue = ' ';
			
			// The slice covers pLeft up to but not including pRight, and pTop up to but not
			// including pBottom.
			mOriginalMatrix = new Vector( pRight - pLeft, pBottom - pTop );
			
			for( int yCoord = pTop; yCoord < pBottom; yCoord ++ )
			{
				for( int xCoord = pLeft; xCoord < pRight; xCoord ++ )
				{
					if( pSegmentMatrix.GetIndexPixel( xCoord, yCoord ) == true )
					{
						mOriginalMatrix.SetIndexPixel( nX, nY, true );
					}
					nX ++;
				}
				nX = 0; nY ++;
			}
			mBoundMatrix = BindCharacter( mOriginalMatrix );
			ProcessBoundSample();

		}//end of constructor

		/// <summary>
		/// A failure is rethrown as a bitmap exception, so no half-built character is returned.
		/// </summary>
		public Character( Bitmap pBitmap, int pTargetOutputASCIICode, Font pFont )
		{
			try
			{
				mCharacterID = nID ++;
				mFont = pFont;

				InitializeGrid();

				mTargetOutputASCIIValue = Convert.ToChar( pTargetOutputASCIICode );
				// mBrightness is still the 0.50 default here, because this constructor has no
				// brightness parameter.
				mOriginalMatrix = new Vector( pBitmap, mBrightness );
				mBoundMatrix = BindCharacter( mOriginalMatrix );
				ProcessBoundSample();
				BreakSampleMatrix( mTargetOutputASCIIValue.ToString() );
			}
			catch( Exception ex )
			{
				throw new Errors.GF_BitmapException("Unable to create character. " + ex.Message);
			}
		}//end of constructor



		public Character( Bitmap pBitmap )
		{

			mCharacterID = nID ++;
			mTargetOutputASCIIValue = ' ';
			
			InitializeGrid();

			mOriginalMatrix = new Vector( pBitmap, mBrightness );
			mBoundMatrix = BindCharacter( mOriginalMatrix );
			ProcessBoundSample();

		}//end of constructor


		public void ClearBitmaps()
		{
			mOriginalMatrix = new Vector( 1, 1 );
			mBoundMatrix = new Vector( 1, 1 );
			mThinnedMatrix = new Vector( 1, 1 );
			mSampleMatrix = new Vector( 1, 1 );
		}

		private void InitializeGrid()
		{
			kGrid = new Vector( mThinGridSize, mThinGridSize );
		
			sRules[0] = "999999999";
			sRules[1] = "1X011011X";
			sRules[2] = "11X1101X0";
			sRules[3] = "111X1100X";
			sRules[4] = "11111XX00";
			sRules[5] = "1X0110X00";
			sRules[6] = "11XX10000";
			sRules[7] = "111110111";
			sRules[8] = "111111101";
			sRules[9] = "X001101X0";
			sRules[10] = "000X1011X";
			sRules[11] = "X1101X000";
			sRules[12] = "0X101100X";
			sRules[13] = "00001XX11";
			sRules[14] = "00X0110X1";
			sRules[15] = "111011111";
			sRules[16] = "101111111";
			sRules[17] = "0X1011X11";
			sRules[18] = "X110110X1";
			sRules[19] = "00XX11111";
			sRules[20] = "X0011X111";			
		}//end of initialize grid

		// PUBLIC METHODS

		public void ProcessSample( Vector pSegmentMatrix )
		{
			mBoundMatrix = pSegmentMatrix;
			ProcessBoundSample();
		}//end of set bound matrix

		public void ProcessBoundSample()
		{
		
			// Only glyphs wider or taller than mReducedStride (24 by default) are shrunk first, so
			// the thinning step works on at most 24 by 24 pixels.
			if( mBoundMatrix.Width > mReducedStride || mBoundMatrix.Height > mReducedStride )
				mBoundMatrix = DownSampleCharacter( mBoundMatrix, mReducedStride );

			// Order matters: thin at the bound size, re-bind to drop the margins the thinning
			// leaves, shrink to 12 by 12, then thin and bind again at the sample size.
			mThinnedMatrix = ThinCharacter( mBoundMatrix );	
			mThinnedMatrix = BindCharacter( mThinnedMatrix );
			DownSample();
			mSampleMatrix = ThinCharacter( mSampleMatrix );	
			mSampleMatrix = BindCharacter( mSampleMatrix );

		}//end of process bound sample

		public Vector BindCharacter( Vector pUnboundMatrix )
		{
			int nLocalX = 0;
			int nLocalY = 0;

			// call functions to determine the bounds of the character
			int nX1 = BindX1( pUnboundMatrix );
			int nX2 = BindX2( pUnboundMatrix );
			int nY1 = BindY1( pUnboundMatrix );
			int nY2 = BindY2( pUnboundMatrix );

			// The bounds are a column span (x1..x2) and a row span (y1..y2), so nWidth here holds
			// the row count and nHeight the column count; both are made equal below, so the square
			// result does not depend on which is which.
			int nWidth = nY2 - nY1 + 1;
			int nHeight = nX2 - nX1 + 1;

			// prepare to create a new vector
			Vector newVector;
			
			// according to results of bounding the character that was passed in
			// create a new square vector
			// if the length or height is at most 12 then
			// make the vector 12 by 12
			if( nHeight > nWidth )
				nWidth = nHeight;
			else
				nHeight = nWidth;			

			// Any glyph whose larger side is 12 or less is placed top-left in a 12 by 12 grid, so
			// the smallest bound result is always 12 by 12; for example a 5 by 9 glyph becomes 12
			// by 12 with the pixels in the top-left corner.
			if( nHeight <= 12 || nWidth <= 12 )
				newVector = new Vector( 12,12 );
			else
				newVector = new Vector( nHeight, nWidth );
			
			nLocalX = 0;
			nLocalY = 0;

			// loop through each index value in the old vector
			for( int yCoord = nY1; yCoord <= nY2; yCoord ++ )
			{
				for( int xCoord = nX1; xCoord <= nX2; xCoord ++ )
				{
					// if the current index value is black then set the corresponding value in the new
					// vector to true (1)
					if( pUnboundMatrix.GetIndexPixel( xCoord, yCoord ) == true )
					{
						newVector.SetIndexPixel( nLocalX, nLocalY, true );
					}
					nLocalX++;
				}

				//	go to next row or top of loop			
				nLocalX = 0;
				nLocalY++;				
			}//end of for

			// return new vector
			return newVector;
		}//end of bind character method
		
		// METHOD RETURNS THE LEFT X COORDINATE OF THE CHARACTER
		private int BindX1( Vector pMatrix )
		{
			bool blankColumn = true;	
		
			int xCoord = 0;

			do
			{
				// for each column find the first black pixel, if there is not black pixel
				// there is a blank column
				for( int yCoord = 0; yCoord < pMatrix.Height; yCoord ++ )
				{
					if( pMatrix.GetIndexPixel( xCoord, yCoord ) != false )
						blankColumn = false;
				}//end of for

				if( blankColumn == true )
				{
					// blank column found - go to next column and search again
					xCoord ++;
				}//end of if
			}
			while( xCoord < pMatrix.Width && blankColumn != false );

			// return x coord index 
			return xCoord;

		}//end of bind x1 method


		// METHOD RETURNS THE TOP Y COORDINATE OF THE CHARACTER
		private int BindY1( Vector pMatrix )
		{
			
			// for each row find the first black pixel, if there is not black pixel
			// there is a blank row
			bool blankRow = true;
		
			int yCoord = 0;

			do
			{
				// for each row find the first black pixel, if there is not black pixel
				// there is a blank row
				for( int xCoord = 0; xCoord < pMatrix.Width; xCoord ++ )
				{
					if( pMatrix.GetIndexPixel( xCoord, yCoord ) != false )
						blankRow = false;
				}//end of for

				if( blankRow == true )
				{
					// blank row found - go to next row and search again
					yCoord ++;
				}//end of if
			}
			while( yCoord < pMatrix.Height && blankRow != false );

			// return y coord index 
			return yCoord;

		}//end of bind y1 method

		// METHOD RETURNS THE BOTTOM Y COORDINATE OF THE CHARACTER
		private int BindY2( Vector pMatrix )
		{
			// for each row find the first black pixel, if there is not black pixel
			// there is a blank row
			bool blankRow = true;

			int yCoord = pMatrix.Height - 1;

			do
			{
				// for each row find the first black pixel, if there is not black pixel
				// there is a blank row
				for( int xCoord = 0; xCoord < pMatrix.Width; xCoord ++ )
				{
					if( pMatrix.GetIndexPixel( xCoord, yCoord ) != false )
						blankRow = false;
				}//end of for

				if( blankRow == true )
				{
					// blank row found - go to next row and search again
					yCoord --;
				}//end of if
			}
			while( yCoord >= 0 && yCoord < pMatrix.Height && blankRow != false );

			// return y coord index 
			return yCoord;

		}//end of bind y2 method

		// METHOD RETURNS THE RIGHT X COORDINATE OF THE CHARACTER
		private int BindX2( Vector pMatrix )
		{
			
			bool blankColumn = true;	
		
			int xCoord = pMatrix.Width - 1;

			do
			{
				// for each column find the first black pixel, if there is not black pixel
				// there is a blank column

				for( int yCoord = 0; yCoord < pMatrix.Height; yCoord ++ )
				{
					if( pMatrix.GetIndexPixel( xCoord, yCoord ) != false )
						blankColumn = false;
				}//end of for

				if( blankColumn == true )
				{
					// blank column found - go to next column and search again
					xCoord --;
				}//end of if
			}
			while( xCoord >= 0 && xCoord < pMatrix.Width && blankColumn != false );

			// return x coord index 
			return xCoord;

		}//end of bind x2 method

		public void ReduceExtraLargeCharacter()
		{
			mBoundMatrix = DownSampleCharacter( mBoundMatrix, mReducedStride );
		}//end of reduce extra large character method

		private Vector CenterHorizontally( Vector pSourceMatrix )
		{
			Vector logicalBitmap = new Vector( pSourceMatrix.Width, pSourceMatrix.Height );

			//	FIND THE FIRST BLANK COLUMN
			int firstBlankColumn = FindFirstBlankColumn( pSourceMatrix );

			//	IF FIRST BLANK COLUMN IS 0 RETURN THE SOURCE MATRIX
			if( firstBlankColumn == 0 )
				return pSourceMatrix;

			int nextCol = (( pSourceMatrix.Width - 1 ) - firstBlankColumn) / 2;

			int yCoord = 0;

			if( nextCol == 0 )
				return pSourceMatrix;			
	
			//	COPY NATIVE MATRIX IN CENTERED LOGICAL MATRIX
			for( int xCoord = 0; xCoord <= firstBlankColumn; xCoord ++ )
			{
				for( int position = 0; position < pSourceMatrix.Height; position ++ )
				{
					if( pSourceMatrix.GetIndexPixel( xCoord, position ) )
						logicalBitmap.SetIndexPixel( nextCol, yCoord, true );
					yCoord ++;
				}//end of for

				//	RESET Y COORD
				yCoord = 0; 

				// INCR NEXT COLUMN
				nextCol ++;
			}//end of for
			
			
			return logicalBitmap;

		}//end of center horizontally method

		private Vector CenterVertically( Vector pSourceMatrix )
		{
			Vector logicalBitmap = new Vector( pSourceMatrix.Width, pSourceMatrix.Height );

			//	FIND THE FIRST BLANK ROW
			int firstBlankRow = FindFirstBlankRow( pSourceMatrix );
			
			//	IF FIRST BLANK ROW = 0 RETURN THE SOURCE MATRIX
			if( firstBlankRow == 0 )
				return pSourceMatrix;

			int xCoord = 0;

			int nextRow = ((pSourceMatrix.Height - 1 ) - firstBlankRow ) / 2;
			if( nextRow == 0 )
				return pSourceMatrix;			
			
			//	COPY NATIVE MATRIX IN CENTERED LOGICAL MATRIX
			for( int yCoord = 0; yCoord <= firstBlankRow; yCoord ++ )
			{
				for( int position = 0; position < pSourceMatrix.Width; position ++ )
				{
					if( pSourceMatrix.GetIndexPixel( position, yCoord ) )
						logicalBitmap.SetIndexPixel( xCoord, nextRow, true );
					xCoord ++;
				}//end of for

				//	RESET X COORD
				xCoord = 0; 

				// INCR NEXT ROW
				nextRow ++;
			}//end of for
			
			
			return logicalBitmap;

		}//end of center vertically method

		private int FindFirstBlankColumn( Vector pMatrix )
		{
			int nCount;
			int nFirstColumn	= 0;
			int nLastColumn		= pMatrix.Width;
			int nFirstRow		= 0;
			int nLastRow		= pMatrix.Height;

			do
			{
				nCount = 0;
				for( int yCoord = nFirstRow; yCoord < nLastRow; yCoord ++ )
				{
					if( pMatrix.GetIndexPixel( nFirstColumn, yCoord ) )
						nCount ++;
				}//end of for

				if( nCount > 0 )
					nFirstColumn ++;

			}while( nCount > 0 && nFirstColumn < nLastColumn );
			
			return nFirstColumn;

		}//end of find first column method

		private int FindFirstBlankRow( Vector pMatrix )
		{
			int nCount;
			int nFirstColumn	= 0;
			int nLastColumn		= pMatrix.Width;
			int nFirstRow		= 0;
			int nLastRow		= pMatrix.Height;

			do
			{
				nCount = 0;
				for( int xCoord = nFirstColumn; xCoord < nLastColumn; xCoord ++ )
				{
					if( pMatrix.GetIndexPixel( xCoord, nFirstRow ) )
						nCount ++;
				}//end of for

				if( nCount > 0 )
					nFirstRow ++;

			}while( nCount > 0 && nFirstRow < nLastRow );
			
			return nFirstRow;

		}//end of find first row method

		public Vector ThinCharacter( Vector pArray )
		{
			int aColor = 0;
			int vcase;
			int hcase;
			string wintest = "";
			string vtest = "";
			string htest = "";
			bool skiptest;

			// create logical array to store what changes need to be made to the source array
			Vector logic = new Vector( pArray.Width, pArray.Height );
			Vector pArrayTemp = new Vector( pArray.Width, pArray.Height );		

			// set a variable for each axis
			int yAxis = pArray.Height;
			int xAxis = pArray.Width;

			// copy source array to logical array
			for( int row = 0; row < yAxis; row ++ )
			{
				for( int col = 0; col < xAxis; col ++ )
				{		
					logic.SetIndexPixel( col, row, pArray.GetIndexPixel( col, row ) );
					pArrayTemp.SetIndexPixel( col, row, pArray.GetIndexPixel( col, row ) );
				}//end of for
			}//end of for

			// run thin algorithm for character only if character is larger than
			// the defined sample stride
			// if the character is smaller we return it unchanged

			if( pArrayTemp.Width <= mSampleStride && pArrayTemp.Height <= mSampleStride )
			{
				return logic;
			}//end of if

			// count horizontal paths that are at least 2 pixels in length
			int xPaths = BlackCountHorizontal( logic );

			// Glyphs with seven or fewer horizontal runs of two or more pixels are also left
			// unthinned.
			if( xPaths <= 7 )
			{
				return logic;
			}

			int yArray = logic.Height;
			int xArray = logic.Width;

			// for each pixel, analyze each index and call the thin function to see if
			// we should thin the character to have better compatibility with the
			// neural network

			try
			{
				aColor = 0;

				// for each pixel analyze it and determine if we should thin it or not
				for( int row = 0; row < yArray; row ++ )
				{
					// Columns are scanned right to left within each row. Every test reads the
					// unchanged logic grid and removals go only to pArrayTemp, so one pixel's
					// removal does not affect its neighbours' tests in the same pass.
					for( int col = xArray - 1; col >= 0; col -- )
					{
						if( logic.GetIndexPixel( col, row ) == true )
						{
							// skiptest makes the tests below exclusive: once one case has removed
							// or protected this pixel, the later cases leave it alone.
							skiptest = false;

							GetGrid( logic, col, row );			
							vcase = CheckLine( kGrid, VERTICAL_LINE );
							hcase = CheckLine( kGrid, HORIZONTAL_LINE );
							wintest = GetString( kGrid, KERNAL_SEGMENT );
							vtest = GetString( kGrid, vcase );
							htest = GetString( kGrid, hcase );

							// A top or bottom stroke end counts only if the 4 by 3 window matches
							// this shape; otherwise the pixel is treated as having no vertical
							// end.
							if( vcase == VERTICAL_TOP || vcase == VERTICAL_BOTTOM )
							{
								if( Matched( vtest, "X0X111111X0X" ) == false )
									vcase = VERTICAL_NOT;
							}//end of if
							
							if( hcase == HORIZONTAL_LEFT || hcase == HORIZONTAL_RIGHT )
							{
								if( Matched( htest, "X11X0110X11X" ) == false )
									hcase = HORIZONTAL_NOT;
							}//end of if

							if( vcase == VERTICAL_BOTTOM )
							{
								// DON'T THIN THIS CASE
								if( Matched( vtest, "X0X111111X0X" ) )
									skiptest = true;
							}//end of if

							if( vcase == VERTICAL_TOP )
							{
								// THIN THIS CASE
								if( Matched( vtest, "X0X111111X0X" ) )
								{
									if( skiptest == false )
									{
										// THIN OUT THIS POINT
										pArrayTemp.SetIndexPixel( col, row, false );
										aColor ++;
										skiptest = true;
									}
								}//end of if
							}//end of if

							if( vcase == VERTICAL_BOTTOM )
							{
								// DON'T THIN THIS CASE
								if( Matched( vtest, "000010110100" ) || Matched( vtest, "000010011001" ) )
									skiptest = true;
							}//end of if

							if( vcase == VERTICAL_TOP )
							{
								// DON'T THIN THIS CASE
								if( Matched( vtest, "100110010000" ) || Matched( vtest, "001011010000" ) )
									skiptest = true;
							}//end of if

							if( vcase == VERTICAL_TOP || vcase == VERTICAL_BOTTOM )
							{
								if( skiptest == false )
								{
									// NOW TEST THE RULES WITH THE GIVEN KERNAL
									if( Run20Rules( wintest ) == true )
									{
										// THIN OUT THIS POINT
										pArrayTemp.SetIndexPixel( col, row, false );
										aColor ++;
									}//end of if
									skiptest = true;
								}//end of if
							}//end of if

							if( hcase == HORIZONTAL_RIGHT )
							{
								// NOW TEST THIS CASE
								if( Matched( htest, "X11X0110X11X" ) )
									skiptest = true;
							}//end of if

							if( hcase == HORIZONTAL_LEFT )
							{
								// NOW TEST THIS CASE
								if( Matched( htest, "X11X0110X11X" ) )
								{
									if( skiptest == false )
									{
										// THIN OUT THIS CASE
										pArrayTemp.SetIndexPixel( col, row, false );
										aColor ++;
										skiptest = true;
									}//end of if
								}//end of if
							}//end of if

							if( hcase == HORIZONTAL_RIGHT )
							{
								// NOW TEST THIS CASE
								if( Matched( htest,"000001100011" ) || Matched( htest,"001101100000" ) )
									skiptest = true;
							}//end of if

							if( hcase == HORIZONTAL_LEFT )
							{
								// NOW TEST THIS CASE
								if( Matched( htest, "000001101100" ) || Matched( htest, "110001100000" ) )
									skiptest = true;
							}//end of if

							if( hcase == HORIZONTAL_LEFT || hcase == HORIZONTAL_RIGHT )
							{
								if( skiptest == false)
								{
									// NOW TEST THE RULES WITH THE GIVEN KERNAL
									if( Run20Rules( wintest) == true )
									{
										// THIN OUT THIS POINT
										pArrayTemp.SetIndexPixel( col, row, false );
										aColor ++;
									}//end of if
									skiptest = true;
								}//end of if
							}//end of if

							// this is the part where you thin the character according to the kernal value and where it is located
							if( vcase == VERTICAL_NOT && hcase == HORIZONTAL_NOT )
							{
								if( skiptest == false )
								{
									// NOW TEST THE RULES WITH THE GIVEN KERNAL
									if( Run20Rules( wintest ) == true )
									{
										// THIN OUT THIS POINT
										pArrayTemp.SetIndexPixel( col, row, false );
										aColor ++;
									}//end of if
									skiptest = true;
								}//end of if
							}//end of if

						}//end of outer if
					}//end of for
				}//end of for

				// now loop through the arrays and copy over the pixels that remained from the logical array to the array

				for( int row = 0; row < yArray; row ++ )
				{
					for( int col = 0; col < xArray; col ++ )
					{
						if( ( logic.GetIndexPixel( col, row ) == true ) && ( pArrayTemp.GetIndexPixel( col, row ) == false ) )
						{
							logic.SetIndexPixel( col, row, false );
						}//end of if

					}//end of for
				}//end of for

			}//end of try
			
			catch( Exception )
			{
			}//end of catch

			// return the array to be used
			return logic;

		}//end of thin method
		

		// METHOD READS FROM BLACK AND WHITE PICTURE AND WRITES TO A GRID

		public void GetGrid( Vector pMatrix, int x, int y )
		{
			// get the length and height of the array
			int xAxis = pMatrix.Width;
			int yAxis = pMatrix.Height;

			// clear the grid vector
			kGrid.ClearVector();

			// create a 5x5 area around the coord point x,y in the array
			// symetrical if possible
			// if the algorithm is close to an edge of the 2D array just fill in the blank space
			// with 0s

			if( ( x - 2 >= 0 ) && ( y - 2 >= 0 ) )
				kGrid.SetIndexPixel( 0, 0, pMatrix.GetIndexPixel( x - 2, y - 2 ) );			

			if( ( x - 1 >= 0 ) && ( y - 2 >= 0 ) )
				kGrid.SetIndexPixel( 1, 0, pMatrix.GetIndexPixel( x - 1, y - 2 ) );			

			if( y - 2 >= 0 )
				kGrid.SetIndexPixel( 2, 0, pMatrix.GetIndexPixel( x, y - 2 ) );			

			if( ( x + 1 < xAxis ) && ( y - 2 >= 0 ) )
				kGrid.SetIndexPixel( 3, 0, pMatrix.GetIndexPixel( x + 1, y - 2 ) );			

			if( ( x + 2 < xAxis ) && ( y - 2 >= 0 ) )
				kGrid.SetIndexPixel( 4, 0, pMatrix.GetIndexPixel( x + 2, y - 2 ) );			

			if( ( x - 2 >= 0 ) && ( y - 1 >= 0 ) )
				kGrid.SetIndexPixel( 0, 1, pMatrix.GetIndexPixel( x - 2, y - 1 ) );

			if( ( x - 1 >= 0 ) && ( y - 1 >= 0 ) )
				kGrid.SetIndexPixel( 1, 1, pMatrix.GetIndexPixel( x - 1, y - 1 ) );
			
			if( y - 1 >= 0 )
				kGrid.SetIndexPixel( 2, 1, pMatrix.GetIndexPixel( x, y - 1 ) );
			
			if( ( x + 1 < xAxis ) && ( y - 1 >= 0 ) )
				kGrid.SetIndexPixel( 3, 1, pMatrix.GetIndexPixel( x + 1, y - 1 ) );
			
			if( ( x + 2 < xAxis ) && ( y - 1 >= 0 ) )
				kGrid.SetIndexPixel( 4, 1, pMatrix.GetIndexPixel( x + 2, y - 1 ) );
			
			if( x - 2 >= 0 )
				kGrid.SetIndexPixel( 0, 2, pMatrix.GetIndexPixel( x - 2, y ) );
			
			if( x - 1 >= 0 )
				kGrid.SetIndexPixel( 1, 2, pMatrix.GetIndexPixel( x - 1, y ) );
			
			kGrid.SetIndexPixel( 2, 2, pMatrix.GetIndexPixel( x, y ) );
			
			if( x + 1 < xAxis )
				kGrid.SetIndexPixel( 3, 2, pMatrix.GetIndexPixel( x + 1, y ) );
			
			if( x + 2 < xAxis )
				kGrid.SetIndexPixel( 4, 2, pMatrix.GetIndexPixel( x + 2, y ) );
			
			if( ( x - 2 >= 0 ) && ( y + 1 < yAxis ) )
				kGrid.SetIndexPixel( 0, 3, pMatrix.GetIndexPixel( x - 2, y + 1 ) );			

			if( ( x - 1 >= 0 ) && ( y + 1 < yAxis ) )
				kGrid.SetIndexPixel( 1, 3, pMatrix.GetIndexPixel( x - 1, y + 1 ) );			

			if( y + 1 < yAxis )
				kGrid.SetIndexPixel( 2, 3, pMatrix.GetIndexPixel( x, y + 1 ) );
			
			if( ( x + 1 < xAxis ) && ( y + 1 < yAxis ) )
				kGrid.SetIndexPixel( 3, 3, pMatrix.GetIndexPixel( x + 1, y + 1 ) );
			
			if( ( x + 2 < xAxis ) && ( y + 1 < yAxis ) )
				kGrid.SetIndexPixel( 4, 3, pMatrix.GetIndexPixel( x + 2, y + 1 ) );
			
			if( ( x - 2 >= 0 ) && ( y + 2 < yAxis ) )
				kGrid.SetIndexPixel( 0, 4, pMatrix.GetIndexPixel( x - 2, y + 2 ) );
			
			if( ( x - 1 >= 0 ) && ( y + 2 < yAxis ) )
				kGrid.SetIndexPixel( 1, 4, pMatrix.GetIndexPixel( x - 1, y + 2 ) );
			
			if( y + 2 < yAxis )
				kGrid.SetIndexPixel( 2, 4, pMatrix.GetIndexPixel( x, y + 2 ) );
			
			if( ( x + 1 < xAxis ) && ( y + 2 < yAxis ) )
				kGrid.SetIndexPixel( 3, 4, pMatrix.GetIndexPixel( x + 1, y + 2 ) );
			
			if( ( x + 2 < xAxis ) && ( y + 2 < yAxis ) )
				kGrid.SetIndexPixel( 4, 4, pMatrix.GetIndexPixel( x + 2, y + 2 ) );
			

				}//end of get grid method

		public string GetString( Vector pGrid, int pLine )
		{
			string newString = "";

			// KERNAL_SEGMENT reads the inner 3 by 3 around the centre, row by row, as nine
			// characters, the same length as each entry in sRules.
			if( pLine == KERNAL_SEGMENT )
			{
				newString = "";
				for( int yCoord = 1; yCoord <= 3; yCoord ++ )
				{
					for( int xCoord = 1; xCoord <= 3; xCoord ++ )
					{
						if( pGrid.GetIndexPixel( xCoord, yCoord ) == true )
							newString += "1";
						else
							newString += "0";
					}//end of for
				}//end of for
			}//end of if

			// The top and bottom windows are 3 wide by 4 tall (12 characters), reaching one row
			// above or below the centre; the left and right windows are 4 wide by 3 tall.
			if( pLine == VERTICAL_TOP )
			{
				newString = "";
				for( int yCoord = 0; yCoord <= 3; yCoord ++ )
				{
					for( int xCoord = 1; xCoord <= 3; xCoord ++ )
					{
						if( pGrid.GetIndexPixel( xCoord, yCoord ) == true )
							newString += "1";
						else
							newString += "0";
					}//end of for
				}//end of for
			}//end of if
	
			if( pLine == VERTICAL_BOTTOM )
			{
				newString = "";
				for( int yCoord = 1; yCoord <= 4; yCoord ++ )
				{
					for( int xCoord = 1; xCoord <= 3; xCoord ++ )
					{
						if( pGrid.GetIndexPixel( xCoord, yCoord ) == true )
							newString += "1";
						else
							newString += "0";
					}//end of for
				}//end of for
			}//end of if

			if( pLine == HORIZONTAL_LEFT )
			{
				newString = "";
				for( int yCoord = 1; yCoord <= 3; yCoord ++ )
				{
					for( int xCoord = 0; xCoord <= 3; xCoord ++ )
					{
						if( pGrid.GetIndexPixel( xCoord, yCoord ) == true )
							newString += "1";
						else
							newString += "0";
					}//end of for
				}//end of for
			}//end of if

			if( pLine == HORIZONTAL_RIGHT )
			{
				newString = "";
				for( int yCoord = 1; yCoord <= 3; yCoord ++ )
				{
					for( int xCoord = 1; xCoord <= 4; xCoord ++ )
					{
						if( pGrid.GetIndexPixel( xCoord, yCoord ) == true )
							newString += "1";
						else
							newString += "0";
					}//end of for
				}//end of for
			}//end of if
		
			return newString;
		
		}//end of get string


		public int CheckLine( Vector pGrid, int pLine )
		{
			bool dp0, dp1, dp2, dp3, dp4;
			int pmode = 0;
			int returnvalue = 0;

			if( pLine == HORIZONTAL_LINE )
			{
				dp0 = pGrid.GetIndexPixel( 0, 2 );
				dp1 = pGrid.GetIndexPixel( 1, 2 );
				dp2 = pGrid.GetIndexPixel( 2, 2 );
				dp3 = pGrid.GetIndexPixel( 3, 2 );
				dp4 = pGrid.GetIndexPixel( 4, 2 );
			}//end of if
			else
			{
				dp0 = pGrid.GetIndexPixel( 2, 0 );
				dp1 = pGrid.GetIndexPixel( 2, 1 );
				dp2 = pGrid.GetIndexPixel( 2, 2 );
				dp3 = pGrid.GetIndexPixel( 2, 3 );
				dp4 = pGrid.GetIndexPixel( 2, 4 );
			}//end of otherwise

			// Mode 1: the centre and the cell before it are black with white on each side. Mode 2:
			// the centre and the cell after it are black with white on each side. Any other
			// pattern gives mode 0, the NOT case.
			if( ( dp0 == false ) && ( dp1 == true ) && ( dp2 == true ) && ( dp3 == false ) )
				pmode = 1;
			else if( dp1 == false )
			{
				if( ( dp2 == true ) && ( dp3 == true ) && ( dp4 == false ) )
					pmode = 2;
			}//end of else if

			if( pLine == HORIZONTAL_LINE && pmode == 0)
				returnvalue = HORIZONTAL_NOT;

			if( pLine == HORIZONTAL_LINE && pmode == 1)
				returnvalue = HORIZONTAL_LEFT;

			if( pLine == HORIZONTAL_LINE && pmode == 2)
				returnvalue = HORIZONTAL_RIGHT;

			if( pLine == VERTICAL_LINE && pmode == 0)
				returnvalue = VERTICAL_NOT;

			if( pLine == VERTICAL_LINE  && pmode == 1)
				returnvalue = VERTICAL_TOP;

			if( pLine == VERTICAL_LINE  && pmode == 2)
				returnvalue = VERTICAL_BOTTOM;

			return returnvalue;
		
		}//end of check line method

		public bool Run20Rules( string pKernal )
		{
			bool foundmatch = false;
			// Index 0 holds a placeholder and is never tried; rules 1 to 20 are tested in order
			// until one matches.
			int nCount = 1;

			do
			{
				foundmatch = Matched( pKernal, sRules[nCount] );
				nCount ++;
			}while( ( foundmatch != true ) && ( nCount <= 20 ) );
	
			return foundmatch;

		}//end of run 20 rules method


		public bool Matched( string pKernal, string pRule )
		{
			char currchar = ' ';
			char ruleschar = ' ';

			int winwhite = 0;
			int Xs = 0;			
			bool condition = true;

			// loop through the length of the grid
			for( int x = 0, stop = pRule.Length; x < stop; x ++ )
			{
				currchar = Char.Parse( pKernal.Substring( x, 1 ) );
				ruleschar = Char.Parse( pRule.Substring( x, 1 ) );

				// if a character is X then it doesn't matter what value is there so just count it
				if( ruleschar == 'X' )
				{
					// count the number of times there is an X
					Xs ++;

					// count the number of times an X corresponds to a 1 or black space
					// otherwise just ignore it
					if( currchar == '1' )
					{
						// winwhite and Xs are counted but never change the result; only the fixed
						// '0' and '1' positions decide the match.
						winwhite ++;
					}//end of if
				}//end of if

				// if the rulechar is not an X and it doesn't match the corresponding current char
				// then we can discontinue the test, there is no doubt the given rule will not be
				// satisfied

				if( ( ruleschar == '1' && currchar != '1' ) || ( ruleschar == '0' && currchar != '0' ) )
				{
					return false;
				}//end of if
			}//end of for

			return condition;

		}//end of matched method
	
		public void DownSample()
		{
			mSampleMatrix = DownSampleCharacter( mThinnedMatrix, 12 );
		}//end of down sample method

		public Vector DownSampleCharacter( Vector pSource, int pStride )
		{

			// initialize local matrix

			int xRealEntry = pSource.Width;
			int yRealEntry = pSource.Height;

			// The source is copied into a square pad the size of its longer side, so both axes are
			// scaled by the same ratio and the aspect ratio is kept.
			int hugestride = pSource.Width;

			if( hugestride < pSource.Height )
				hugestride = yRealEntry;
			
			Vector physicalMatrix = new Vector( hugestride, hugestride );

			// create a physical matrix to pad the current bitmap
			for( int yCoord = 0; yCoord < yRealEntry; yCoord ++ )
			{
				for( int xCoord = 0; xCoord < xRealEntry; xCoord ++ )
				{
					if( pSource.GetIndexPixel( xCoord, yCoord ) )
						physicalMatrix.SetIndexPixel( xCoord, yCoord, true );
				}//end of for
			}//end of for

			
			Vector logicalMatrix = new Vector( pStride, pStride );

			// get the length of the x and y axis of the logical array
			int xLogicalEntry = logicalMatrix.Width;
			int yLogicalEntry = logicalMatrix.Height;


			// if the picture is small just store it in the logical matrix
			if( xRealEntry <= xLogicalEntry && yRealEntry <= yLogicalEntry )
			{
				for( int height = 0; height < hugestride; height ++ )
				{
					for( int length = 0; length < hugestride; length ++ )
					{
						if( physicalMatrix.GetIndexPixel( length, height ) )
							logicalMatrix.SetIndexPixel( length, height, physicalMatrix.GetIndexPixel( length, height ) );
					}//end of for
				}//end of for
				// return the matrix
				return logicalMatrix;
			}//this is the smallest picture we will accept

			// if the picture is bigger than the logical frame then we need to cut it down

			// calc the x and y ratios between the physical and logical arrays
			double xRatio = ( double ) hugestride / xLogicalEntry;
			double yRatio = ( double ) hugestride / yLogicalEntry;

			bool blackFound;

			// parse through logical matrix
			for( int yLogical = 0; yLogical < yLogicalEntry; yLogical ++ )
			{
				for( int xLogical = 0; xLogical < xLogicalEntry; xLogical ++ )
				{
					// logical index x is equal to physical index between
					blackFound = DownSampleQuadrant( physicalMatrix, xLogical, xRatio, yLogical, yRatio );

					if( blackFound == true )
						logicalMatrix.SetIndexPixel( xLogical, yLogical, true );
				}//end of for
			}//end of for

			//	RETURN THE REDUCED VECTOR
			return logicalMatrix;

		}//end of down sampling method

		private bool DownSampleQuadrant( Vector pSource, int x, double xRatio, int y, double yRatio )
		{
			// Math.Round uses banker's rounding, so a block edge that falls exactly on .5 rounds
			// to the even neighbour.
			int nLogicalLeftX		= ( int ) System.Math.Round( x * xRatio );
			int nLogicalRightX		= ( int ) System.Math.Round( x * xRatio + xRatio );
			int nLogicalTopY		= ( int ) System.Math.Round( y * yRatio );
			int nLogicalBottomY		= ( int ) System.Math.Round( y * yRatio + yRatio );

			// calculate boundaries on who will go in logical point
			int nBlackCount = 0;
			bool isBlack = false;

			for( int nRow = nLogicalTopY; nRow < nLogicalBottomY; nRow ++ )
			{

				for( int nCol = nLogicalLeftX; nCol < nLogicalRightX; nCol ++ )
				{
					if( pSource.GetIndexPixel( nCol, nRow ) )
						nBlackCount ++;
				}//end of for

			}//end of for


			// how many pixels are we using to become one pixel on the logical matrix
			// if any pixel is black on the source matrix, then the logical output becomes black
			// otherwise it becomes white
		
			if( nBlackCount > 0 )
				isBlack = true;
			else
				isBlack = false;

			return isBlack;

		}//end of method down sample quadrant

		public Vector BreakSampleMatrix( string pASCIIValue )
		{
			
			int		nHeight			= mSampleMatrix.Height;
			int		nWidth			= mSampleMatrix.Width;

			// only break up colon, semicolon, percent sign..
			if( pASCIIValue.Trim().Length > 0 && mBrokenCharacters.IndexOf( pASCIIValue.Trim() ) < 0 )
				return mSampleMatrix;

			// find the first blank row
			int nRow = FindFirstBlankRow( mSampleMatrix);
				
			// When the first blank row is at 3 or lower, row 1 of the sample is cleared so the
			// glyph is split into two pieces.
			if( nRow >= 3 )
			{
				// clear out all of the columns at row 1
				for( int nCol = 0; nCol < nWidth; nCol ++ )
				{
					if( mSampleMatrix.GetIndexPixel( nCol, 1 ) == true )
						mSampleMatrix.SetIndexPixel( nCol, 1, false );
				}//end of for
			}//end of if

			return mSampleMatrix;

		}//end of break sample matrix method

		public int GetLLCD()
		{
		
			// returns 1 if the lower left-hand corner is not black, otherwise 0
			// this was done to detect if paper was skewed, only works on the micr code line

			if( mBoundMatrix.GetIndexPixel( 0, mBoundMatrix.Height - 1 ) == false )
				return 1;
			else
				return 0;

		}//end of get llcd method

		public void PrintOriginalMatrix()
		{
			mOriginalMatrix.Print();
		}//end of print original matrix method

		public void PrintBoundMatrix()
		{
			mBoundMatrix.Print();
		}//end of print bound matrix method

		public void PrintThinnedMatrix()
		{
			mThinnedMatrix.Print();
		}//end of print thinned matrix method

		public void PrintSampleMatrix()
		{
			mSampleMatrix.Print();
		}//end of print sample matrix method

		public int BlackCountHorizontal( Vector pVector )
		{
			int nNumberOfPaths = 0;
			int nMinimumPathLength = 2;
			int nLocalLength = 0;

			int yAxis = pVector.Height;
			int xAxis = pVector.Width;

			for( int row = 0; row < yAxis; row ++ )
			{
				for( int col = 0; col < xAxis; col ++ )
				{
					if( pVector.GetIndexPixel ( col, row ) == true )
						nLocalLength ++;
					else
					{
						if( nLocalLength >= nMinimumPathLength )
							nNumberOfPaths ++;
						nLocalLength = 0;
					}//end of if
				}//end of inner for
			}//end of outer for
			// A run that reaches the last cell counts like any other; runs that end at the end of
			// an earlier row carry on into the next row.
			if( nLocalLength >= nMinimumPathLength )
				nNumberOfPaths ++;
			return nNumberOfPaths;
		}//end of black count horizontal method

		public int BlackCount( Vector pArray )
		{
			int			nCount		= 0;
			
			int xAxis	= pArray.Width;
			int yAxis	= pArray.Height;

			for( int yCoord = 0; yCoord < yAxis; yCoord ++ )
			{
				for( int xCoord = 0; xCoord < xAxis; xCoord ++ )
				{
					if( pArray.GetIndexPixel( xCoord, yCoord ) )
						nCount ++;
				}//end of for
			}//end of for

			return nCount;

		}//end of black count method

		// GET AND SET PROPERTIES

		public Bitmap GetOriginalBitmap()
		{
			return mOriginalMatrix.GetBitmap;
		}//end of get original bitmap

		public Bitmap GetBoundBitmap()
		{
			return mBoundMatrix.GetBitmap;
		}//end of get bound bitmap

		public Bitmap GetThinnedBitmap()
		{
			return mThinnedMatrix.GetBitmap;
		}//end of get thinned bitmap

		public Bitmap GetSampleBitmap()
		{
			return mSampleMatrix.GetBitmap;
		}//end of get sample bitmap

		public double Brightness
		{
			get
			{
				return  mBrightness;
			}
			set
			{
				mBrightness = value;
			}
		}//end of brightness property

		public int CharacterID
		{
			get
			{
				return  mCharacterID;
			}
			set
			{
				mCharacterID = value;
			}
		}//end of character id property

		public int NeuralNetworkSampleID
		{
			get
			{
				return  mNeuralNetworkSampleID;
			}
			set
			{
				mNeuralNetworkSampleID = value;
			}
		}//end of neural network sample id property

		public int CharacterType
		{
			get
			{
				return mCharacterType;
			}
			set
			{
				mCharacterType = value;
			}
		}//end of character type property

		public Font CharacterFont
		{
			get
			{
				return mFont;
			}
			set
			{
				mFont = value;
			}
		}//end character font property

		public char TargetOutputASCIIValue
		{
			get
			{
				return  mTargetOutputASCIIValue;
			}
			set
			{
				mTargetOutputASCIIValue = value;
			}
		}//end TargetOutputASCIIValue

		public float TargetOutputValue 
		{
			get
			{
				return  mTargetOutputValue;
			}
			set
			{
				mTargetOutputValue = value;
			}
		}//end TargetOutputValue

		public int ReducedStride
		{
			get
			{
				return  mReducedStride;
			}
			set
			{
				mReducedStride = value;
			}
		}//end ReducedStride

		public int SampleStride
		{
			get
			{
				return  mSampleStride;
			}
			set
			{
				mSampleStride = value;
			}
		}//end sample stride

		public Vector BoundMatrix
		{
			get
			{
				return  mBoundMatrix;
			}
			set
			{
				mBoundMatrix = value;
			}
		}//end of bound matrix

		public Vector SampleMatrix
		{
			get
			{
				return  mSampleMatrix;
			}
			set
			{
				mSampleMatrix = value;
			}
		}//end of SampleMatrix

		public Vector OriginalMatrix
		{
			get
			{
				return  mOriginalMatrix;
			}
			set
			{
				mOriginalMatrix = value;
			}
		}//end of OriginalMatrix

		public Vector ThinnedMatrix
		{
			get
			{
				return  mThinnedMatrix;
			}
			set
			{
				mThinnedMatrix = value;
			}
		}//end of ThinnedMatrix

		public int CharacterBlackCount
		{
			get
			{
				return mCharacterBlackCount;
			}
		}
	}//end of class
}//end of namespace
