using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BRIRETO.Tests
{
	public class PictureTests
	{
		private static Bitmap Image()
		{
			Bitmap bitmap = new Bitmap(400, 200);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				g.FillRectangle(Brushes.Black, 20, 20, 10, 10);
			}
			return bitmap;
		}

		/// <summary>
		/// Calls the handlers directly with a null sender, with no form or real mouse.
		/// </summary>
		private static void Drag(Picture pPicture, int pX0, int pY0, int pX1, int pY1)
		{
			pPicture.MouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, pX0, pY0, 0));
			pPicture.MouseMove(null, new MouseEventArgs(MouseButtons.Left, 1, pX1, pY1, 0));
			pPicture.MouseUp(null, new MouseEventArgs(MouseButtons.Left, 1, pX1, pY1, 0));
		}

		[Fact]
		public void DragSelectsAndCopiesARegion()
		{
			OCR ocr = new OCR();
			ocr.ExtendedPictureBox = new PictureBox();
			ocr.LoadPictureBox(Image());
			// Dragging from (10,10) to (110,60) selects 100x50 at (10,10).
			Drag(ocr.PictureBox, 10, 10, 110, 60);

			Assert.Equal(new[] { 10, 10, 100, 50 }, new[] { ocr.PictureBox.X, ocr.PictureBox.Y, ocr.PictureBox.Width, ocr.PictureBox.Height });
			Bitmap copy = ocr.PictureBox.Copy();
			Assert.Equal(new Size(100, 50), copy.Size);
			// The black square covers 20..29. Copy pixel (10,10) is image (20,20), black; (25,25)
			// is image (35,35), white.
			Assert.Equal(Color.Black.ToArgb(), copy.GetPixel(10, 10).ToArgb());
			Assert.Equal(Color.White.ToArgb(), copy.GetPixel(25, 25).ToArgb());
			// Copying leaves the full image untouched.
			Assert.Equal(new Size(400, 200), ocr.BitmapImage.Size);

			// A drag in reverse gives the same rectangle, with the top-left corner and a positive
			// size.
			Drag(ocr.PictureBox, 110, 60, 10, 10);
			Assert.Equal(new[] { 10, 10, 100, 50 }, new[] { ocr.PictureBox.X, ocr.PictureBox.Y, ocr.PictureBox.Width, ocr.PictureBox.Height });
			Assert.Equal(new[] { 10, 100 }, new[] { ocr.PictureBox.X, ocr.PictureBox.Width });
			Assert.Equal(new Size(100, 50), ocr.PictureBox.Copy().Size);
		}

		[Fact]
		public void FilesLoadIntoThePicture()
		{
			Picture picture = new Picture(Demo.Z, new PictureBox());
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			Image().Save(file, ImageFormat.Png);
			picture.LoadPictureBox(file);
			// (25,25) lies inside the black square, so the file's pixels were loaded.
			Assert.Equal(Color.Black.ToArgb(), picture.Image.GetPixel(25, 25).ToArgb());
			File.Delete(file);
		}

		[Fact]
		public void ZoomKeepsTheAspectRatioAndSelectionsScaleBack()
		{
			Picture picture = new Picture(Demo.Z, new PictureBox());
			picture.LoadPictureBox(Image());

			// -100 halves 400x200 to 200x100, keeping the 2:1 ratio.
			Assert.Equal(new Size(200, 100), picture.Zoom(-100).Size);
			Assert.Same(picture.Image, picture.Zoom(300));
			// At half size, screen points double back to the original: (5,5)-(55,30) becomes
			// (10,10) with size 100x50.
			Drag(picture, 5, 5, 55, 30);
			Assert.Equal(new[] { 10, 10, 100, 50 }, new[] { picture.X, picture.Y, picture.Width, picture.Height });
			Assert.Equal(new Size(100, 50), picture.Copy().Size);

			// The 2:1 image fits 100x80 by width: 100x50.
			Assert.Equal(new Size(100, 50), picture.ScaleImage(100, 80).Size);
			Assert.Equal(new Size(400, 200), picture.ScaleImageOriginalSize().Size);
		}
	}
}
