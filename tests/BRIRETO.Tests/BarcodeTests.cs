using System;
using Xunit;

namespace BRIRETO.Tests
{
	public class BarcodeTests
	{
		[Fact]
		public void CodabarWithTwoPixelNarrowBarsReadsItsValue()
		{
			OCR ocr = Demo.ReadBarcode(BarcodeTypes.Codabar, "codabar-2px.png", false);

			Assert.Equal(ocr.DemoMessage, ocr.Text);
			Demo.AssertShows("A40156B", ocr.DemoResults);
		}
	}
}
