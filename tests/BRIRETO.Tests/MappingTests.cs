using System;
using System.IO;
using BRIRETO;
using System.Windows.Forms;
using Xunit;

namespace BRIRETO.Tests
{
	public class MappingTests
	{
		[Fact]
		public void SavedMapReadsBackEqual()
		{
			// Mapping(n) creates its n items up front. MapList holds plain objects, so each item
			// is cast.
			Mapping map = new Mapping(3);
			for (int i = 0; i < 3; i++)
			{
				MapItem item = (MapItem)map.MapList[i];
				item.CodeValue = 65 + i;
				item.CodeChar = ((char)(65 + i)).ToString();
				item.CodeDescription = "Letter " + item.CodeChar;
			}
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".map");
			try
			{
				new MappingSerialize().SaveToFile(map, file);
				Mapping read = new MappingSerialize().ReadFromFile(file);

				Assert.Equal(3, read.MapList.Count);
				MapItem second = (MapItem)read.MapList[1];
				Assert.Equal("B", second.CodeChar);
				// TargetOutput comes from the item's position, not from the test: the second item
				// gets 1.
				Assert.Equal(1, second.TargetOutput);
				// The code is padded to three digits: 66 gives "066".
				Assert.Equal("066 : Letter B", second.ToString());
				// GetMapItem finds an item by CodeValue and returns the stored instance.
				Assert.Same(map.MapList[1], map.GetMapItem(66));
				Assert.Equal("B", read.GetMapItem(66).CodeChar);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void SetComboBoxShowsOneEntryPerItem()
		{
			Mapping map = new Mapping(3);
			((MapItem)map.MapList[1]).CodeValue = 66;
			((MapItem)map.MapList[1]).CodeDescription = "B";
			ComboBox box = new ComboBox();
			box.Items.Add("old");

			// Earlier contents are replaced: "old" is gone and three entries remain.
			map.SetComboBox(box);

			Assert.Equal(3, box.Items.Count);
			Assert.Equal("066 : B", box.Items[1].ToString());
		}
	
		[Fact]
		public void ListViewAndListBoxShowOneEntryPerItem()
		{
			Mapping map = new Mapping(2);
			((MapItem)map.MapList[1]).CodeValue = 66;
			((MapItem)map.MapList[1]).CodeChar = "B";
			((MapItem)map.MapList[1]).CodeDescription = "Letter B";
			ListView view = new ListView();
			CheckedListBox box = new CheckedListBox();

			map.SetListView(view);
			map.SetListBox(box);

			Assert.Equal(2, view.Items.Count);
			Assert.Equal("Letter B", view.Items[1].SubItems[1].Text);
			Assert.Equal(2, box.Items.Count);
			// Position and code are each padded to three digits, then the character follows.
			Assert.Equal("001 066 B", box.Items[1]);
		}

		[Fact]
		public void MissingMapFileCannotBeRead()
		{
			// Assert.Throws needs the exact type, so the error must be a plain Exception.
			Exception error = Assert.Throws<Exception>(() => new MappingSerialize().ReadFromFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".map")));
			Assert.Equal("Unable to read mapping file", error.Message);
		}
	}
}
