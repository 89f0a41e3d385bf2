using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace BRIRETO.Tests
{
	/// <summary>
	/// The ten network and map files, made once for the whole run by the example's trainer.
	/// </summary>
	public sealed class Networks : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "brireto-" + Guid.NewGuid());

		public Networks()
		{
			Example.Trainer.Train(Folder);
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}

		/// <summary>
		/// Draws the text as the trainer draws its glyphs and saves it as a PNG file.
		/// </summary>
		public string Image(string pText)
		{
			string file = Path.Combine(Folder, Guid.NewGuid() + ".png");
			using (Bitmap bitmap = Example.Trainer.Draw(pText, 24))
			{
				bitmap.Save(file, ImageFormat.Png);
			}
			return file;
		}
	}

	[CollectionDefinition("Networks")]
	public sealed class NetworksCollection : ICollectionFixture<Networks>
	{
	}
}
