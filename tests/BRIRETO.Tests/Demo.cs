using System;
using System.Drawing;
using System.IO;
using Xunit;

// Mono's GDI+ and Windows Forms are not safe to use from several test threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRIRETO.Tests
{
	/// <summary>
	/// What an unregistered user sees: the recognised text drawn by BMP.GetDemoBitmap.
	/// </summary>
	public static class Demo
	{
		public static int Z
		{
			get { return DateTime.Now.Day * DateTime.Now.Month; }
		}

		public static void AssertShows(string pText, Bitmap pActual)
		{
			Bitmap expected = new BMP(Z).GetDemoBitmap(pText);
			Assert.Equal(expected.Size, pActual.Size);
			for (int y = 0; y < expected.Height; y++)
			{
				for (int x = 0; x < expected.Width; x++)
				{
					Assert.Equal(expected.GetPixel(x, y).ToArgb(), pActual.GetPixel(x, y).ToArgb());
				}
			}
		}

		/// <summary>
		/// An OCR set to read one of the barcode files in the tests' barcodes folder.
		/// </summary>
		public static OCR Barcode(BarcodeTypes pType, string pFile, bool pCheckSum)
		{
			OCR ocr = new OCR();
			ocr.OCRType = OCRTypes.Barcode;
			ocr.BarcodeType = pType;
			ocr.CheckSum = pCheckSum;
			ocr.BitmapImageFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "barcodes", pFile);
			return ocr;
		}

		public static OCR ReadBarcode(BarcodeTypes pType, string pFile, bool pCheckSum)
		{
			OCR ocr = Barcode(pType, pFile, pCheckSum);
			ocr.Process();
			return ocr;
		}
	}
}
