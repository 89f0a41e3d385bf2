using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BRIRETO.Tests
{
	public class BarcodeTests
	{
		[Theory]
		[InlineData(BarcodeTypes.Code39, "code39-check.png", true, "CODE39")]
		[InlineData(BarcodeTypes.Code39Extended, "code39ext.png", false, "Code39 ext")]
		[InlineData(BarcodeTypes.Code128A, "code128a.png", true, "ABC123")]
		[InlineData(BarcodeTypes.Code128B, "code128b.png", true, "Hello128")]
		[InlineData(BarcodeTypes.Code128C, "code128c.png", true, "12345678")]
		[InlineData(BarcodeTypes.Code93, "code93.png", true, "CODE93")]
		[InlineData(BarcodeTypes.EAN_13, "ean13.png", true, "590123412345")]
		[InlineData(BarcodeTypes.UPC_A, "upca.png", true, "03600029145")]
		[InlineData(BarcodeTypes.Interleaved2of5, "i2of5-check.png", true, "123456789")]
		[InlineData(BarcodeTypes.Standard2of5, "s2of5-check.png", true, "12345")]
		[InlineData(BarcodeTypes.Code128B, "code128-symbols.png", true, "A/B@C\\D'E`")]
		[InlineData(BarcodeTypes.Code128, "code128-shift.png", true, "AB\tcDE")]
		[InlineData(BarcodeTypes.Code93, "code93-dollar.png", true, "A$1")]
		public void ReadsEachBarcodeTypeAsTheDemoPicture(BarcodeTypes pType, string pFile, bool pCheckSum, string pValue)
		{
			OCR ocr = Demo.ReadBarcode(pType, pFile, pCheckSum);

			Assert.Equal(ocr.DemoMessage, ocr.Text);
			Demo.AssertShows(pValue, ocr.DemoResults);
		}

		[Fact]
		public void SegmentMadeWithTheImageFindsTheBars()
		{
			Bitmap bitmap = new BMP(Demo.Z).SetBitmapFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "barcodes", "code39.png"));
			Segment segment = new Segment(Demo.Z, bitmap);
			segment.GetAllBars_Dynamic_ScanHorizontal();

			Assert.True(segment.SegementDataView1.Count > 20);
		}

		[Theory]
		[InlineData(BarcodeTypes.Code39, "code39-check.png", "CODE39W")]
		[InlineData(BarcodeTypes.Code93, "code93.png", "CODE93PV")]
		[InlineData(BarcodeTypes.Code128B, "code128b.png", "Hello128t")]
		[InlineData(BarcodeTypes.Interleaved2of5, "i2of5-check.png", "1234567895")]
		public void CheckCharactersStayInTheValueWhenCheckSumIsOff(BarcodeTypes pType, string pFile, string pValue)
		{
			Demo.AssertShows(pValue, Demo.ReadBarcode(pType, pFile, false).DemoResults);
		}

		[Theory]
		[InlineData(BarcodeTypes.Code39, "code39.png")]
		[InlineData(BarcodeTypes.Interleaved2of5, "i2of5.png")]
		[InlineData(BarcodeTypes.Standard2of5, "s2of5.png")]
		public void SymbolWithoutItsCheckCharacterGivesNoValueWhenCheckSumIsOn(BarcodeTypes pType, string pFile)
		{
			Assert.Equal(1, Demo.ReadBarcode(pType, pFile, true).DemoResults.Width);
		}

		[Fact]
		public void CodabarWithTwoPixelNarrowBarsReadsItsValue()
		{
			OCR ocr = Demo.ReadBarcode(BarcodeTypes.Codabar, "codabar-2px.png", false);

			Assert.Equal(ocr.DemoMessage, ocr.Text);
			Demo.AssertShows("A40156B", ocr.DemoResults);
		}
	
		private static OCR Two()
		{
			return Demo.Barcode(BarcodeTypes.Code39, "code39-two.png", false);
		}

		[Fact]
		public void RegionLimitsTheNextRead()
		{
			OCR ocr = Two();
			ocr.SetRegion(0, 0, 140, 90);
			ocr.Process();

			Demo.AssertShows("UP", ocr.DemoResults);
			Exception error = Assert.Throws<Errors.GF_LoadException>(() => ocr.SetRegion(200, 0, 10, 10));
			Assert.Contains("Invalid Region parameters", error.Message);
		}

		[Fact]
		public void ListViewShowsOneDemoRowPerBarcode()
		{
			OCR ocr = Two();
			ocr.Process();
			ListView list = new ListView();
			ocr.SetListView(list);

			Assert.Equal(2, list.Items.Count);
			foreach (ListViewItem row in list.Items)
			{
				Assert.Equal("*DEMO*", row.SubItems[1].Text);
				Assert.Equal("0", row.SubItems[2].Text);
				Assert.Equal("0", row.SubItems[7].Text);
			}
			Assert.Equal("20", list.Items[0].SubItems[4].Text);
			Assert.Equal("40", list.Items[0].SubItems[5].Text);

			ListView gated = new ListView();
			gated.Items.Add("untouched");
			ocr.SetListView2(gated);
			ocr.Statistics = true;
			Assert.Equal("untouched", gated.Items[0].Text);
			Assert.False(ocr.Statistics);
		}

		[Fact]
		public void MaximumHeightLeavesTallerBarsOut()
		{
			OCR ocr = Two();
			ocr.MaximumHeight = 30;
			ocr.Process();

			Assert.Equal(1, ocr.DemoResults.Width);
		}
	}
}
