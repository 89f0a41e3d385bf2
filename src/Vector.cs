/*
 * Holds a monochrome image at one bit per pixel, packed row by row with each row padded to whole
 * bytes and the most significant bit as the leftmost pixel. ToVector builds the bits from a bitmap
 * by setting every pixel whose brightness is at or below the threshold, so dark pixels become set
 * bits. GetIndexPixel and SetIndexPixel address single bits, and the print and string methods dump
 * the grid as text.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BRIRETO
{
	public sealed class Vector : IDisposable
	{
		private int mStride;
		private int mBitmapStride;
		private int mHeight;
		private int mWidth;
		private int mPadding;
		private int mSize;
		private int index;
		private byte mask;
		/// <summary>
		/// Brightness threshold on the 0 to 1 scale of Color.GetBrightness; it must be set before
		/// ToVector runs, as the second bitmap constructor does.
		/// </summary>
		private double mBrightness=0.7f;
		private byte[] mVectorData=new byte[1];
		

		public Vector()
		{
		}

		public Vector(int pWidth, int pHeight)
		{
			SetupOriginal(pWidth, pHeight);
		}

		public Vector(System.Drawing.Bitmap pBitmap)
		{ 
			SetSize(pBitmap.Width, pBitmap.Height);
			ToVector(pBitmap);
		}

		public Vector(System.Drawing.Bitmap pBitmap, double pBrightness)
		{ 
			SetSize(pBitmap.Width, pBitmap.Height);
			mBrightness=pBrightness;
			ToVector(pBitmap);
		}

		public void Dispose()
		{
			// After this any pixel access throws NullReferenceException.
			mVectorData=null;
		}

		public void ToVector(Bitmap pBitmap)
		{
			try
			{
				//test bounds
				if (mBrightness>1.01f)
					throw new Errors.GF_BitmapException("Invalid Brightness Value. Brightness must be less than 1.0");

				//read bitmap as argb and create a byte array
				BMP b = new BMP(DateTime.Now.Day*DateTime.Now.Month);
				Bitmap standardBitmap = b.ToStandardBitmap(pBitmap);

				//Declare variables
				int row, col, height=standardBitmap.Height, width=standardBitmap.Width;

				//calibrate..remove padding
				SetupOriginal(width, height);

				//Create another array
				byte [] argbArray=b.ToByteArray(standardBitmap, ref mBitmapStride);

					for (row=0; row < height; row++)
					{
						for (col=0; col < width; col++) 
						{
							// Four bytes per pixel, read as blue, green, red at offsets 0, 1, 2;
							// alpha is ignored.
							index = row * mBitmapStride + col * 4;											//Get a value from the array
							if(Color.FromArgb(argbArray[index + 2], argbArray[index + 1], argbArray[index]).GetBrightness() <= mBrightness)
							{
								// For col 10 this is byte 1 of the row with mask 128>>2 = 32.
								index = row * mStride + (col >> 3);										//Get the register
								mask = (byte)(128 >> (col & 7));
								mVectorData[index] |= mask; 
							}
						}
					}

				// The standard bitmap may be the caller's own object, which must not be disposed
				// here.
				if (standardBitmap != pBitmap) standardBitmap.Dispose();
			}
			catch(Exception Ex)
			{
				throw new Errors.GF_BitmapException("Unable to assign bitmap. " + Ex.Message);
			}
				
		}

		public void SetIndexPixel(int x, int y, bool pixel)
		{
			// No bounds check: x past Width but inside the row's padding hits padding bits, and
			// anything beyond the array throws.
			int index = y * mStride + (x >> 3);
			byte mask = (byte)(128 >> (x & 7));

			if (pixel)
				mVectorData[index] |= mask;
			else
				mVectorData[index] &= (byte)(mask ^ 255);
		}

		public bool GetIndexPixel(int x, int y)
		{
			int index = y * mStride + (x >> 3);
			byte mask = (byte)(128 >> (x & 7));

			if ((mVectorData[index] & mask) == 0)
				return false;

			return true;
		}

		private void SetSize(int pWidth, int pHeight)
		{
			mWidth = pWidth; 
			mHeight = pHeight;

			if (mWidth < 8)
			{
				mPadding = 0;
				mStride = 1;
			} 
			else
			{
				mPadding = mWidth % 8;
				// Width 13 gives padding 5 and stride (13+3)/8 = 2; width 16 gives padding 0 and
				// stride 2.
				mStride = (mWidth + (8 - mPadding) % 8) / 8;
			}

			// Works out to stride times height bytes.
			mSize = mStride * 8 * mHeight; 
			mSize /= 8;
		}

		private void SetupOriginal(int pWidth, int pHeight)
		{
			SetSize(pWidth, pHeight);
			mVectorData = new byte[mSize];
			ClearVector();
		}

		public void ClearVector()
		{ 
			for (int col = 0; col < mSize; col++)
			{
				if (mVectorData[col] != 0)
				{
					mVectorData[col] = 0; 
				}
			}
		}

		public void Print()
		{
			for(int j = 0; j < mHeight; j++)
			{
				for(int i = 0; i < mWidth; i++)
				{
					if (GetIndexPixel(i, j))
						Console.Write("#");
					else
						Console.Write(".");
				}
				Console.WriteLine("");
			}
		}

		public string PrintRTF()
		{
			string ReturnString="";

			for(int j = 0; j < mHeight; j++)
			{
				for(int i = 0; i < mWidth; i++)
				{
					if (GetIndexPixel(i, j))
						ReturnString += "#";
					else
						ReturnString += ".";
				}
				ReturnString += "\n";
			}

			return ReturnString;
		}

		public override string ToString()
		{
			string pString="";

			// Emits one character per pixel with no row breaks, unlike Print and PrintRTF.
			if (mWidth<0 || mHeight<0)
			{
				return " ";
			}
			for (int j=0; j < mHeight; j++)
			{
				for (int i=0; i < mWidth; i++)
				{
					if (GetIndexPixel(i, j))
					{
						pString += "1";
					}
					else
					{
						pString += "0";
					}
				}
			}

			return pString;
		}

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

		public int Stride
		{
			get 
			{ 
				return mStride; 
			}
		}

		public int Height
		{
			get 
			{ 
				return mHeight; 
			}
		}

		public int Width
		{
			get 
			{ 
				return mWidth; 
			}
		}

		public int Size
		{
			get 
			{ 
				return mSize; 
			}
		}

		public System.Drawing.Bitmap GetBitmap
		{
			get
			{
				BMP b;
				DateTime Dt1=DateTime.Now;
				b = new BMP(Dt1.Day*DateTime.Now.Month);

				return b.ToVectorBitmap(this);
			}
		}

	}
}
