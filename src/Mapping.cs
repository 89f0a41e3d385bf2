/*
 * Keeps an ordered list of MapItem entries that pair a network output index (TargetOutput) with a
 * code value, character and description, and fills Windows Forms controls from it. The list is
 * either built with one empty item per output node or replaced whole through MapItems, the form
 * XmlSerializer writes and reads, or through MapList, which the serializer skips. Lookup by
 * CodeValue scans the list from the start.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Xml;

namespace BRIRETO
{
	/// <summary>
	/// Mapping
	/// </summary>
	public sealed partial class Mapping
	{
		public LanguageType LanguageType;
		public CaseType CaseType;
		/// <summary>
		/// Set by the counting constructor, and set again to the list's current count by each
		/// control-filling method before it loops.
		/// </summary>
		private int mLength;
		public string Description = "";
		public string CodePage = "";
		private string mFileName = "";
		private ArrayList mMapList = new ArrayList();
		/// <summary>
		/// Leaves the list empty and mLength zero.
		/// </summary>
		public Mapping()
		{
			mMapList.Clear();
		}

		/// <summary>
		/// Builds one MapItem per output node, with TargetOutput from 0 to pOutputNodes - 1.
		/// </summary>
		public Mapping(int pOutputNodes)
		{
			mLength = pOutputNodes;
			SetMapList(mLength);
		}

		/// <summary>
		/// Every entry of the current list is searched, also after MapItems or MapList is replaced.
		/// A miss returns a new MapItem, never null.
		/// </summary>
		public MapItem GetMapItem(int pCodeValue)
		{
			MapItem mMapItem;
			for (int x = 0; x < mMapList.Count; x++)
			{
				mMapItem = (MapItem)mMapList[x];
				if (mMapItem.CodeValue == pCodeValue)
				{
					return mMapItem;
				}
			}
			return new MapItem();
		}

		/// <summary>
		/// Adds the MapItem objects themselves, not strings, so the selected item can be cast back
		/// to MapItem.
		/// </summary>
		public void SetComboBox(ComboBox pList)
		{
			mLength = mMapList.Count;
			pList.Items.Clear();

			for (int x = 0; x < mLength; x++)
			{
				pList.Items.Add((MapItem)mMapList[x]);
			}
		}

		public void SetListView(ListView pList)
		{
			mLength = mMapList.Count;
			pList.Items.Clear();

			MapItem mMapItem;
			ListViewItem mItem;

			for (int x = 0; x < mLength; x++)
			{
				mMapItem = (MapItem)mMapList[x];

				// First column TargetOutput, second CodeDescription.
				mItem = new ListViewItem(mMapItem.TargetOutput.ToString());
				mItem.SubItems.Add(mMapItem.CodeDescription);
				pList.Items.Add(mItem);
			}
		}

		public void SetListBox(CheckedListBox pList)
		{
			mLength = mMapList.Count;
			pList.Items.Clear();

			string mValue = "";

			MapItem mMapItem;
			for (int x = 0; x < mLength; x++)
			{
				mMapItem = (MapItem)mMapList[x];
				// TargetOutput 3, CodeValue 7 and CodeChar 'x' give "003 007 x".
				mValue = mMapItem.TargetOutput.ToString("000")
					+ " "
					+ mMapItem.CodeValue.ToString("000")
					+ " "
					+ mMapItem.CodeChar.ToString();
				// Inserts at TargetOutput, so each TargetOutput may be at most the number of items
				// already added, or Insert throws. The list SetMapList builds, in order 0, 1, 2,
				// meets this.
				pList.Items.Insert(mMapItem.TargetOutput, mValue);
			}
		}

		/// <summary>
		/// Clears first, so codes and descriptions set on earlier items are lost.
		/// </summary>
		public void SetMapList(int pOutputNodes)
		{
			mMapList.Clear();
			MapItem mMapItem;
			for (int x = 0; x < pOutputNodes; x++)
			{
				mMapItem = new MapItem();
				mMapItem.TargetOutput = x;
				mMapList.Add(mMapItem);
			}
		}

		public string FileName
		{
			get { return mFileName; }
		}

		[System.Xml.Serialization.XmlElement()]
		public MapItem[] MapItems
		{
			get
			{
				// Returns a new array on each get, so adding to or replacing entries of the array
				// leaves the list unchanged.
				return (MapItem[])mMapList.ToArray(typeof(MapItem));
			}
			set
			{
				// A null value makes the ArrayList constructor throw ArgumentNullException.
				mMapList = new ArrayList(value);
			}
		}
		[System.Xml.Serialization.XmlIgnore()]
		public ArrayList MapList
		{
			get { return mMapList; }
			// Stores the given list as is, so later changes through either reference affect both.
			set	{ mMapList = value;	}
		}
	}

}
