using System;
using System.Drawing;
using Xunit;

namespace BRIRETO.Tests
{
	public class SampleTests
	{
		private static Bitmap White(int pWidth, int pHeight)
		{
			Bitmap bitmap = new Bitmap(pWidth, pHeight);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
			}
			return bitmap;
		}

		[Fact]
		public void InkAtOrBelowTheBrightnessBecomesSetBits()
		{
			Bitmap bitmap = White(10, 4);
			bitmap.SetPixel(1, 1, Color.Black);
			// 153/255 is 0.6: ink at 0.7 but not at 0.5.
			bitmap.SetPixel(9, 3, Color.FromArgb(153, 153, 153));

			Vector dark = new Vector(bitmap, 0.5);
			Vector light = new Vector(bitmap, 0.7);

			// Rows go top to bottom with no separator, and '1' marks ink.
			Assert.Equal("0000000000" + "0100000000" + "0000000000" + "0000000000", dark.ToString());
			Assert.True(light.GetIndexPixel(9, 3));
			// '#' marks ink, '.' marks blank, and a '\n' ends each row.
			Assert.Equal("..........\n.#........\n..........\n.........#\n", light.PrintRTF());
			Bitmap back = light.GetBitmap;
			Assert.Equal(Color.Black.ToArgb(), back.GetPixel(1, 1).ToArgb());
			Assert.Equal(Color.White.ToArgb(), back.GetPixel(0, 0).ToArgb());
		}

		[Fact]
		public void DrawnGlyphBecomesATwelveByTwelveSample()
		{
			// Whatever size the glyph is drawn at, the sample is 12x12 = 144 cells. The original
			// stays at full size.
			Character character = new Character(Example.Trainer.Draw("W", 40));

			Assert.Equal(12, character.SampleMatrix.Width);
			Assert.Equal(12, character.SampleMatrix.Height);
			Assert.Equal(144, character.SampleMatrix.ToString().Length);
			Assert.Contains("1", character.SampleMatrix.ToString());
			Assert.True(character.OriginalMatrix.Width > 24);
		}

		[Fact]
		public void CornersCountTheBlankStepsAlongTheDiagonal()
		{
			Bitmap bitmap = White(10, 6);
			bitmap.SetPixel(5, 5, Color.Black);
			Characteristics characteristics = new Characteristics();
			characteristics.Matrix = new Vector(bitmap, 0.5);

			// The only ink is at (5,5). From the upper left, (0,0)..(4,4) are blank, which gives
			// 5. The lower-left diagonal never meets it, giving all 6 rows.
			Assert.Equal(5, characteristics.GetUpperLeftCorner());
			Assert.Equal(6, characteristics.GetLowerLeftCorner());
		}
	}
}
