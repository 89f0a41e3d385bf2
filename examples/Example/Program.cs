using System;
using System.Drawing.Imaging;
using System.IO;
using BRIRETO;

namespace Example
{
	/// <summary>
	/// train FOLDER | text FOLDER IMAGE | barcode TYPE IMAGE [--checksum]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length >= 2 && args[0] == "train")
			{
				Trainer.Train(args[1]);
				Console.WriteLine("Wrote the networks and maps to " + args[1]);
				return 0;
			}
			if (args.Length >= 3 && args[0] == "text")
			{
				OCR ocr = new OCR();
				// A full path: MONO_IOMAP maps the backslash that OCR joins the folder with only in full paths.
				ocr.DefaultFolder = Path.GetFullPath(args[1]);
				ocr.BitmapImageFile = args[2];
				ocr.Process();
				Console.WriteLine("Count: " + ocr.Count);
				Console.WriteLine(ocr.Text);
				Save(ocr, args[2]);
				return 0;
			}
			if (args.Length >= 3 && args[0] == "barcode")
			{
				OCR ocr = new OCR();
				ocr.OCRType = OCRTypes.Barcode;
				ocr.BarcodeType = (BarcodeTypes)Enum.Parse(typeof(BarcodeTypes), args[1]);
				ocr.CheckSum = Array.IndexOf(args, "--checksum") > 2;
				ocr.BitmapImageFile = args[2];
				ocr.Process();
				Console.WriteLine(ocr.Text);
				Save(ocr, args[2]);
				return 0;
			}
			Console.WriteLine("usage: train FOLDER | text FOLDER IMAGE | barcode TYPE IMAGE [--checksum]");
			return 2;
		}

		private static void Save(OCR pOCR, string pImage)
		{
			string result = Path.ChangeExtension(pImage, null) + ".result.png";
			pOCR.DemoResults.Save(result, ImageFormat.Png);
			Console.WriteLine("DemoResults: " + result);
		}
	}
}
