using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BRIRETO.Tests
{
	/// <summary>
	/// The licence check stays in force: everything here runs as an unregistered user.
	/// </summary>
	public class LicenceTests
	{
		[Fact]
		public void UnregisteredCodesAndKeysAreRefused()
		{
			AutoScaleImage codes = new AutoScaleImage(Demo.Z);
			codes.ProductName = "StandardOCR";
			codes.CustomerName = "Someone";
			codes.OrderID = "1";
			codes.RegistrationCodes = "0000-000000000000-0000";
			Assert.False(codes.Verify());
			Assert.False(codes.QuickVerify());

			Chez chez = new Chez(Demo.Z);
			Assert.False(chez.VerifyRegistration("StandardOCR", "Someone", "1", "0000-000000000000-0000"));
			Assert.False(chez.VerifyActivationKey("StandardOCR", "0000-000000000000-0000", "key"));

			OCR ocr = new OCR();
			using (Form form = new Form())
			{
				// Chez throws when unregistered, yet Text still gives DemoMessage afterwards.
				Exception error = Assert.Throws<Errors.GF_LoadException>(() => ocr.Chez(form, Demo.Z));
				Assert.Contains("OCR is not registered.", error.Message);
				Assert.Equal(ocr.DemoMessage, ocr.Text);
			}
			// A key other than Demo.Z is refused when the object is built.
			Assert.Throws<AutoScaleImage.GF_RegistrationException>(() => new AutoScaleImage(Demo.Z + 1));
		}

		[Fact]
		public void GatedViewsGiveTheirPlaceholders()
		{
			// This is a real read, so the placeholders below come from the licence gate and not
			// from an empty result.
			OCR ocr = Demo.ReadBarcode(BarcodeTypes.Code39, "code39-check.png", true);
			ComboBox sections = new ComboBox();
			sections.Items.Add("untouched");
			// Unregistered, GetSectionList leaves the combo box as it was.
			ocr.GetSectionList(ref sections);

			// Each gated bitmap view gives 1x1 and each string view gives an empty string.
			Assert.Equal(new Size(1, 1), ocr.ToBitmap().Size);
			Assert.Equal(new Size(1, 1), ocr.OriginalSampleBitmap(0).Size);
			Assert.Equal(new Size(1, 1), ocr.ReducedSampleBitmap(0).Size);
			Assert.Equal(new Size(1, 1), ocr.SetSampleColor(0, 0, 5, 5).Size);
			Assert.Equal(new Size(1, 1), ocr.DebugSegmentBitmap("Rows").Size);
			Assert.Equal("", ocr.OriginalSampleString(0));
			Assert.Equal("", ocr.ReducedSampleString(0));
			Assert.Equal("", ocr.ThinnedSampleString(0));
			Assert.Equal(1, ocr.ReducedSample(0).Width);
			Assert.Equal("untouched", sections.Items[0]);
			// Text and ToString both give DemoMessage; the result only shows in DemoResults.
			Assert.Equal(ocr.DemoMessage, ocr.Text);
			Assert.Equal(ocr.DemoMessage, ocr.ToString());
		}
	}
}
