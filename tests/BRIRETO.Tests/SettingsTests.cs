using System;
using Xunit;

namespace BRIRETO.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void BrightnessIsClampedFromOneTo9Point9()
		{
			OCR ocr = new OCR();
			// Values outside 1 to 9.9 are clamped. 9.9 is compared to 5 places because it may not
			// be exact.
			ocr.Brightness = 12;
			Assert.Equal(9.9, ocr.Brightness, 5);
			ocr.Brightness = 0.5;
			Assert.Equal(1, ocr.Brightness);
			ocr.Brightness = 5;
			Assert.Equal(5, ocr.Brightness);
		}

		[Fact]
		public void ErrorCharacterMarksWhatCannotBeRead()
		{
			// A Code 39 symbol read as Codabar gives one readable character.
			OCR ocr = Demo.ReadBarcode(BarcodeTypes.Codabar, "code39.png", false);
			Demo.AssertShows("???9??????", ocr.DemoResults);

			ocr.ErrorCharacter = '#';
			// A new ErrorCharacter only shows after Process runs again.
			ocr.Process();
			Demo.AssertShows("###9######", ocr.DemoResults);

			// '\0' does not blank the unread places: they show as '*'.
			ocr.ErrorCharacter = '\0';
			ocr.Process();
			Demo.AssertShows("***9******", ocr.DemoResults);
		}

		[Fact]
		public void BrightnessDecidesWhichPixelsAreInk()
		{
			// Grey bars (brightness 0.8) are ink only once Brightness reaches 8.
			OCR ocr = Demo.Barcode(BarcodeTypes.Code39, "code39-grey.png", false);
			ocr.Brightness = 7;
			ocr.ErrorCorrection = false;
			ocr.Process();
			// A 1-pixel-wide result means nothing was read.
			Assert.Equal(1, ocr.DemoResults.Width);

			ocr.Brightness = 8.5;
			ocr.Process();
			Demo.AssertShows("CODE39", ocr.DemoResults);
		}
	}
}
