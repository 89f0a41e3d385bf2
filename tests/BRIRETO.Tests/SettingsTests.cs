using System;
using Xunit;

namespace BRIRETO.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void SettingsReadBackWithTheirClamps()
		{
			OCR ocr = new OCR();
			ocr.Brightness = 12;
			Assert.Equal(9.9, ocr.Brightness, 5);
			ocr.Brightness = 0.5;
			Assert.Equal(1, ocr.Brightness);
			ocr.Brightness = 5;
			Assert.Equal(5, ocr.Brightness);

			ocr.ErrorCharacter = '\0';
			Assert.Equal('*', ocr.ErrorCharacter);
			ocr.ErrorCharacter = '#';
			Assert.Equal('#', ocr.ErrorCharacter);

			ocr.Despeckle = 3;
			ocr.MaximumCharacters = 40;
			ocr.MaximumSize = 900;
			ocr.MaximumWidth = 60;
			ocr.RemoveHorizontal = 2;
			ocr.SectionHorizontalSpace = 2.5;
			ocr.DefaultFolder = "networks";
			ocr.AnalyzeLowerCaseCharacters = false;
			ocr.AllCharacterFile = "Other.nn";
			Assert.Equal(new object[] { 3, 40, 900, 60, 2, 2.5, "networks", false, "Other.nn" },
				new object[] { ocr.Despeckle, ocr.MaximumCharacters, ocr.MaximumSize, ocr.MaximumWidth, ocr.RemoveHorizontal,
					ocr.SectionHorizontalSpace, ocr.DefaultFolder, ocr.AnalyzeLowerCaseCharacters, ocr.AllCharacterFile });
			Assert.Equal(typeof(OCR).Assembly.GetName().Version.ToString(), ocr.Version);
		}

		[Fact]
		public void BrightnessDecidesWhichPixelsAreInk()
		{
			// Grey bars (brightness 0.8) are ink only once Brightness reaches 8.
			OCR ocr = Demo.Barcode(BarcodeTypes.Code39, "code39-grey.png", false);
			ocr.Brightness = 7;
			ocr.ErrorCorrection = false;
			ocr.Process();
			Assert.Equal(1, ocr.DemoResults.Width);

			ocr.Brightness = 8.5;
			ocr.Process();
			Demo.AssertShows("CODE39", ocr.DemoResults);
		}
	}
}
