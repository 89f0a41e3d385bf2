/*
 * Loads character map files through MappingSerialize, shows their entries in a ListView and writes
 * the list's checkboxes back to the files. GetCharacterSet fills the list from the all-characters
 * map only, one row per entry, with the row checked when the entry is not disabled.
 * SetCharacterSet reads the decimal code back from each row and applies that row's checked state
 * to the matching entries in all five maps, then saves them. Because it parses the list's second
 * column, it relies on rows laid out as GetCharacterSet builds them.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BRIRETO
{
	public class Manager
	{
		public string UpperCaseCharacterMapPathFile="";
		public string LowerCaseCharacterMapPathFile="";
		public string NumericCharacterMapPathFile="";
		public string SpecialCharacterMapPathFile="";
		public string AllCharacterMapPathFile="";

		private DBG DB;
		private MappingSerialize MS=new MappingSerialize();

		public Manager(DBG pDBG)
		{
			DB=pDBG;
		}

		public void GetCharacterSet(ListView pList)
		{
			DB.InitializeListViewMapping(pList);
			DB.SetListViewHeadersMapping(pList);
			// Only the all-characters map is shown; the other four maps are touched only when
			// saving.
			Mapping M=MS.ReadFromFile(AllCharacterMapPathFile);
			int cnt=M.MapList.Count;
			pList.Items.Clear();
			for(int i=0;i<cnt;i++)
			{
				MapItem MI = (MapItem)M.MapList[i];
				ListViewItem LV = new ListViewItem(MI.TargetOutput.ToString());
				// The column at index 1 holds the decimal code, which SetCharacterSet parses with
				// Convert.ToInt32, so reordering columns breaks saving.
				LV.SubItems.Add(MI.CodeValue.ToString());
				LV.SubItems.Add(MI.CodeValue.ToString("X"));
				LV.SubItems.Add(Convert.ToChar(MI.CodeValue).ToString());
				LV.SubItems.Add(MI.CodeDescription);
				if (MI.Disable)
					LV.Checked=false;
				else
					LV.Checked=true;
				pList.Items.Add(LV);
			}
		}

		public void SetCharacterSet(ListView pList)
		{
			ListViewItem LV;
			bool Enabled=false;
			int Value=0;
			string S="";
			Mapping M;
			Mapping UC;
			Mapping LC;
			Mapping N;
			Mapping S2;

			try
			{
				M=MS.ReadFromFile(AllCharacterMapPathFile);
				UC=MS.ReadFromFile(UpperCaseCharacterMapPathFile);
				LC=MS.ReadFromFile(LowerCaseCharacterMapPathFile);
				N=MS.ReadFromFile(NumericCharacterMapPathFile);
				S2=MS.ReadFromFile(SpecialCharacterMapPathFile);

				for (int i=0;i<pList.Items.Count;i++)
				{
					LV=pList.Items[i];
					Enabled=LV.Checked;
					S=LV.SubItems[1].Text;
					Value=Convert.ToInt32(S);
					// A code absent from a map leaves that map unchanged.
					SetCharacter(M, Value, Enabled);
					SetCharacter(UC, Value, Enabled);
					SetCharacter(LC, Value, Enabled);
					SetCharacter(N, Value, Enabled);
					SetCharacter(S2, Value, Enabled);
				}

				// Saving starts only after every read and update succeeded, but a failure partway
				// through saving leaves the earlier files already written.
				MS.SaveToFile(M, AllCharacterMapPathFile);
				MS.SaveToFile(UC, UpperCaseCharacterMapPathFile);
				MS.SaveToFile(LC, LowerCaseCharacterMapPathFile);
				MS.SaveToFile(N, NumericCharacterMapPathFile);
				MS.SaveToFile(S2, SpecialCharacterMapPathFile);
			}
			catch (Exception Ex)
			{
				// Only the message is kept; the original exception is not attached as the inner
				// exception.
				throw new Exception("Unable to save file(s): "+Ex.Message);
			}
		}

		private void SetCharacter(Mapping pMP, int pCodeValue, bool pEnabled)
		{
			MapItem MI;

			try
			{
				for (int i=0;i<pMP.MapList.Count;i++)
				{
					MI=(MapItem)pMP.MapList[i];
					// The loop does not stop at the first match, so duplicate entries with the
					// same code all get the flag.
					if (MI.CodeValue==pCodeValue)
					{
						if (pEnabled)
							MI.Disable=false;
						else	
							MI.Disable=true;
					}
				}
			}
			catch (Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
		}
	}
}
