using System;
using Xunit;

namespace BRIRETO.Tests
{
	[Collection("Networks")]
	public class TextTests
	{
		private readonly Networks mNetworks;

		public TextTests(Networks pNetworks)
		{
			mNetworks = pNetworks;
		}

		[Fact]
		public void ReadsAPrintedLineAsTheDemoPicture()
		{
			OCR ocr = new OCR();
			ocr.DefaultFolder = mNetworks.Folder;
			ocr.BitmapImageFile = mNetworks.Image("HELLO WORLD 2026");
			ocr.Process();

			Assert.Equal(100, ocr.Progress);
			Assert.Equal(14, ocr.Count);
			Assert.Equal(ocr.DemoMessage, ocr.Text);
			Demo.AssertShows("HELLO WORLD 2026", ocr.DemoResults);
		}
	}
}
