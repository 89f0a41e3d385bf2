/*
 * Holds one entry of a code table as public fields with defaults: a numeric code, its character
 * and description, a target output, a network type, and counts and flags about strokes, holes,
 * zones and twin codes; ToString gives the label the entry shows as.
 */
using System;

namespace BRIRETO
{
	[Serializable()]
	public sealed partial class MapItem
	{
		public int			CodeValue;
		public string		CodeChar			= "";
		public string		CodeDescription		= "";
		public int			TargetOutput;
		public CaseType		NetworkType			= CaseType.AllCharacters;
		public int			Holes;
		/// <summary>
		/// Parts starts at 1, while the other counts and the flags start at their type defaults of
		/// zero and false.
		/// </summary>
		public int			Parts				= 1;
		public int			MaxVerticalBreaks;
		public int			MaxHorizontalBreaks;
		public int			MinVerticalBreaks;
		public int			MinHorizontalBreaks;
		public int			CustomRule;
		public int			Twin1;
		public int			Twin2;
		public int			Twin3;
		public int			Twin4;
		public bool			Disable;
		public bool			Disjoint;
		public bool			TopHalf;
		public bool			BottomHalf;
		public bool			CenterLine;
		public bool			StemTop;
		public bool			StemBottom;
		public bool			StemRight;
		public bool			StemLeft;
		public bool			HoleTop;
		public bool			HoleBottom;
		public bool			HoleMiddle;
		public bool			HorizontalLine;
		public bool			VerticalLine;
		public bool			DiagonalRight;
		public bool			DiagonalLeft;
		public bool			DotTop;
		public bool			DotBottom;
		public bool			ZoneA;
		public bool			ZoneB;
		public bool			ZoneC;
		public bool			HasTwin;

		public MapItem()
		{
		}

		public override string ToString()
		{
			// The "000" format pads to three digits, so code 7 with description "seven" gives "007
			// : seven"; 1234 prints in full and -7 gives "-007".
			return CodeValue.ToString("000") + " : " + CodeDescription;
		}
	}//end of class
}
