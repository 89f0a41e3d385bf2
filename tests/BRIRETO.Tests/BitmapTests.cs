using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace BRIRETO.Tests
{
	public class BitmapTests
	{
		[Fact]
		public void ArgbPngFileStaysUsableForSetRegion()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			using (Bitmap bitmap = new Bitmap(40, 30, PixelFormat.Format32bppArgb))
			{
				bitmap.SetResolution(96, 96);
				bitmap.Save(file, ImageFormat.Png);
			}
			try
			{
				OCR ocr = new OCR();
				ocr.BitmapImageFile = file;
				ocr.SetRegion(5, 5, 20, 10);

				Assert.Equal(new Size(20, 10), ocr.BitmapImage.Size);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
