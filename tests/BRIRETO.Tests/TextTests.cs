/*
 * These xUnit tests drive the OCR reader on images rendered from text by the shared Networks
 * fixture. They cover the synchronous Process call and the background Process_Start call,
 * including how each reports a missing network folder. They also cover aborting a background read,
 * and how rows and sections are joined into text. The last test turns off one character in the
 * character set, then checks both the stored maps and each network's answers. Tests that need no
 * network files, or that write files, use a fresh temporary folder.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BRIRETO.Tests
{
	/// <summary>
	/// Every test in this collection shares one Networks instance, and xUnit does not run tests in
	/// the same collection in parallel.
	/// </summary>
	[Collection("Networks")]
	public class TextTests
	{
		private readonly Networks mNetworks;

		public TextTests(Networks pNetworks)
		{
			mNetworks = pNetworks;
		}

		/// <summary>
		/// Points a new OCR at a network folder and gives it the fixture's image of the given text.
		/// </summary>
		private OCR Ocr(string pFolder, string pText)
		{
			OCR ocr = new OCR();
			ocr.DefaultFolder = pFolder;
			ocr.BitmapImageFile = mNetworks.Image(pText);
			return ocr;
		}

		/// <summary>
		/// The folder name is a new GUID, so the folder starts empty and no test shares files with
		/// another.
		/// </summary>
		private static string EmptyFolder()
		{
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		}

		[Fact]
		public void ReadsAPrintedLineAsTheDemoPicture()
		{
			OCR ocr = Ocr(mNetworks.Folder, "HELLO WORLD 2026");
			ocr.Process();

			Assert.Equal(100, ocr.Progress);
			// 14 is the number of non-space characters in the line: 5 + 5 + 4.
			Assert.Equal(14, ocr.Count);
			Assert.Equal(ocr.DemoMessage, ocr.Text);
			Demo.AssertShows("HELLO WORLD 2026", ocr.DemoResults);
		}

		[Fact]
		public void ReadingWithoutNetworkFilesFails()
		{
			OCR ocr = Ocr(EmptyFolder(), "HELLO");

			Exception error = Assert.Throws<Errors.GF_Exception>(() => ocr.Process());
			Assert.Contains("Unable to load neural network files", error.Message);
		}

		[Fact]
		public void ReadsInTheBackground()
		{
			OCR ocr = Ocr(mNetworks.Folder, "HELLO WORLD 2026");
			Thread thread = ocr.Process_Start();
			thread.Join();

			Assert.False(ocr.ThreadError);
			Assert.Equal(100, ocr.Progress);
			Assert.Equal(14, ocr.Count);
			Demo.AssertShows("HELLO WORLD 2026", ocr.DemoResults);
		}

		[Fact]
		public void AbortedBackgroundReadEndsQuietly()
		{
			OCR ocr = Ocr(mNetworks.Folder, "HELLO WORLD 2026 HELLO WORLD 2026");
			Thread thread = ocr.Process_Start();
			// The abort comes right after the start. The thread must then finish within 30
			// seconds, with no ThreadError and Progress at 100.
			ocr.Process_Abort(thread);

			Assert.True(thread.Join(TimeSpan.FromSeconds(30)));
			Assert.False(ocr.ThreadError);
			Assert.Equal(100, ocr.Progress);
		}

		[Fact]
		public void BackgroundReadWithoutNetworkFilesReportsTheError()
		{
			OCR ocr = Ocr(EmptyFolder(), "HELLO");
			ocr.Process_Start().Join();

			Assert.True(ocr.ThreadError);
			Assert.Contains("Unable to load neural network files", ocr.ThreadErrorMessage);
		}

		[Fact]
		public void RowsJoinWithANewLineAndSectionsWithABlankLine()
		{
			// With the default spacing, the four line breaks read as one blank line between
			// sections. Setting SectionVerticalSpace to 10 turns that gap into a plain row break.
			OCR ocr = Ocr(mNetworks.Folder, "HELLO 42\nWORLD 7\n\n\n\nTEXT 5");
			ocr.Process();
			Demo.AssertShows("HELLO 42\nWORLD 7\n\nTEXT 5", ocr.DemoResults);

			ocr.SectionVerticalSpace = 10;
			ocr.Process();
			Demo.AssertShows("HELLO 42\nWORLD 7\nTEXT 5", ocr.DemoResults);
		}

		[Fact]
		public void DisabledCharacterIsNeverAnsweredAgain()
		{
			// The network files are copied here because the test later reads the .map files
			// written by SetCharacterSet.
			string folder = EmptyFolder();
			foreach (string file in Directory.GetFiles(mNetworks.Folder, "*.*"))
			{
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			}
			OCR ocr = Ocr(folder, "HELLO 42");
			ListView list = new ListView();
			ocr.GetCharacterSet(list);

			Assert.Equal(94, list.Items.Count);
			// The item at index 7 is 'H', code 72, and starts out checked.
			ListViewItem h = list.Items[7];
			Assert.Equal(new[] { "7", "72", "48", "H", "'H'" }, new[] { h.SubItems[0].Text, h.SubItems[1].Text, h.SubItems[2].Text, h.SubItems[3].Text, h.SubItems[4].Text });
			Assert.True(h.Checked);

			h.Checked = false;
			ocr.SetCharacterSet(list);

			string[] samples = Example.Trainer.Samples('H');
			// In each of the five sets, only 'H' is marked disabled, and no 'H' sample is
			// recognised as 'H'.
			foreach (string set in new[] { "UpperCase", "LowerCase", "Numeric", "Special", "All" })
			{
				string file = Path.Combine(folder, set + "Characters");
				foreach (MapItem item in new MappingSerialize().ReadFromFile(file + ".map").MapList)
				{
					Assert.Equal(item.CodeValue == 'H', item.Disable);
				}
				Engine engine = new Engine(Demo.Z, file + ".nn", file + ".map");
				foreach (string sample in samples)
				{
					engine.NN.InputOneBitPatternToNetwork(sample);
					engine.NN.ForwardPropagateInputPattern();
					engine.GetTargetValue();
					Assert.NotEqual('H', engine.ToCode());
				}
			}
		}
	}
}
