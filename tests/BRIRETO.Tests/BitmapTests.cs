using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace BRIRETO.Tests
{
	public class BitmapTests
	{
		/// <summary>
		/// Writes a 40x30 bitmap in the given pixel format to a PNG with a Guid name in the temp
		/// folder. The caller deletes the file.
		/// </summary>
		private static string Png(PixelFormat pFormat)
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			using (Bitmap bitmap = new Bitmap(40, 30, pFormat))
			{
				bitmap.SetResolution(96, 96);
				bitmap.Save(file, ImageFormat.Png);
			}
			return file;
		}

		[Fact]
		public void ArgbPngFileStaysUsableForSetRegion()
		{
			string file = Png(PixelFormat.Format32bppArgb);
			OCR ocr = new OCR();
			ocr.BitmapImageFile = file;
			// The region is 20x10 at (5,5), which lies inside the 40x30 image.
			ocr.SetRegion(5, 5, 20, 10);

			Assert.Equal(new Size(20, 10), ocr.BitmapImage.Size);
			File.Delete(file);
		}

		[Fact]
		public void FilesAndBitmapsBecomeArgbAndMissingFilesAreNamed()
		{
			BMP bmp = new BMP(Demo.Z);
			string file = Png(PixelFormat.Format24bppRgb);
			Bitmap read = bmp.SetBitmapFile(file);
			Assert.Equal(PixelFormat.Format32bppArgb, read.PixelFormat);
			Assert.Equal(new Size(40, 30), read.Size);
			File.Delete(file);

			// The same path now names a deleted file.
			Exception missing = Assert.Throws<Errors.GF_BitmapException>(() => bmp.SetBitmapFile(file));
			Assert.Contains("doesnt exist", missing.Message);
			// Starting at x 0, a width of 41 runs one pixel past the 40-pixel-wide bitmap.
			Exception region = Assert.Throws<Errors.GF_LoadException>(() => bmp.SetBitmapRegion(read, 0, 0, 41, 10));
			Assert.Contains("Invalid Region parameters", region.Message);
			// A single space still gives a 1x1 bitmap, never an empty one.
			Assert.Equal(new Size(1, 1), bmp.GetDemoBitmap(" ").Size);
		}

		[Fact]
		public void LinesCrossTheBitmapAndFindTheColour()
		{
			BMP bmp = new BMP(Demo.Z);
			Bitmap bitmap = new Bitmap(30, 30);
			bmp.THICKNESS = 0;
			bmp.SetHorizontalLine(ref bitmap, 10, 5, Color.Red);
			bmp.SetVerticalLine(ref bitmap, 5, 10, Color.Blue);
			// Both lines run to the far edge, column 29 and row 29.
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(29, 5).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(5, 29).ToArgb());

			Assert.True(bmp.IsHorizontalLineClose(ref bitmap, 2, 10, Color.Blue));
			Assert.True(bmp.IsVerticalLineClose(ref bitmap, 20, 2, Color.Red));
			// Blue lies only on the vertical line at column 5, so a vertical probe at column 20
			// meets red but never blue.
			Assert.False(bmp.IsVerticalLineClose(ref bitmap, 20, 2, Color.Blue));

			Bitmap rgb = new Bitmap(3, 2, PixelFormat.Format24bppRgb);
			rgb.SetPixel(2, 1, Color.FromArgb(10, 20, 30));
			int stride = 0;
			// ToByteArray gives four bytes per pixel even for 24bpp input. Stride is 3 pixels x 4
			// = 12, and two rows make 24 bytes.
			byte[] bytes = bmp.ToByteArray(rgb, ref stride);
			Assert.Equal(new[] { 12, 24 }, new[] { stride, bytes.Length });
			// Pixel (2,1) starts at 12 + 2x4 = 20, stored blue, green, red.
			Assert.Equal(new byte[] { 30, 20, 10 }, new[] { bytes[20], bytes[21], bytes[22] });
		}

		[Fact]
		public void SquaresAndSampleColoursPaintInPlace()
		{
			BMP bmp = new BMP(Demo.Z);
			Bitmap bitmap = new Bitmap(30, 30);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
			}
			bmp.THICKNESS = 1;
			bmp.SetSquare(ref bitmap, 2, 2, 20, 20);

			// With THICKNESS 1 the left edge covers column 3 and stops before column 4.
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(3, 10).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(4, 10).ToArgb());
			// The bitmap is painted in place and returned. The inside turns light blue and the
			// edge at column 2 turns blue.
			Assert.Same(bitmap, bmp.SetSampleColor(bitmap, 0, 0, 29, 29));
			Assert.Equal(Color.LightBlue.ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(2, 10).ToArgb());
		}
	}
}
