/*
 * Groups the connected pixel elements of a scanned page into sections, rows within each section,
 * words within each row, and finally stacked pieces within each word, then works out reading order
 * and text. Callers fill ElementList and HashList and then call CalculateSections, CalculateRows,
 * CalculateWords, CalculateColumns and SetPrint in that order; each stage consumes or reads the
 * output of the one before. Sections and rows are built the same way: a seed element's box is
 * padded, and every remaining element that meets it is pulled in and used as a further seed until
 * none are left. Repeated merge passes then join groups that overlap or sit close, bounding boxes
 * are recomputed and groups are renumbered in top-to-bottom, left-to-right order. ToString joins
 * the chosen character codes into text, and the *Bitmap methods draw the boxes on an image.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using BRIRETO;
using static BRIRETO.Errors;

namespace BRIRETO
{
    /// <summary>
    /// Page
    /// </summary>
    public sealed class Page
    {
        /// <summary>
        /// Deleted is set on the lower-or-upper piece absorbed by a column merge, and elements with
        /// it are then removed from their word.
        /// </summary>
        public enum Element_Status : int { Parsed, Filtered, Deleted, Error};
        /// <summary>
        /// Merged marks the element that survived a column merge and now carries the combined
        /// matrix.
        /// </summary>
        public enum Element_Merge_Status : int { Normal, Merged};
        public enum Element_Processing : int { Item, Heading, Remove};

        #region PUBLIC MEMBERS

        /// <summary>
        /// These four totals are written only by CalculateCounts and stay 0 until it runs.
        /// </summary>
        public int SectionCount;
        public int RowCount;
        public int WordCount;
        public int ColumnCount;

        public Segment SG;
        public Mapping MP;

        #endregion

        #region PRIVATE MEMBERS

        private bool mDebug;
        /// <summary>
        /// Drawing helper used by the *Bitmap methods; each method sets its THICKNESS to 1 before
        /// drawing boxes.
        /// </summary>
        private BMP BM;
        private bool INVALID = true;
        private System.Collections.Hashtable mHashTable;
        /// <summary>
        /// Padding factors that scale an element's own size. With the default 1.5, an element 10
        /// pixels wide is searched 15 pixels past each side when grouping sections, and a row seed
        /// 20 pixels tall reaches 30 pixels left and right.
        /// </summary>
        private double mSectionHorizontalSpace = 1.5;
        private double mSectionVerticalSpace = 1.5;
        private double mRowHorizontalSpace = 1.5;
        private System.Collections.ArrayList mSectionList = new System.Collections.ArrayList();
        private System.Collections.ArrayList mElementList = new System.Collections.ArrayList();
        /// <summary>
        /// Share of a word's height used as its top and bottom margin. For a word 40 pixels tall,
        /// 0.14 * 40 = 5.6, which rounds to 6.
        /// </summary>
        private const decimal BORDER_MARGIN_PERCENT = 0.14M;

        #endregion

        #region CLASSES

        /// <summary>
        /// Section class
        ///   Node of Elements
        /// </summary>
        public class Section: IComparable
        {
            /// <summary>
            /// Deleted is set by MergeSections on absorbed sections before they are removed.
            /// Printed is set by SetPrintSection once a section has a PrintOrder.
            /// </summary>
            public enum Section_Status : int {Normal, Merged, Deleted, Printed};
            public int Width;
            public int Height;
            public Section_Status Status;
            public System.Collections.ArrayList RowList = new ArrayList();
            public System.Collections.ArrayList ElementList = new ArrayList();
            /// <summary>
            /// Stays -1 until CalculateSections assigns a number; ReAssignSectionNumbers later
            /// renumbers from 0 in reading order.
            /// </summary>
            public int SectionNumber = -1;
            public int PrintOrder = -1;
            public int X0 = -1;
            public int Y0 = -1;
            public int X1 = -1;
            public int Y1 = -1;
            public Section(int pSectionNumber)
            {
                RowList.Clear();
                ElementList.Clear();
                SectionNumber = pSectionNumber;
            }
            public Section(int pSectionNumber, int pX0, int pY0, int pX1, int pY1)
            {
                RowList.Clear();
                ElementList.Clear();
                SectionNumber = pSectionNumber;
                X0 = pX0; Y0 = pY0; X1 = pX1; Y1 = pY1;
            }
            public override string ToString()
            {
                return "Section " + SectionNumber.ToString() + "  [" + ElementList.Count.ToString() + "]";
            }
            /// <summary>
            /// Inclusive size: X0=10, X1=19 gives Width 10. A negative result from reversed bounds
            /// is flipped to positive.
            /// </summary>
            public void SetSize()
            {
                if (X0 == X1) Width = 1; else Width = X1-X0+1;
                if (Y0 == Y1) Height = 1; else Height = Y1-Y0+1;
                if (Width < 0) Width = Width * -1;
                if (Height < 0) Height = Height * -1;
            }
            /// <summary>
            /// Compares two Sections by their X and Y coordinates
            /// </summary>
            public int CompareTo(Object pSection)
            {
                // Used by the no-argument ArrayList.Sort. It orders by Y0 first (top rows first)
                // and then by X0 (left first); two sections with the same top-left corner compare
                // equal.
                Section tmpSection;
                tmpSection = (Section)pSection;

                if (tmpSection.Y0 == Y0 && tmpSection.X0 == X0) return 0;
                if (tmpSection.Y0 < Y0) return +1;
                if (tmpSection.Y0 > Y0) return -1;
                if (tmpSection.X0 < X0) return +1;
                if (tmpSection.X0 > X0) return -1;
                return 0;
            }
        }
        /// <summary>
        /// SectionSort Class
        /// </summary>
        public class SectionSort: IComparer
        {
            public enum SortOrder { SectionNumber, PrintOrder};
            private int SortType;

            /// <summary>
            /// The int is matched against SortOrder values. Any other value falls through the
            /// switch and sorts by SectionNumber.
            /// </summary>
            public SectionSort(int pSortOrder)
            {
                this.SortType = pSortOrder;
            }
            public int Compare(Object x, Object y)
            {
                switch (this.SortType)
                {
                    case (int)SortOrder.SectionNumber:
                        return ((Section)x).SectionNumber.CompareTo(((Section)y).SectionNumber);
                    case (int)SortOrder.PrintOrder:
                        return ((Section)x).PrintOrder.CompareTo(((Section)y).PrintOrder);
                }
                return ((Section)x).SectionNumber.CompareTo(((Section)y).SectionNumber);
            }
        }

        /// <summary>
        /// SectionRow class
        /// </summary>
        public class SectionRow: IComparable
        {
            public enum Row_Status : int {Normal, Merged, Deleted, Printed};
            public int Width;
            public int Height;
            /// <summary>
            /// Gap threshold found by CalcSpaceArray in CalculateWords. An element whose
            /// PrefixSpace is larger than this starts a new word.
            /// </summary>
            public int HalfSpace;
            /// <summary>
            /// Reset to 0 by SetPosition and then increased by the Position of every element in
            /// each horizontally overlapping pair.
            /// </summary>
            public int Position;
            public int AverageSpace;
            public Row_Status Status;
            public System.Collections.ArrayList ElementList = new ArrayList();
            public System.Collections.ArrayList WordList = new ArrayList();
            public int RowNumber = -1;
            public int PrintOrder = -1;
            public int X0 = -1;
            public int Y0 = -1;
            public int X1 = -1;
            public int Y1 = -1;

            public SectionRow(int pRowNumber)
            {
                this.RowNumber = pRowNumber;
                this.ElementList.Clear();
            }
            /// <summary>
            /// Determine positions of elements in a row
            /// </summary>
            public void SetPosition()
            {
                // Every ordered pair is checked, including each element with itself. An element
                // overlaps another horizontally when its right or left edge lies inside the
                // other's X range. If one of the pair lies wholly above the other, SetPositionX
                // marks the upper piece 1 and the lower piece 2; a self-pair never meets either
                // vertical test. For example, a mark at Y 0-2 over a stroke at Y 5-20 sharing X
                // columns gets 1 and the stroke gets 2. Elements with no stacked partner keep
                // their earlier Position, which is 0 by default.
                Position = 0;

                foreach (Element tmpElement in this.ElementList)
                {
                    foreach (Element tmpElement2 in this.ElementList)
                    {
                        if ((tmpElement.X1 >= tmpElement2.X0 && tmpElement.X1 <= tmpElement2.X1) || (tmpElement.X0 >= tmpElement2.X0 && tmpElement.X0 <= tmpElement2.X1))
                        { // Overlap X Position
                            if (tmpElement.Y1 < tmpElement2.Y0) this.SetPositionX(tmpElement, tmpElement2, 1); else if (tmpElement2.Y1 < tmpElement.Y0) this.SetPositionX(tmpElement, tmpElement2, +2);
                            // Increment Row position of Element
                            Position += tmpElement.Position;
                        }
                    }
                }
            }
            /// <summary>
            /// Set position of at least 2 elements next to each other
            /// </summary>
            /// <param name="pElement">Element 1</param>
            /// <param name="pElement2">Element 2</param>
            /// <param name="pPosition">Position Requested: 1=(Top on Bottom on 2) or 2=Vice-Versa</param>
            public void SetPositionX(Element pElement, Element pElement2, int pPosition)
            { // pPosition = 1 to set P1=TOP P2=BOTTOM, 2 to set P1=BOTTOM P2=TOP
                // Any pPosition other than 1 or 2 leaves both Position values unchanged but still
                // widens the shared X span below.
                if (pPosition == 1)
                {
                    pElement.Position  = 1;
                    pElement2.Position = 2;
                }
                if (pPosition == 2)
                {
                    pElement.Position  = 2;
                    pElement2.Position = 1;
                }

                // A PositionX0 or PositionX1 of 0 is treated as unset and seeded from the
                // element's own edges before widening.
                if (pElement.PositionX0 == 0) pElement.PositionX0 = pElement.X0;
                if (pElement.PositionX1 == 0) pElement.PositionX1 = pElement.X1;
                if (pElement2.PositionX0 == 0) pElement2.PositionX0 = pElement2.X0;
                if (pElement2.PositionX1 == 0) pElement2.PositionX1 = pElement2.X1;

                // Both elements end up with the union of their spans. For A at 10-14 and B at
                // 8-20, both get PositionX0 8 and PositionX1 20. SetPrefix uses this span, so a
                // stacked pair is measured as one unit.
                if (pElement.PositionX0 < pElement2.PositionX0) pElement2.PositionX0 = pElement.PositionX0;
                if (pElement2.PositionX0 < pElement.PositionX0) pElement.PositionX0 = pElement2.PositionX0;

                if (pElement.PositionX1 > pElement2.PositionX1) pElement2.PositionX1 = pElement.PositionX1;
                if (pElement2.PositionX1 > pElement.PositionX1) pElement.PositionX1 = pElement2.PositionX1;
            }
            /// <summary>
            /// Set the prefix for each element in a row relative to the 
            /// position of the previous element in pixels.
            /// </summary>
            public void SetPrefix()
            { // Set Prefix it up
                // ElementList must already be in X0 order, which ReCalculateRows and
                // CalculateWords ensure before calling. The first element's PrefixSpace is not
                // written, so it keeps its earlier value (0 on a new element).
                bool pFlag = true;
                int pPreviousX1 = 0;
                int pTemp = 0;

                foreach (Element tmpElement in this.ElementList)
                {
                    if (!pFlag)
                    {
                        pTemp = 0;
                        // The gap is the left edge minus the previous right edge, plus 1, and
                        // elements with a stacked partner use their shared span. A previous right
                        // edge at 20 and a left edge at 25 give 6. Overlapping neighbours give 0
                        // or a negative value, which CalculateWords leaves out of its histogram.
                        if (tmpElement.Position == 0) pTemp = tmpElement.X0 - pPreviousX1 + 1; else pTemp = tmpElement.PositionX0 - pPreviousX1 + 1;
                        // Gaps of 100 or more are stored as 99, so every value fits the 100-slot
                        // histogram in CalculateWords.
                        if (pTemp < 100) tmpElement.PrefixSpace = pTemp; else tmpElement.PrefixSpace = 99;
                    }
                    // The next gap is measured from this element's right edge, or from its shared
                    // stacked span when it has a Position.
                    if (tmpElement.Position == 0) pPreviousX1 = tmpElement.X1; else pPreviousX1 = tmpElement.PositionX1;
                    pFlag = false;
                }
            }
            /// <summary>
            /// Same inclusive sizing as Section.SetSize: X0=10, X1=19 gives Width 10.
            /// </summary>
            public void SetSize()
            {
                if (X0 == X1) Width = 1; else Width = X1-X0+1;
                if (Y0 == Y1) Height = 1; else Height = Y1-Y0+1;
                if (Width < 0) Width = Width * -1;
                if (Height < 0) Height = Height * -1;
            }
            /// <summary>
            /// Compares two SectionRows by their X and Y coordinates
            /// </summary>
            public int CompareTo(Object pSectionRow)
            {
                // Same order as Section: top first by Y0, then left first by X0.
                // ReAssignRowNumbers depends on this order.
                SectionRow tmpRow;
                tmpRow = (SectionRow)pSectionRow;

                if (tmpRow.Y0 == Y0 && tmpRow.X0 == X0) return 0;
                if (tmpRow.Y0 < Y0) return +1;
                if (tmpRow.Y0 > Y0) return -1;
                if (tmpRow.X0 < X0) return +1;
                if (tmpRow.X0 > X0) return -1;
                return 0;
            }
        }
        /// <summary>
        /// SectionRowSort class
        /// </summary>
        public class SectionRowSort: IComparer
        {
            public enum SortOrder { RowNumber, X0, PrintOrder};
            private int SortType;

            public SectionRowSort(int pSortOrder)
            {
                this.SortType = pSortOrder;
            }
            /// <summary>
            /// SortType values outside the enum fall back to RowNumber order.
            /// </summary>
            public int Compare(Object x, Object y)
            {
                switch (this.SortType)
                {
                    case (int)SortOrder.RowNumber:
                        return ((SectionRow)x).RowNumber.CompareTo(((SectionRow)y).RowNumber);
                    case (int)SortOrder.X0:
                        return ((SectionRow)x).X0.CompareTo(((SectionRow)y).X0);
                    case (int)SortOrder.PrintOrder:
                        return ((SectionRow)x).PrintOrder.CompareTo(((SectionRow)y).PrintOrder);
                }
                return ((SectionRow)x).RowNumber.CompareTo(((SectionRow)y).RowNumber);
            }
        }

        /// <summary>
        /// Class Word
        /// </summary>
        public class Word: IComparable
        {
            public enum Word_Status : int {Normal, Merged, Deleted, Printed};
            
            public int Width;
            public int Height;
            public int Margin;
            public int TopMargin;
            public int BottomMargin;
            /// <summary>
            /// Vertical midpoint set by SetZones and used to clear each element's TopHalf and
            /// BottomHalf flags.
            /// </summary>
            public int HalfwayPoint;
            /// <summary>
            /// ZoneAExists and ZoneCExists become true in SetZones when any element lacks the
            /// matching ZoneA or ZoneC flag.
            /// </summary>
            public bool ZoneAExists;
            /// <summary>
            /// Starts true; SetZones clears it when ZoneAExists or ZoneCExists was set.
            /// </summary>
            public bool ZoneBExists = true;
            public bool ZoneCExists;
            /// <summary>
            /// Set by SetZones from the CodeItem zone flags of elements whose map item has no twin.
            /// </summary>
            public bool AFlag;
            public bool BFlag;
            public bool CFlag;
            public Word_Status Status;
            public System.Collections.ArrayList ElementList = new ArrayList();
            public int WordNumber = -1;
            
            public int X0 = -1;
            public int Y0 = -1;
            public int X1 = -1;
            public int Y1 = -1;

            public Word(int pWordNumber)
            {
                this.WordNumber = pWordNumber;
                this.ElementList.Clear();
            }
            public void Process()
            {
                Analyze_Twins();
            }
            /// <summary>
            /// Adjust characters that HasTwin=True by analyzing other twins in the word
            /// and determining if which displayed character is upper or lower case.
            /// </summary>
            private void Analyze_Twins()
            {
                // Runs only for elements whose CodeItem has a twin. The rules are tried in order
                // and each ends with continue, so at most one applies to an element. Each rule
                // switches CodeTarget, CodeValue and NetworkType to the lower or upper candidate,
                // and only when that candidate's value is above 0. Any exception in the checks,
                // such as a null CodeItem, is swallowed and the element stays as it was.
                String tmpChar;

                // Adjust ZONE
                foreach (ElementX tmpElementX in this.ElementList)
                {
                    tmpChar = Convert.ToChar(tmpElementX.CodeValue).ToString();
                    try
                    {
                        if (tmpElementX.CodeItem.HasTwin)
                        { // ZONE determines lower
                            // The map item expects zone A, this element was not marked ZoneA, and
                            // the word has ZoneAExists set, so the lower-case candidate is used.
                            if (tmpElementX.CodeItem.ZoneA && !tmpElementX.ZoneA && this.ZoneAExists == true && tmpElementX.LowerCodeValue > 0)
                            { // Lowercase
                                tmpElementX.CodeTarget  = tmpElementX.LowerCodeTarget;
                                tmpElementX.CodeValue   = tmpElementX.LowerCodeValue;
                                tmpElementX.NetworkType = CaseType.LowerCase;
                                continue;
                            }
                            else if (ZoneBExists == true && AFlag == true && tmpElementX.NetworkType == CaseType.LowerCase && tmpElementX.UpperCodeValue > 0)
                            { // Uppercase
                                tmpElementX.CodeTarget  = tmpElementX.UpperCodeTarget;
                                tmpElementX.CodeValue   = tmpElementX.UpperCodeValue;
                                tmpElementX.NetworkType = CaseType.UpperCase;
                                continue;
                            }
                            else if (ZoneBExists == true && AFlag == false && tmpElementX.LowerCodeValue > 0)
                            { // Lowercase
                                tmpElementX.CodeTarget  = tmpElementX.LowerCodeTarget;
                                tmpElementX.CodeValue   = tmpElementX.LowerCodeValue;
                                tmpElementX.NetworkType = CaseType.LowerCase;
                                continue;
                            }
                            else if (this.ZoneAExists == false && this.ZoneCExists == true && tmpElementX.LowerCodeValue > 0)
                            {	// Lowercase
                                tmpElementX.CodeTarget  = tmpElementX.LowerCodeTarget;
                                tmpElementX.CodeValue   = tmpElementX.LowerCodeValue;
                                tmpElementX.NetworkType = CaseType.LowerCase;
                                continue;
                            }
                            else if (this.ZoneAExists == true && this.ZoneCExists == true && AFlag == false && tmpElementX.LowerCodeValue > 0)
                            { // Lowercase
                                tmpElementX.CodeTarget  = tmpElementX.LowerCodeTarget;
                                tmpElementX.CodeValue   = tmpElementX.LowerCodeValue;
                                tmpElementX.NetworkType = CaseType.LowerCase;
                                continue;
                            }
                            else if (this.ZoneAExists == true && this.ZoneCExists == true && tmpElementX.ZoneA == true && tmpElementX.NetworkType == CaseType.LowerCase && tmpElementX.UpperCodeValue > 0)
                            {	// Uppercase
                                tmpElementX.CodeTarget  = tmpElementX.UpperCodeTarget;
                                tmpElementX.CodeValue   = tmpElementX.UpperCodeValue;
                                tmpElementX.NetworkType = CaseType.UpperCase;
                                continue;
                            }
                            else if (this.ZoneAExists == true && this.ZoneCExists == false && tmpElementX.ZoneA == true && tmpElementX.NetworkType == CaseType.LowerCase && tmpElementX.UpperCodeValue > 0)
                            {	// Uppercase
                                tmpElementX.CodeTarget  = tmpElementX.UpperCodeTarget;
                                tmpElementX.CodeValue   = tmpElementX.UpperCodeValue;
                                tmpElementX.NetworkType = CaseType.UpperCase;
                                continue;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            /// <summary>
            /// Requires ZoneA and ZoneC on each element, set by CalculateColumnStatistics, and a
            /// non-null CodeItem; a null CodeItem throws here.
            /// </summary>
            public void SetZones()
            { 
                // Y0 plus half the inclusive height. Convert.ToInt32 on a decimal rounds halves to
                // even: Y0=100, Y1=139 gives 100 + 20 = 120, and Y1=140 gives 120.5, which becomes
                // 120.
                HalfwayPoint = Convert.ToInt32(Y0 + 0.5M * (Y1 - Y0 + 1));

                foreach (ElementX tmpElementX in this.ElementList)
                {
                    // These flags are only ever set to true here, so calling SetZones again keeps
                    // any earlier true results.
                    if (tmpElementX.ZoneA == false) this.ZoneAExists = true;
                    if (tmpElementX.ZoneC == false) this.ZoneCExists = true;
                    // Twin characters are left out, so AFlag, BFlag and CFlag come only from
                    // elements whose map item has no twin.
                    if (!tmpElementX.CodeItem.HasTwin)
                    { // Only if no twin
                        if (tmpElementX.CodeItem.ZoneA) this.AFlag = true;
                        if (tmpElementX.CodeItem.ZoneB) this.BFlag = true;
                        if (tmpElementX.CodeItem.ZoneC) this.CFlag = true;
                    }
                    // An element that starts above the midpoint loses BottomHalf, and one that
                    // ends below it loses TopHalf. An element spanning the midpoint loses both.
                    if (tmpElementX.Y0 < HalfwayPoint)
                        tmpElementX.BottomHalf = false;
                    if (tmpElementX.Y1 > HalfwayPoint)
                        tmpElementX.TopHalf = false;
                }

                // Zone B is kept only when no element set either of the other two flags.
                if (ZoneAExists || ZoneCExists) ZoneBExists = false;
            }
            /// <summary>
            /// Set the width and height of the Word
            /// </summary>
            public void SetSize()
            {
                // Same inclusive sizing as the other SetSize methods.
                if (X0 == X1) Width = 1; else Width = X1-X0+1;
                if (Y0 == Y1) Height = 1; else Height = Y1-Y0+1;
                if (Width < 0) Width = Width * -1;
                if (Height < 0) Height = Height * -1;
            }
            /// <summary>
            /// Matches by reference and returns the list position, or -1 when the element is not in
            /// this word.
            /// </summary>
            public int GetIndex(ElementX pCurrent)
            {
                for (int i = 0; i < ElementList.Count; i++)
                {
                    if (pCurrent == (ElementX)ElementList[i]) return i;
                }
                return -1;
            }
            /// <summary>
            /// Compares two Words by their X and Y coordinates
            /// </summary>
            public int CompareTo(Object pWord)
            {
                // Unlike Section, SectionRow and Element, this compares X0 before Y0, so sorting
                // words orders them left to right.
                Word tmpWord;
                tmpWord = (Word)pWord;

                if (tmpWord.Y0 == Y0 && tmpWord.X0 == X0) return 0;
                if (tmpWord.X0 < X0) return +1;
                if (tmpWord.X0 > X0) return -1;
                if (tmpWord.Y0 < Y0) return +1;
                if (tmpWord.Y0 > Y0) return -1;
                return 0;
            }
        }
        /// <summary>
        /// Word Sort class
        /// </summary>
        public class WordSort: IComparer
        {
            public enum SortOrder { WordNumber};
            private int SortType;

            public WordSort(int pSortOrder)
            {
                this.SortType = pSortOrder;
            }
            /// <summary>
            /// The only SortOrder is WordNumber, and any other value sorts the same way.
            /// </summary>
            public int Compare(Object x, Object y)
            {
                switch(this.SortType)
                {
                    case (int)SortOrder.WordNumber:
                        return ((Word)x).WordNumber.CompareTo(((Word)y).WordNumber);
                }
                return ((Word)x).WordNumber.CompareTo(((Word)y).WordNumber);
            }
        }

        /// <summary>
        /// Element class
        /// </summary>
        public class Element: IComparable
        {
            public int ID;
            /// <summary>
            /// Key into the page's hash table of pixel matrices. It starts equal to ID and is
            /// replaced by MergeMatrix with the key of the merged matrix.
            /// </summary>
            public int HashTableIndex;
            public int Starting_X, Starting_Y;
            public int X0,Y0,X1,Y1;
            public int Height,Width;
            public bool Dot,Block,Line;
            public int InnerSpaceHorizontalCount,InnerSpaceVerticalCount;
            public int BlackCount;
            public int BlackCountSample;
            public int PrefixSpace;
            /// <summary>
            /// 0 means no stacked partner, 1 the upper piece and 2 the lower piece, as set by
            /// SectionRow.SetPositionX.
            /// </summary>
            public int Position;
            /// <summary>
            /// Shared X span of a stacked group; 0 means unset and is seeded from X0 or X1 on first
            /// use.
            /// </summary>
            public int PositionX0;
            public int PositionX1;
            /// <summary>
            /// Heights of the upper and lower original matrices, recorded by MergeMatrix.
            /// </summary>
            public int TopMerge;
            public int BottomMerge;
            public Element_Merge_Status MergeStatus;
            public Element_Status Status;
            public Element_Processing Processing;

            public int SectionNumber = -1;
            public int RowNumber = -1;
            public int ColumnNumber = -1;
            /// <summary>
            /// Written by the GetClosest*Row helpers with the row they chose and the edge distance
            /// to it.
            /// </summary>
            public int AlternateSection = -1;
            public int AlternateRow = -1;
            public int AlternateMargin = -1;

            public Element()
            {
            }
            public Element(int pID, int pStarting_X, int pStarting_Y, int pX0, int pY0, int pX1, int pY1, int pRowNumber, int pColumnNumber, int pBlackCount, int pBlackCountSample)
            {
                // HashTableIndex starts equal to pID, so the hash table must hold each element's
                // matrix under its ID for MergeMatrix to find it. SetSize runs right after the
                // bounds are stored.
                ID = pID; HashTableIndex = pID; Starting_X = pStarting_X; Starting_Y = pStarting_Y; X0 = pX0; Y0 = pY0; X1 = pX1; Y1 = pY1; SetSize();
                this.RowNumber = pRowNumber; ColumnNumber = pColumnNumber; BlackCount = pBlackCount;
            }
            public void SetSize()
            {
                if (X0 == X1) Width = 1; else Width = X1-X0+1;
                if (Y0 == Y1) Height = 1; else Height = Y1-Y0+1;
                if (Width < 0) Width = Width * -1;
                if (Height < 0) Height = Height * -1;
            }
            /// <summary>
            /// Compares two Elements by their X and Y coordinates
            /// </summary>
            public int CompareTo(Object pElement)
            {
                // Orders top first by Y0, then left first by X0. ReCalculateSections,
                // MergeSections and ReCalculateWords sort by this order.
                Element pMyElement;

                pMyElement = (Element)pElement;

                if (pMyElement.Y0 == Y0 && pMyElement.X0 == X0) return 0;
                if (pMyElement.Y0 < Y0) return +1;
                if (pMyElement.Y0 > Y0) return -1;
                if (pMyElement.X0 < X0) return +1;
                if (pMyElement.X0 > X0) return -1;
                return 0;
            }
        }
        /// <summary>
        /// Element Sort class
        /// </summary>
        public class ElementSort: IComparer
        {
            public enum SortOrder { SectionNumber, RowNumber, ColumnNumber, X0};
            private int SortType;

            public ElementSort(int pSortOrder)
            {
                this.SortType = pSortOrder;
            }
            /// <summary>
            /// SortType values outside the enum fall back to RowNumber order.
            /// </summary>
            public int Compare(Object x, Object y)
            {
                switch(this.SortType)
                {
                    case (int)SortOrder.SectionNumber:
                        return ((Element)x).SectionNumber.CompareTo(((Element)y).SectionNumber);
                    case (int)SortOrder.RowNumber:
                        return ((Element)x).RowNumber.CompareTo(((Element)y).RowNumber);
                    case (int)SortOrder.ColumnNumber:
                        return ((Element)x).ColumnNumber.CompareTo(((Element)y).ColumnNumber);
                    case (int)SortOrder.X0:
                        return ((Element)x).X0.CompareTo(((Element)y).X0);
                }
                return ((Element)x).RowNumber.CompareTo(((Element)y).RowNumber);
            }
        }
        /// <summary>
        /// ElementX class
        /// </summary>
        public class ElementX: Element
        {
            /// <summary>
            /// Map item of the winning network, copied from one of the four candidate items by
            /// ProcessWinner.
            /// </summary>
            public MapItem CodeItem;
            public MapItem UpperItem;
            public MapItem LowerItem;
            public MapItem NumericItem;
            public MapItem SpecialItem;
            public bool TopHalf = true;
            public bool BottomHalf = true;
            public bool ZoneA;
            public bool ZoneB;
            public bool ZoneC;
            public string CodeChar = "";
            public int CodeTarget;
            public int CodeValue;
            /// <summary>
            /// Starts as AllCharacters and is set to the winning network by ProcessWinner or
            /// changed by Word.Analyze_Twins.
            /// </summary>
            public CaseType NetworkType = CaseType.AllCharacters;

            public string UpperCodeChar = "";
            public int UpperCodeTarget;
            public int UpperCodeValue;
            /// <summary>
            /// *Result2 is the score ProcessWinner compares, and *Ignore takes that network out of
            /// the running.
            /// </summary>
            public double UpperCodeResult;
            public double UpperCodeResult2;
            public bool UpperIgnore;

            public string LowerCodeChar = "";
            public int LowerCodeTarget;
            public int LowerCodeValue;
            public double LowerCodeResult;
            public double LowerCodeResult2;
            public bool LowerIgnore;

            public string NumericCodeChar = "";
            public int NumericCodeTarget;
            public int NumericCodeValue;
            public double NumericCodeResult;
            public double NumericCodeResult2;
            public bool NumericIgnore;

            public string SpecialCodeChar = "";
            public int SpecialCodeTarget;
            public int SpecialCodeValue;
            public double SpecialCodeResult;
            public double SpecialCodeResult2;
            public bool SpecialIgnore;

            public ElementX()
            {
            }
            public void Process()
            { // Calculate the highest results and set them to the chosen character
                this.ProcessWinner();
            }
            /// <summary>
            /// Reset the inactive result element so that a new element can be calculated
            /// </summary>
            public void ElementReset()
            { // Reset the inactive one to -1
                // Only when some other network has a positive score is the current winner's score
                // set to -1, so it loses the next comparison. With Upper 0.9 chosen and Lower 0.7,
                // Upper drops to -1 and Lower wins. If no other score is positive, nothing is
                // reset and the winner stays the same.
                if (this.NetworkType == CaseType.UpperCase && (this.LowerCodeResult2 > 0.0 || this.NumericCodeResult2 > 0.0 || this.SpecialCodeResult2 > 0.0))
                    this.UpperCodeResult2 = -1.0;
                else if (this.NetworkType == CaseType.LowerCase && (this.UpperCodeResult2 > 0.0 || this.NumericCodeResult2 > 0.0 || this.SpecialCodeResult2 > 0.0))
                    this.LowerCodeResult2 = -1.0;
                else if (this.NetworkType == CaseType.Numeric && (this.UpperCodeResult2 > 0.0 || this.LowerCodeResult2 > 0.0 || this.SpecialCodeResult2 > 0.0))
                    this.NumericCodeResult2 = -1.0;
                else if (this.NetworkType == CaseType.SpecialCharacters && (this.UpperCodeResult2 > 0.0 || this.LowerCodeResult2 > 0.0 || this.NumericCodeResult2 > 0.0))
                    this.SpecialCodeResult2 = -1.0;
                Process();	// With the updated data, recalculate the winner
            }
            private void ProcessWinner()
            {
                // Each branch needs its score to be at least every other score, so ties go to
                // Upper, then Lower, then Numeric, then Special. An ignored top score still blocks
                // the others: with Upper 0.9 ignored and Lower 0.5, no branch fires and the
                // earlier code values stay.
                if (UpperCodeResult2 >= LowerCodeResult2 && UpperCodeResult2 >= NumericCodeResult2 && UpperCodeResult2 >= SpecialCodeResult2 && !this.UpperIgnore)
                {	// Set it for use
                    CodeTarget = UpperCodeTarget;
                    CodeValue = UpperCodeValue;
                    CodeItem = UpperItem;
                    NetworkType = CaseType.UpperCase;
                    return;
                }
                else if (LowerCodeResult2 >= UpperCodeResult2 && LowerCodeResult2 >= NumericCodeResult2 && LowerCodeResult2 >= SpecialCodeResult2 && !this.LowerIgnore)
                {	// Set it for use
                    CodeTarget = LowerCodeTarget;
                    CodeValue = LowerCodeValue;
                    CodeItem = LowerItem;
                    NetworkType = CaseType.LowerCase;
                    return;
                }
                else if (NumericCodeResult2 >= UpperCodeResult2 && NumericCodeResult2 >= LowerCodeResult2 && NumericCodeResult2 >= SpecialCodeResult2 && !this.NumericIgnore)
                {	// Set it for use
                    CodeTarget = NumericCodeTarget;
                    CodeValue = NumericCodeValue;
                    CodeItem = NumericItem;
                    NetworkType = CaseType.Numeric;
                    return;
                }
                else if (SpecialCodeResult2 >= UpperCodeResult2 && SpecialCodeResult2 >= LowerCodeResult2 && SpecialCodeResult2 >= NumericCodeResult2 && !this.SpecialIgnore)
                {	// Set it for use
                    CodeTarget = SpecialCodeTarget;
                    CodeValue = SpecialCodeValue;
                    CodeItem = SpecialItem;
                    NetworkType = CaseType.SpecialCharacters;
                }
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Page class contructor
        /// </summary>
        public Page(int pZ)
        {
            // Throws unless pZ equals the current day of the month times the month number.
            // Segment's constructor passes exactly that product. The BMP helper is built with the
            // same product.
            if (pZ != (System.DateTime.Now.Day * System.DateTime.Now.Month))
                throw new GF_RegistrationException("Page is not registered");
            else
                INVALID = false;

            BM = new BMP(System.DateTime.Now.Day * System.DateTime.Now.Month);
            mSectionList.Clear();
            mElementList.Clear();
        }
        /// <summary>
        /// Page Initialize routine
        /// </summary>
        public void Initilialize()
        {
            // Clears through the properties, so lists swapped in by a caller are cleared as well.
            SectionList.Clear();
            ElementList.Clear();
        }
        /// <summary>
        /// CalculateSections
        /// This routine define Sections
        /// </summary>
        public bool CalculateSections()
        { // Seperate the rows out from the picture
            // Consumes mElementList: every element is moved into exactly one section, leaving the
            // list empty. pStartingPoints is the queue of elements whose padded boxes are still to
            // be searched. pLoop1 to pLoop3 are never set false, so each loop ends only through
            // its break.
            System.Collections.ArrayList pStartingPoints = new System.Collections.ArrayList();
            Section pSection;
            Element pElement;
            Element pElement2;

            bool pDone = false;
            bool pLoop1 = true;
            bool pLoop2 = true;
            bool pLoop3 = true;

            int pMaxCount = this.mElementList.Count;
            int pSectionNumber = -1;
            int pIndex = 0;
            int pX0 = 0;
            int pY0 = 0;
            int pX1 = 0;
            int pY1 = 0;

            this.DebugTime("GetSections [Start]:");

            this.mSectionList.Clear();
            pStartingPoints.Clear();

            try
            {
                while (pLoop1)
                { // Main Loop[for Sections]
                    pSectionNumber++;
                    // pMaxCount caps the number of sections at the element count plus one. The
                    // normal exit is an empty element list.
                    if (pSectionNumber > pMaxCount || this.mElementList.Count == 0) break;	// Quit and Ship

                    pSection = new Section(pSectionNumber);	// New Section
                    this.mSectionList.Add(pSection);

                    // The first remaining element seeds a new section and is removed from the
                    // list, so no later section can claim it.
                    pElement = (Element)this.mElementList[0]; // Grab the first item
                    pElement.SectionNumber = pSectionNumber;
                    pStartingPoints.Add(pElement);					// Add it to the Starting Points
                    pSection.ElementList.Add(pElement);	// Add it to the current Section List
                    this.mElementList.Remove(pElement);				// Delete it from the List

                    while (pLoop2)
                    {
                        // StartingPoint Loop[For Rows]

                        if (pStartingPoints.Count == 0) break;

                        // The oldest queued element is taken off the queue, and the scan of
                        // remaining elements restarts from index 0 for it.
                        pIndex = 0;
                        pElement = (Element)pStartingPoints[pIndex];
                        pStartingPoints.Remove(pElement);				// Remove it from the row
                        // The search box pads the element by 1.5 times its own width and height.
                        // X0=100 with width 10 gives pX0 = 100 - 15 = 85. Convert.ToInt32 rounds
                        // halves to even, so width 5 gives 7.5, which becomes 8.
                        pX0 = pElement.X0 - Convert.ToInt32(pElement.Width  * this.mSectionHorizontalSpace);
                        pY0 = pElement.Y0 - Convert.ToInt32(pElement.Height * this.mSectionVerticalSpace);
                        pX1 = pElement.X1 + Convert.ToInt32(pElement.Width  * this.mSectionHorizontalSpace);
                        pY1 = pElement.Y1 + Convert.ToInt32(pElement.Height * this.mSectionVerticalSpace);
                        // Only the near edges are clamped to 0. The far edges may pass the image
                        // size because they are used only in the overlap test.
                        if (pX0 < 0) pX0 = 0;
                        if (pY0 < 0) pY0 = 0;

                        while (pLoop3)
                        { // Row Loop[For Row Elements]
                            if (this.mElementList.Count == 0) break; // No More Elements to Assign

                            // pIndex is not advanced after a removal, because the next element
                            // shifts into the same slot.
                            pElement2 = (Element)this.mElementList[pIndex]; // Grab an Element to check

                            // Inclusive rectangle overlap: touching edges count as meeting the
                            // search box.
                            if ((pElement2.X1 >= pX0 && pElement2.X0 <= pX1 && pElement2.Y1 >= pY0 && pElement2.Y0 <= pY1))
                            {	// Consider merging it with the current Section
                                pDone = false;

                                // An element already queued is skipped and the scan moves on, so
                                // no element is queued twice.
                                foreach (Element pRowItem in pStartingPoints)
                                { // Check to see if it exists first
                                    if (pRowItem.ID == pElement2.ID) {pDone = true; break;}
                                }
                                if (!pDone) {
                                    pElement2.SectionNumber = pSectionNumber;
                                    pStartingPoints.Add(pElement2);
                                    pSection.ElementList.Add(pElement2);	// Add it to the current Section
                                    this.mElementList.Remove(pElement2);
                                }
                                else
                                {	// NOTE: If not added, move to next element
                                    pIndex++;
                                }
                            }
                            else
                            {
                                pIndex++;
                            }
                            // The scan for this seed ends when the index passes the shrinking
                            // list.
                            if (pIndex >= this.mElementList.Count) break;
                        }
                    }

                }
                // Merging runs before numbering so that the final numbers follow reading order
                // over the merged sections.
                MergeSections();
                ReAssignSectionNumbers();

                this.DebugTime("GetSections [Stop]:");

                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        private void MergeSections()
        { // Merge Sections(s) if possible
            // Passes repeat until one makes no merge. Each pass first recomputes the boxes and
            // re-sorts the sections. For every ordered pair of live sections, if any of the three
            // CompareSections rules holds, the second is marked Deleted and its elements are added
            // to the first. The first section's box grows only at the next pass, so later checks
            // in the same pass use its old box. Both orders of each pair are tested, because the
            // rules are not symmetric.
            bool pDone = true;

            if (this.mSectionList.Count == 0) return;

            do
            {
                pDone = false;
                ReCalculateSections();

                foreach (Section xpSection in this.mSectionList)
                {
                    if (xpSection.Status == Section.Section_Status.Deleted) continue;
                    foreach (Section xpSection2 in this.mSectionList)
                    {
                        // Self-pairs are skipped by number, which relies on CalculateSections
                        // having given each section a different number.
                        if (xpSection.SectionNumber == xpSection2.SectionNumber) continue;
                        if (xpSection.Status == Section.Section_Status.Deleted || xpSection2.Status == Section.Section_Status.Deleted) continue;
                        if (CompareSections1(xpSection, xpSection2) == true || CompareSections2(xpSection, xpSection2) == true || CompareSections3(xpSection, xpSection2) == true)
                        {	// If True, then this section should be merged with this one:
                            pDone = true;
                            xpSection2.Status = Section.Section_Status.Deleted;
                            for (int xIndex = 0; xIndex < xpSection2.ElementList.Count; xIndex++)
                            {
                                Element pElement = (Element)xpSection2.ElementList[xIndex];
                                xpSection.ElementList.Add(pElement);
                            }
                            // Keeps the absorbing section's elements in top-then-left order after
                            // the added ones are appended.
                            xpSection.ElementList.Sort();
                        }
                    }
                }
            } while (pDone);

            // Remove the sections with "Deleted" status:
            pDone = true;
            int pIndex  = 0;
            int pIndex2 = 0;
            int pIndex3 = this.mSectionList.Count;
            Section pSection;

            // Deleted sections are removed in place. The index advances only past kept sections,
            // because RemoveAt shifts the next one into the current slot.
            while (pDone)
            {
                if (pIndex >= this.mSectionList.Count) break;
                pSection = (Section)this.mSectionList[pIndex];
                if (pSection.Status == Section.Section_Status.Deleted)
                {
                    this.mSectionList.RemoveAt(pIndex);
                }
                else pIndex++;
                pIndex2++;
            }
            // Boxes are recomputed once more so that the final sort uses the merged bounds.
            ReCalculateSections();
            this.mSectionList.Sort();
        }
        private void ReCalculateSections()
        { // After sorting, recalculate the positions once again
            bool pFlag = true;
            int X0 = 0;
            int Y0 = 0;
            int X1 = 0;
            int Y1 = 0;

            if (this.mSectionList.Count == 0) return;

            // Sorting uses the boxes from the previous calculation. Each box is then rebuilt as
            // the union of its section's elements and sized with SetSize.
            this.mSectionList.Sort();

            foreach(Section m_section in this.mSectionList)
            {
                m_section.ElementList.Sort();
                pFlag = true;
                foreach(Element pElement in m_section.ElementList)
                { // Get the new boundaries of the element
                    if (pFlag)
                    {
                        // The first element seeds the bounds and each later one can only widen
                        // them. Elements at (5,5)-(9,9) and (12,3)-(20,8) give (5,3)-(20,9).
                        X0 = pElement.X0; Y0 = pElement.Y0; X1 = pElement.X1; Y1 = pElement.Y1;
                        pFlag = false;
                    }
                    else
                    {
                        if (pElement.X0 < X0) X0 = pElement.X0;
                        if (pElement.Y0 < Y0) Y0 = pElement.Y0;
                        if (pElement.X1 > X1) X1 = pElement.X1;
                        if (pElement.Y1 > Y1) Y1 = pElement.Y1;
                    }
                }
                // Assign the positions to the section
                m_section.X0 = X0; m_section.Y0 = Y0; m_section.X1 = X1; m_section.Y1 = Y1; m_section.SetSize();
            }
        }
        private void ReAssignSectionNumbers()
        { // We need to assign the numbers back in the right order
            // Numbers 0, 1, 2 and so on are given in top-then-left order. The list is then
            // re-sorted by those numbers, which leaves the same order but ties it to
            // SectionNumber.
            int pNumber = 0;

            this.mSectionList.Sort();

            foreach (Section m_section in this.mSectionList)
            {
                m_section.SectionNumber = pNumber++;
            }

            this.mSectionList.Sort(new SectionSort((int)SectionSort.SortOrder.SectionNumber));
        }
        /// <summary>
        /// Return a bitmap with Sections
        /// </summary>
        public Bitmap SectionBitmap(Bitmap pBitmap)
        {
            // NewBitmap refers to the same Bitmap object as pBitmap, so the boxes are drawn onto
            // the caller's image and that same object is returned.
            Bitmap NewBitmap = pBitmap;

            foreach (Section pSection in this.mSectionList)
            {
                BM.THICKNESS = 1;
                // Each section's corner points are passed to BM.SetSquare.
                BM.SetSquare(ref NewBitmap, pSection.X0, pSection.Y0, pSection.X1, pSection.Y1);
            }

            return NewBitmap;
        }
        /// <summary>
        /// Compare the section Rows to see if they overlap and proceed to merge them if so:
        /// </summary>
        private bool CompareSections1(Section pSection, Section pSection2)
        {	// Overlaps
            // True when pSection2 lies within pSection's X span and meets it vertically, or lies
            // within its Y span and meets it horizontally. In order, the five clauses are: fully
            // inside; inside in X with its top within pSection's Y range; inside in X and
            // straddling pSection's top edge; inside in Y with its left edge within the X range;
            // inside in Y and straddling pSection's left edge.
            if ((pSection2.X0 >= pSection.X0 && pSection2.Y0 >= pSection.Y0 && pSection2.X1 <= pSection.X1 && pSection2.Y1 <= pSection.Y1)
                ||
                (pSection2.X0 >= pSection.X0 && pSection2.X1 <= pSection.X1 && pSection2.Y0 >= pSection.Y0 && pSection2.Y0 <= pSection.Y1)
                ||
                (pSection2.X0 >= pSection.X0 && pSection2.X1 <= pSection.X1 && pSection2.Y0 <= pSection.Y0 && pSection2.Y1 >= pSection.Y0)
                ||
                (pSection2.Y0 >= pSection.Y0 && pSection2.Y1 <= pSection.Y1 && pSection2.X0 >= pSection.X0 && pSection2.X0 <= pSection.X1)
                ||
                (pSection2.Y0 >= pSection.Y0 && pSection2.Y1 <= pSection.Y1 && pSection2.X0 <= pSection.X0 && pSection2.X1 >= pSection.X0))
            {
                return true;
            }
            return false;
        }
        private bool CompareSections2(Section pSection, Section pSection2)
        {	// They are to the right of each other
            // Applies only when the two overlap vertically and pSection2 starts to the right of
            // pSection. They merge when the gap is less than 1.5 times the larger per-section
            // average element height from GetSectionWidthAverage. With averages 20 and 30, the
            // limit is 45, so a gap of 40 merges.
            int pDistance = 0;
            int pSectionWidthAverage = 0;
            if ((pSection2.Y0 <= pSection.Y1 && pSection2.Y1 >= pSection.Y0) && pSection2.X0 > pSection.X1)
            {	// Check to see if they are close together
                pDistance = pSection2.X0 - pSection.X1 + 1;

                pSectionWidthAverage = GetSectionWidthAverage(pSection, pSection2);
                if (pDistance < Convert.ToInt32(pSectionWidthAverage * 1.5)) return true;
            }
            return false;
        }
        private bool CompareSections3(Section pSection, Section pSection2)
        { // Are they close together so they are one continuation?
            int pDistanceX=0;
            int pDistanceX2=0;
            int pDistanceY=0;
            int pDistanceY2=0;
            int pAreaX=0;
            int pAreaMax=0;

            try
            {
                // No Crossovers
                if (pSection2.X0 > pSection.X1 || pSection2.X1 < pSection.X0 || pSection2.Y0 > pSection.Y1 || pSection2.Y1 < pSection.Y0) return false;

                // Each value is how far pSection2 sticks out past pSection on that side, and 0
                // when it does not.
                if (pSection2.X1 > pSection.X1) pDistanceX = pSection2.X1 - pSection.X1;
                if (pSection2.X0 < pSection.X0) pDistanceX2 = pSection.X0 - pSection2.X0;
                if (pSection2.Y0 < pSection.Y0) pDistanceY = pSection.Y0 - pSection2.Y0;
                if (pSection2.Y1 > pSection.Y1) pDistanceY2 = pSection2.Y1 - pSection.Y1;

                // Overhang on left or right is multiplied by pSection2.Width, and on top or bottom
                // by its Height. For a 100x50 pSection2 the limit is 10% of 5000, which is 500;
                // sticking out 4 pixels on the right gives 100*4 = 400 and merges. Full
                // containment gives 0 and is rejected; CompareSections1 covers that case.
                pAreaX = (pSection2.Width * pDistanceX2) + (pSection2.Width * pDistanceX) + (pSection2.Height * pDistanceY)  + (pSection2.Height * pDistanceY2);
                pAreaMax = Convert.ToInt32(0.1 * (pSection2.Width * pSection2.Height));
                if (pAreaX == 0 || pAreaMax == 0) return false;
                if (pAreaX <= pAreaMax) return true;
            }
            catch (Exception)
            {
                // Any exception, such as an integer overflow, means no merge.
                return false;
            }
            return false;
        }
        /// <summary>
        /// Not Used.
        /// </summary>
        private bool CompareSections4(Section pSection, Section pSection2)
        {	// In the middle: Small island with nothing around, But close
            // Applies only when pSection2 holds one element, lies wholly above pSection and sits
            // within its X span. The gap is then measured from pSection's right edge.
            int pDistance = 0;
            int pSectionWidthAverage = 0;
            if (pSection2.Y1 < pSection.Y0 &&  pSection2.X0 >= pSection.X0 && pSection2.X1 <= pSection.X1 && pSection2.ElementList.Count == 1)
            {	// Check to see if they are close together
                pDistance = pSection2.X0 - pSection.X1 + 1;

                pSectionWidthAverage = GetSectionWidthAverage(pSection, pSection2);
                if (pDistance < Convert.ToInt32(pSectionWidthAverage * 1.5)) return true;
            }
            return false;
        }
        /// <summary>
        /// Get the width average of two sections
        /// </summary>
        private int GetSectionWidthAverage(Section pSection, Section pSection2)
        { 
            // Averages element Height, not Width, over each section and returns the larger of the
            // two averages. The division is an integer division and truncates: heights 10 and 13
            // give 23/2 = 11. A section with no elements throws DivideByZeroException.
            int pTotalW = 0;
            int pCountW = 0;
            int pSectionWidthAverage = 0;
            int pSectionWidthAverage2 = 0;
            int pSectionWidthAverageercentage = 0;

            foreach (Element xpElement in pSection.ElementList)
            {
                pTotalW += xpElement.Height;
                pCountW++;
            }
            pSectionWidthAverage = Convert.ToInt32(pTotalW / pCountW);

            pTotalW = 0; pCountW = 0;
            foreach (Element xpElement in pSection2.ElementList)
            {
                pTotalW += xpElement.Height;
                pCountW++;
            }
            pSectionWidthAverage2 = Convert.ToInt32(pTotalW / pCountW);

            if (pSectionWidthAverage >= pSectionWidthAverage2) pSectionWidthAverageercentage = pSectionWidthAverage; else pSectionWidthAverageercentage = pSectionWidthAverage2;

           return pSectionWidthAverageercentage;
        }
        /// <summary>
        /// Get the Section to begin the row calculations:
        /// </summary>
        private bool GetSection(int pSectionNumber, ref Section pSection)
        {
            // Linear search by SectionNumber. When no section has that number, pSection is set to
            // null and false is returned.
            bool pFound = false;
            Section pReturnValue = null;

            foreach (Section m_section in this.mSectionList)
            {
                if (m_section.SectionNumber == pSectionNumber)
                {
                    pReturnValue = m_section;
                    pFound = true;
                    break;
                }
            }
            pSection = pReturnValue;
            return pFound;
        }

        /// <summary>
        /// CalculateRows routine
        /// </summary>
        public bool CalculateRows()
        {
            // For each section, this uses the same seed-and-grow grouping as CalculateSections,
            // but the search box is padded only sideways and keeps the element's own Y range, so
            // only elements at overlapping heights join a row. It consumes each section's
            // ElementList, leaving the elements in RowList. Sorting by X0 first makes each row's
            // seed the left-most remaining element.
            SectionRow pRow;
            ArrayList pStartingPoints = new ArrayList();
            Element pElement;
            Element pElement2;

            bool pDone = false;
            bool pLoop1 = true;
            bool pLoop2 = true;
            bool pLoop3 = true;

            int pMaxCount = 0;
            int pRowNumber = -1;
            int pIndex = 0;
            int pX0 = 0;
            int pY0 = 0;
            int pX1 = 0;
            int pY1 = 0;
            int pTemp = 0;

            DebugTime("GetRows [Start]:");

            pStartingPoints.Clear();

            try
            {
                foreach (Section m_section in this.mSectionList)
                {	// Loop through all the sections

                    m_section.RowList.Clear();

                    pMaxCount = m_section.ElementList.Count;
                    m_section.ElementList.Sort(new ElementSort((int)ElementSort.SortOrder.X0)); //  Sort elements by X0 
                    // Row numbers restart at 0 in every section.
                    pRowNumber = -1;

                    while (pLoop1)
                    { // Main Loop[for Rows]
                        pRowNumber++;
                        // Caps the row count at the section's element count plus one; the normal
                        // exit is an empty element list.
                        if (pRowNumber > pMaxCount || m_section.ElementList.Count == 0) break;	// Quit and Ship

                        pRow = new SectionRow(pRowNumber);	// New Row
                        pElement = (Element)m_section.ElementList[0]; // Grab the first item
                        pElement.RowNumber = pRowNumber;
                        m_section.RowList.Add(pRow);

                        pStartingPoints.Add(pElement);					// Add it to the Starting Points
                        pRow.ElementList.Add(pElement);	// Add it to the current Rows List
                        m_section.ElementList.Remove(pElement);			// Delete it from the List

                        while (pLoop2)
                        {	// StartingPoint Loop[For Words]
                            if (pStartingPoints.Count == 0) break;

                            pIndex = 0;
                            pElement = (Element)pStartingPoints[pIndex];

                            // The horizontal reach uses the larger of the element's height and
                            // width. An element 8 wide and 20 tall gives 20 * 1.5 = 30, so the box
                            // runs from X0-30 to X1+30.
                            if (pElement.Height > pElement.Width) pTemp = pElement.Height; else pTemp = pElement.Width;

                            pX0 = pElement.X0 - Convert.ToInt32(pTemp * mRowHorizontalSpace);
                            pY0 = pElement.Y0;
                            pX1 = pElement.X1 + Convert.ToInt32(pTemp * mRowHorizontalSpace);
                            pY1 = pElement.Y1;
                            pStartingPoints.Remove(pElement);				// Remove it from the row

                            // The scan restarts from index 0 for each queued element. A removal
                            // leaves pIndex in place because the list shifts down.
                            pIndex = 0;

                            while (pLoop3)
                            { // Word Loop[For Word Elements]
                                if (m_section.ElementList.Count == 0 || pIndex >= m_section.ElementList.Count) break; // No More Elements to Assign

                                pElement2 = (Element)m_section.ElementList[pIndex]; // Grab an Element to check

                                if (pElement2.X1 >= pX0 && pElement2.X0 <= pX1 && pElement2.Y1 >= pY0 && pElement2.Y0 <= pY1)
                                { // Consider merging it with the current Row
                                    pDone = false;

                                    foreach (Element pRowItem in pStartingPoints)
                                    { // Check to see if it exists first
                                        if (pRowItem.ID == pElement2.ID) {pDone = true; break;}
                                    }
                                    if (!pDone) {
                                        pElement2.RowNumber = pRowNumber;
                                        pStartingPoints.Add(pElement2);	
                                        pRow.ElementList.Add(pElement2);	// Add it to the current Row
                                        m_section.ElementList.Remove(pElement2);
                                    }
                                    else
                                    { // NOTE: If not added, move to next word
                                        pIndex++;
                                    }
                                }
                                else
                                {
                                    pIndex++;
                                }
                            }
                        }
                    }
                    // Rows are merged, recomputed, renumbered and finally sorted top-then-left
                    // before the next section is handled.
                    MergeRows(m_section);	// Merge if acceptable.. way faster this procedure!
                    ReCalculateRows(m_section);
                    ReAssignRowNumbers(m_section);
                    m_section.RowList.Sort();
                }
                DebugTime("GetRows [Stop]:");
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        private bool MergeRows(Section pSection)
        {
            // Like MergeSections, but every pass first recomputes row boxes and renumbers rows, so
            // the self-pair check by RowNumber sees unique numbers. ReCalculateRows also runs
            // after each merge, so later checks in the same pass see the grown box. Passes repeat
            // until none merges. Deleted rows are then removed, and the list is recomputed and
            // sorted.
            bool pDone = true;
            Element pElement;
            SectionRow pRow;

            try
            {	// Merge Rows
                if (pSection.RowList.Count == 0) return false;

                do
                {
                    pDone = false;
                    this.ReCalculateRows(pSection);
                    this.ReAssignRowNumbers(pSection);

                    foreach (SectionRow xpRow in pSection.RowList)
                    {
                        if (xpRow.Status == SectionRow.Row_Status.Deleted) continue;
                        foreach (SectionRow xpRow2 in pSection.RowList)
                        {
                            if (xpRow.RowNumber == xpRow2.RowNumber) continue;
                            if (xpRow.Status == SectionRow.Row_Status.Deleted || xpRow2.Status == SectionRow.Row_Status.Deleted) continue;
                            if (this.CompareRows1(pSection, xpRow, xpRow2) == true || this.CompareRows2(pSection, xpRow, xpRow2) == true || this.CompareRows3(pSection, xpRow, xpRow2) == true)
                            {	// If True, then this Row should be merged with this one:
                                pDone = true;
                                xpRow2.Status = SectionRow.Row_Status.Deleted;
                                for (int xIndex = 0; xIndex < xpRow2.ElementList.Count; xIndex++)
                                {
                                    pElement = (Element)xpRow2.ElementList[xIndex];
                                    xpRow.ElementList.Add(pElement);
                                }
                                xpRow.ElementList.Sort();
                                this.ReCalculateRows(pSection);
                            }
                        }
                    }
                } while (pDone);

                pDone = true;
                int pIndex  = 0;
                int pIndex2 = 0;
                int pIndex3 = pSection.RowList.Count;

                // Removal stops at the original row count or at the end of the shrinking list,
                // whichever comes first. The index advances only past rows that are kept.
                while (pDone)
                {
                    if (pIndex2 >= pIndex3 || pIndex >= pSection.RowList.Count) break;
                    pRow = (SectionRow)pSection.RowList[pIndex];
                    if (pRow.Status == SectionRow.Row_Status.Deleted)
                    {
                        pSection.RowList.RemoveAt(pIndex);
                    }
                    else pIndex++;
                    pIndex2++;
                }
                this.ReCalculateRows(pSection);
                pSection.RowList.Sort();
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        private bool MergeRows2(Section pSection)
        { // This one is considering two rows and merging columns, but is reversed: The bottom sets the rule
            // Uses only CompareRows3 and neither recomputes boxes nor renumbers inside the loop,
            // so merged rows keep their old boxes until the final ReCalculateRows. Every merge
            // deletes one row, so the passes end.
            bool pDone = true;
            Element pElement;
            SectionRow pRow;

            try
            {	// Merge Rows
                if (pSection.RowList.Count == 0) return false;

                do
                {
                    pDone = false;
                    foreach (SectionRow xpRow in pSection.RowList)
                    {
                        if (xpRow.Status == SectionRow.Row_Status.Deleted) continue;
                        foreach (SectionRow xpRow2 in pSection.RowList)
                        {
                            if (xpRow.RowNumber == xpRow2.RowNumber) continue;
                            if (xpRow.Status == SectionRow.Row_Status.Deleted || xpRow2.Status == SectionRow.Row_Status.Deleted) continue;
                            if (CompareRows3(pSection, xpRow, xpRow2))
                            {	// If True, then this Row should be merged with this one:
                                pDone = true;
                                xpRow2.Status = SectionRow.Row_Status.Deleted;
                                for (int xIndex = 0; xIndex < xpRow2.ElementList.Count; xIndex++)
                                {
                                    pElement = (Element)xpRow2.ElementList[xIndex];
                                    xpRow.ElementList.Add(pElement);
                                }
                                xpRow.ElementList.Sort();
                            }
                        }
                    }
                } while (pDone);

                pDone = true;
                int pIndex  = 0;
                int pIndex2 = 0;
                int pIndex3 = pSection.RowList.Count;

                while (pDone)
                {
                    if (pIndex2 >= pIndex3 || pIndex >= pSection.RowList.Count) break;
                    pRow = (SectionRow)pSection.RowList[pIndex];
                    if (pRow.Status == SectionRow.Row_Status.Deleted)
                    {
                        pSection.RowList.RemoveAt(pIndex);
                    }
                    else pIndex++;
                    pIndex2++;
                }
                this.ReCalculateRows(pSection);
                pSection.RowList.Sort();
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        /// <summary>
        /// Recalculate Rows in this Pass Section
        /// </summary>
        private bool ReCalculateRows(Section pSection)
        { // After sorting, recalculate the positions once again
            bool pFlag = true;
            int X0 = 0;
            int Y0 = 0;
            int X1 = 0;
            int Y1 = 0;

            // The guard checks the page's section list, not this section's rows. An empty RowList
            // simply runs the loop zero times.
            if (this.mSectionList.Count == 0) return true;

            try
            {
                foreach (SectionRow m_row in pSection.RowList)
                {
                    pFlag = true;
                    foreach (Element m_element in m_row.ElementList)
                    { // Get the new boundaries of the element
                        if (pFlag)
                        {
                            X0 = m_element.X0; Y0 = m_element.Y0; X1 = m_element.X1; Y1 = m_element.Y1;
                            pFlag = false;
                        } 
                        else 
                        {
                            if (m_element.X0 < X0) X0 = m_element.X0;
                            if (m_element.Y0 < Y0) Y0 = m_element.Y0;
                            if (m_element.X1 > X1) X1 = m_element.X1;
                            if (m_element.Y1 > Y1) Y1 = m_element.Y1;
                        }
                    }
                    // Assign the positions to the section
                    m_row.X0 = X0; m_row.Y0 = Y0; m_row.X1 = X1; m_row.Y1 = Y1; m_row.SetSize();
                    // The order matters: SetPosition needs the new box, and SetPrefix needs both
                    // X0 order and the shared spans that SetPosition writes.
                    m_row.ElementList.Sort(new ElementSort((int)ElementSort.SortOrder.X0));
                    m_row.SetPosition();
                    m_row.SetPrefix();
                }
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        private bool ReAssignRowNumbers(Section pSection)
        { // We need to assign the numbers back in the right order
            // An empty row list returns false. Otherwise rows are numbered 0 upward in
            // top-then-left order and left in that order.
            int pNumber = 0;

            if (pSection.RowList.Count == 0)
            {
                return false;
            }

            pSection.RowList.Sort();

            foreach (SectionRow m_row in pSection.RowList)
            {
                m_row.RowNumber = pNumber++;
            }

            pSection.RowList.Sort(new SectionRowSort((int)SectionRowSort.SortOrder.RowNumber));

            return true;
        }
        /// <summary>
        /// Return a bitmap with Sections
        /// </summary>
        public Bitmap RowBitmap(Bitmap pBitmap)
        {
            // Draws on the caller's bitmap: each section's box in pink, then each of its rows with
            // BM.SetSquare's other overload.
            BM.THICKNESS = 1;

            Bitmap NewBitmap = pBitmap;

            foreach (Section pSection in this.mSectionList)
            {
                BM.SetSquare(ref NewBitmap, pSection.X0, pSection.Y0, pSection.X1, pSection.Y1, Color.Pink);

                foreach (SectionRow pRow in pSection.RowList)
                {
                    BM.SetSquare(ref NewBitmap, pRow.X0, pRow.Y0, pRow.X1, pRow.Y1);
                }
            }

            return NewBitmap;
        }
        /// <summary>
        /// Compares two Rows to see if one is inside the other
        /// </summary>
        private bool CompareRows1(Section pSection, SectionRow pRow, SectionRow pRow2)
        { // Row is inside of Row2
            Element pMyElement;
            int pNewRow = -1;

            // Applies only to a single-element row lying wholly inside pRow's box. It merges only
            // if, among all rows that contain that element, GetClosestInsideRow picks pRow, so an
            // element inside several rows goes to the one with the nearest matching edge. As a
            // side effect this writes the element's AlternateRow and AlternateMargin.
            if (pRow2.X0 >= pRow.X0 && pRow2.X1 <= pRow.X1 && pRow2.Y0 >= pRow.Y0 && pRow2.Y1 <= pRow.Y1 && pRow2.ElementList.Count == 1)
            { // Row2s only element is within this Row
                pMyElement = (Element)pRow2.ElementList[0];
                pNewRow = this.GetClosestInsideRow(pSection, pRow2, pMyElement);
                if (pNewRow == pRow.RowNumber) return true;
            }

            return false;
        }
        private bool CompareRows2(Section pSection, SectionRow pRow, SectionRow pRow2)
        { // At least 1 pixel of Row2s element is within Row
            Element pMyElement;
            int pNewRow = -1;

            // Same as CompareRows1 for a single-element row that only overlaps pRow's box, using
            // GetClosestOnRow over every row the element meets.
            if ((pRow2.X0 <= pRow.X1 && pRow2.X1 >= pRow.X0) && pRow2.Y0 <= pRow.Y1 && pRow2.Y1 >= pRow.Y0 && pRow2.ElementList.Count == 1)
            { // Row2s only element is within this Row
                pMyElement = (Element)pRow2.ElementList[0];
                pNewRow = this.GetClosestOnRow(pSection, pRow2, pMyElement);

                if (pNewRow == pRow.RowNumber) return true;
            }

            return false;
        }
        private bool CompareRows3(Section pSection, SectionRow pRow, SectionRow pRow2)
        { // Is above and really close
            int pHeightAverage = 0;

            // Applies only when pRow2's single element lies within pRow's X span and wholly above
            // it. It merges when pRow2 ends at most 15% of the tallest element height above pRow's
            // top. With a tallest height of 40 the allowance is 6, so for pRow.Y0 = 100, pRow2.Y1
            // must be 94 to 99. With a height of 10, 1.5 rounds to 2.
            if ((pRow2.X0 >= pRow.X0 && pRow2.X1 <= pRow.X1) && pRow2.Y1 < pRow.Y0 && pRow2.ElementList.Count == 1)
            { //  pRow2 element is to the left and within pRow
                pHeightAverage = this.GetRowHeightMaximum(pRow, pRow2);
                if (pRow2.Y1 >= pRow.Y0 - Convert.ToInt32(pHeightAverage * 0.15f)) return true;
            }

            return false;
        }
        /// <summary>
        /// These three return false whatever their arguments.
        /// </summary>
        private bool CompareRows1_Disabled(SectionRow pRow, SectionRow pRow2)
        {
            return false;
        }
        private bool CompareRows3_Disabled(Section p, SectionRow pRow, SectionRow pRow2)
        {
            return false;
        }
        private bool CompareRows4_Disabled(SectionRow pRow, SectionRow pRow2)
        {
            try
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        private int GetClosestOutsideRow(Section pSection, SectionRow pRow, Element pElement)
        {
            // Among the other rows whose X span contains the element and which lie wholly below
            // it, this picks the row with the smallest GetClosestRowElement distance. Because the
            // test is <=, a tie goes to the later row in the list. The pick is recorded in
            // AlternateRow and AlternateMargin, and -1 is returned when no row qualifies.
            int pDistance = -1;
            int pDistanceSaved = -1;
            int pReturnValue = -1;

            foreach (SectionRow pRow0 in pSection.RowList)
            {
                if (pRow0.RowNumber != pRow.RowNumber && (pElement.X0 >= pRow0.X0 && pElement.X1 <= pRow0.X1) && pElement.Y1 < pRow0.Y0)
                {
                    pDistance = this.GetClosestRowElement(pRow0, pElement);
                    if (pDistance <= pDistanceSaved || pDistanceSaved < 0)
                    {
                        pDistanceSaved = pDistance;
                        pElement.AlternateRow = pRow0.RowNumber;
                        pElement.AlternateMargin = pDistanceSaved;
                        pReturnValue = pRow0.RowNumber;
                    }
                }
            }
            return pReturnValue;
        }
        private int GetClosestOnRow(Section pSection, SectionRow pRow, Element pElement)
        {
            // Same as GetClosestOutsideRow, but the candidates are the other rows whose box meets
            // the element anywhere.
            int pDistance = -1;
            int pDistanceSaved = -1;
            int pReturnValue = -1;

            foreach (SectionRow pRow0 in pSection.RowList)
            {
                if (pRow0.RowNumber != pRow.RowNumber && (pElement.X0 <= pRow0.X1 && pElement.X1 >= pRow0.X0) && pElement.Y0 <= pRow0.Y1 && pElement.Y1 >= pRow0.Y0)
                {
                    pDistance = this.GetClosestRowElement(pRow0, pElement);
                    if (pDistance <= pDistanceSaved || pDistanceSaved < 0)
                    {
                        pDistanceSaved = pDistance;
                        pElement.AlternateRow = pRow0.RowNumber;
                        pElement.AlternateMargin = pDistanceSaved;
                        pReturnValue = pRow0.RowNumber;
                    }
                }
            }
            return pReturnValue;
        }
        private int GetClosestInsideRow(Section pSection, SectionRow pRow, Element pElement)
        {
            // Same as GetClosestOutsideRow, but the candidates are the other rows whose box fully
            // contains the element.
            int pDistance = -1;
            int pDistanceSaved = -1;
            int pReturnValue = -1;

            foreach (SectionRow pRow0 in pSection.RowList)
            {
                if (pRow0.RowNumber != pRow.RowNumber && (pElement.X0 >= pRow0.X0 && pElement.X1 <= pRow0.X1) && pElement.Y0 >= pRow0.Y0 && pElement.Y1 <= pRow0.Y1)
                {
                    pDistance = this.GetClosestRowElement(pRow0, pElement);
                    if (pDistance <= pDistanceSaved || pDistanceSaved < 0)
                    {
                        pDistanceSaved = pDistance;
                        pElement.AlternateRow = pRow0.RowNumber;
                        pElement.AlternateMargin = pDistance;
                        pReturnValue = pRow0.RowNumber;
                    }
                }
            }
            return pReturnValue;
        }
        private int GetClosestRowElement(SectionRow pRow, Element pElement)
        {
            // For each element of the row, takes the smallest absolute difference between matching
            // edges (left with left, right with right, top with top, bottom with bottom), and
            // returns the smallest such value over the row. Element X 10-20, Y 5-15 against X
            // 12-30, Y 40-60 gives differences 2, 10, 35 and 45, so 2. An empty row returns -1.
            Element pElement1 = pElement;
            int pDistanceSaved = -1;
            int pTemp1 = -1;
            int pTemp2 = -1;
            int pTemp3 = -1;
            int pDistanceX0 = -1;
            int pDistanceX1 = -1;
            int pDistanceY0 = -1;
            int pDistanceY1 = -1;

            foreach (Element pElement0 in pRow.ElementList)
            {
                if (pElement0.X0 >= pElement1.X0) pDistanceX0 = pElement0.X0 - pElement1.X0; else pDistanceX0 = pElement1.X0 - pElement0.X0;
                if (pElement0.X1 >= pElement1.X1) pDistanceX1 = pElement0.X1 - pElement1.X1; else pDistanceX1 = pElement1.X1 - pElement0.X1;
                if (pElement0.Y0 >= pElement1.Y0) pDistanceY0 = pElement0.Y0 - pElement1.Y0; else pDistanceY0 = pElement1.Y0 - pElement0.Y0;
                if (pElement0.Y1 >= pElement1.Y1) pDistanceY1 = pElement0.Y1 - pElement1.Y1; else pDistanceY1 = pElement1.Y1 - pElement0.Y1;

                if (pDistanceX0 < pDistanceX1) pTemp1 = pDistanceX0; else pTemp1 = pDistanceX1;
                if (pDistanceY0 < pDistanceY1) pTemp2 = pDistanceY0; else pTemp2 = pDistanceY1;
                if (pTemp1 < pTemp2) pTemp3 = pTemp1; else pTemp3 = pTemp2;
                if (pTemp3 <= pDistanceSaved || pDistanceSaved < 0)
                {
                    pDistanceSaved = pTemp3;
                }
            }

            return pDistanceSaved;
        }
        /// <summary>
        /// Determines the maximum height of the rows
        /// </summary>
        private int GetRowHeightMaximum(SectionRow pSectionRow, SectionRow pSectionRow2)
        { 
            // Tallest element across both rows; -1 when both are empty.
            int pMaxHeight = -1;
            int pMaxHeight2 = -1;
           
            foreach (Element xpElement in pSectionRow.ElementList)
            {
                if (xpElement.Height > pMaxHeight) pMaxHeight = xpElement.Height;
            }
            foreach (Element xpElement in pSectionRow2.ElementList)
            {
                if (xpElement.Height > pMaxHeight2) pMaxHeight2 = xpElement.Height;
            }

            if (pMaxHeight2 > pMaxHeight) return pMaxHeight2;
            return pMaxHeight;
        }
        private int GetRowWidthAverage(SectionRow pSectionRow, SectionRow pSectionRow2)
        {
            // Larger of the two rows' average element widths, using truncating integer division.
            // An empty row throws DivideByZeroException.
            int pTotalW = 0;
            int pCountW = 0;
            int pRowWidthAverage = 0;
            int pRowWidthAverage2 = 0;
            int pRowWidthAveragePercentage = 0;

            foreach (Element xpElement in pSectionRow.ElementList)
            {
                pTotalW += xpElement.Width;
                pCountW++;
            }
            pRowWidthAverage = Convert.ToInt32(pTotalW/pCountW);

            pTotalW = 0; pCountW = 0;
            foreach (Element xpElement in pSectionRow2.ElementList)
            {
                pTotalW += xpElement.Width;
                pCountW++;
            }
            pRowWidthAverage2 = Convert.ToInt32(pTotalW/pCountW);

            if (pRowWidthAverage >= pRowWidthAverage2) pRowWidthAveragePercentage = pRowWidthAverage; else pRowWidthAveragePercentage = pRowWidthAverage2;

            return pRowWidthAveragePercentage;
        }

        /// <summary>
        /// CalculateWords 
        /// </summary>
        public bool CalculateWords()
        { 
            // For each row, elements are put in X0 order, stacked pieces and gaps are refreshed, a
            // histogram of gaps gives the row's HalfSpace, and any gap larger than that starts a
            // new word. Each row element is copied into a new ElementX for its word, and the row's
            // own Element list is left as it is.
            const int MAXLEN = 100;

            ElementX pElementX;
            Word pWord;
            ArrayList pStartingPoints = new ArrayList();
            // One histogram buffer is reused across rows and cleared before each one.
            int[] pSpaceArray = new int[MAXLEN];
            // Numbers given here are provisional; ReAssignWordNumbers renumbers each row's words
            // from 0.
            int pWordNumber = 0;

            try
            {
                DebugTime("GetWords [Start]:");
                pStartingPoints.Clear();

                foreach (Section xpSection in this.mSectionList)
                {	// Loop through all the sections
                      foreach (SectionRow  xpRow in xpSection.RowList)
                      {	// Loop through all the rows
                          xpRow.ElementList.Sort(new ElementSort((int)ElementSort.SortOrder.X0));	// Sort by X0 
                          xpRow.SetPosition();
                          xpRow.SetPrefix();

                            // Find the Half Space
                          CalcSpaceArray("CLEAR", ref pSpaceArray);
                          foreach (Element xpElement in xpRow.ElementList)
                          {
                             // Only gaps from 1 to 99 are counted, which leaves out the first
                             // element's 0 and overlaps. Lower stacked pieces (Position 2) are
                             // skipped so that a stacked pair adds one gap.
                             if (xpElement.PrefixSpace > 0 && xpElement.PrefixSpace < MAXLEN && xpElement.Position <= 1) 
                                pSpaceArray[xpElement.PrefixSpace]++;
                          }
                          xpRow.HalfSpace = CalcSpaceArray("GET", ref pSpaceArray);

                            // Add to word
                            pWord = new Word(pWordNumber);
                            foreach (Element pElement in xpRow.ElementList)
                            {
                                // The word built so far is stored and a new one begun. The
                                // post-increment gives the new word the current counter value.
                                if (pElement.PrefixSpace > xpRow.HalfSpace)
                                {
                                    xpRow.WordList.Add(pWord);
                                    pWord = new Word(pWordNumber++);
                                }
                                pElementX = AssignElement(pElement);
                                pWord.ElementList.Add(pElementX);
                            }
                            // The last word is added unless it is already in the list; Contains
                            // finds it by reference.
                            if (!xpRow.WordList.Contains(pWord)) xpRow.WordList.Add(pWord);
                            // Boxes come first, because both the renumbering sort and the margin
                            // statistics read them.
                            ReCalculateWords(xpRow.WordList);
                            ReAssignWordNumbers(xpRow.WordList);
                            CalculateWordStatistics(xpRow.WordList);
                       }
                }
                DebugTime("GetWords [Stop]:");
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        private ElementX AssignElement(Element pElement)
        { // Make it into an element
            // Copies geometry, counts, gaps, stacking and status into a fresh ElementX. TopMerge,
            // BottomMerge and the Alternate* fields keep their defaults.
            ElementX pElementX = new ElementX();
            pElementX.ID = pElement.ID;
            pElementX.HashTableIndex = pElement.HashTableIndex;
            pElementX.Starting_X = pElement.Starting_X;
            pElementX.Starting_Y = pElement.Starting_Y;
            pElementX.X0 = pElement.X0;
            pElementX.Y0 = pElement.Y0;
            pElementX.X1 = pElement.X1;
            pElementX.Y1 = pElement.Y1;
            pElementX.Height = pElement.Height;
            pElementX.Width = pElement.Width;
            pElementX.SectionNumber = pElement.SectionNumber;
            pElementX.RowNumber = pElement.RowNumber;
            pElementX.ColumnNumber = pElement.ColumnNumber;
            pElementX.Dot = pElement.Dot;
            pElementX.Block = pElement.Block;
            pElementX.Line = pElement.Line;
            pElementX.InnerSpaceHorizontalCount = pElement.InnerSpaceHorizontalCount;
            pElementX.InnerSpaceVerticalCount = pElement.InnerSpaceVerticalCount;
            pElementX.BlackCount = pElement.BlackCount;
            pElementX.BlackCountSample = pElement.BlackCountSample;
            pElementX.PrefixSpace = pElement.PrefixSpace;
            pElementX.Position = pElement.Position;
            pElementX.PositionX0 = pElement.PositionX0;
            pElementX.PositionX1 = pElement.PositionX1;
            pElementX.MergeStatus = pElement.MergeStatus;
            pElementX.Status = pElement.Status;
            pElementX.Processing = pElement.Processing;

            return pElementX;
        }
        private bool ReCalculateWords(System.Collections.ArrayList pList)
        { // After sorting, recalculate the positions once again
            // Each word's box becomes the union of its elements, and its elements are re-sorted
            // top-then-left. ReAssignColumnNumbers later puts them back in X0 order.
            bool pFlag = true;
            int X0 = 0;
            int Y0 = 0;
            int X1 = 0;
            int Y1 = 0;

            if (pList.Count == 0) return true;

            try
            {
                foreach (Word m_word in pList)
                {
                    pFlag = true;
                    foreach (Element m_element in m_word.ElementList)
                    { // Get the new boundaries of the element
                        if (pFlag)
                        {
                            X0 = m_element.X0; Y0 = m_element.Y0; X1 = m_element.X1; Y1 = m_element.Y1;
                            pFlag = false;
                        }
                        else
                        {
                            if (m_element.X0 < X0) X0 = m_element.X0;
                            if (m_element.Y0 < Y0) Y0 = m_element.Y0;
                            if (m_element.X1 > X1) X1 = m_element.X1;
                            if (m_element.Y1 > Y1) Y1 = m_element.Y1;
                        }
                    }
                    // Assign the positions to the section
                    m_word.X0 = X0; m_word.Y0 = Y0; m_word.X1 = X1; m_word.Y1 = Y1; m_word.SetSize();
                    m_word.ElementList.Sort();
                }
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        private bool ReAssignWordNumbers(ArrayList pList)
        { // We need to assign the numbers back in the right order
            // Word.CompareTo orders by X0 first, so each row's words are numbered left to right
            // from 0.
            int pNumber = 0;

            if (pList.Count == 0) return false;

            pList.Sort();

            foreach (Word m_word in pList)
            {
                m_word.WordNumber = pNumber++;
            }

            pList.Sort(new WordSort((int)WordSort.SortOrder.WordNumber));

            return true;
        }
        private bool CalculateWordStatistics(ArrayList pList)
        {
            if (pList.Count == 0) return false;

            foreach (Word pWord in pList)
            {
                // The margin is 14% of the word's height, rounded half away from zero: height 40
                // gives 5.6, which becomes 6, so TopMargin = Y0 + 6 and BottomMargin = Y1 - 6.
                pWord.Margin = Convert.ToInt32(this.Rounder(pWord.Height * BORDER_MARGIN_PERCENT));
                pWord.TopMargin = pWord.Y0 + pWord.Margin;
                pWord.BottomMargin = pWord.Y1 - pWord.Margin;
            }

            return true;
        }
        /// <summary>
        /// Return a bitmap with Words
        /// </summary>
        public Bitmap WordBitmap(Bitmap pBitmap)
        {
            // Draws every word's box onto the caller's bitmap.
            BM.THICKNESS = 1;

            Bitmap NewBitmap = pBitmap;

            foreach (Section pSection in mSectionList)
            {
                foreach (SectionRow pRow in pSection.RowList)
                {
                    foreach (Word pWord in pRow.WordList)
                    {
                        BM.SetSquare(ref NewBitmap, pWord.X0, pWord.Y0, pWord.X1, pWord.Y1);
                    }
                }
            }

            return NewBitmap;
        }

        public bool CalculateColumns()
        {
            // Requires CalculateWords to have run, because the zone pass reads each word's
            // margins. The upward pass, the downward pass and the zone flags run in that order.
            DebugTime("CalculateColumns [Start]:");
            CalculateColumnsTop();
            CalculateColumnsBottom();
            CalculateColumnStatistics();
            DebugTime("CalculateColumns [Stop]:");

            return true;
        }
        public bool CalculateColumnsTop()
        {
            // For each upper piece (Position 1), any live lower piece in the same word that lies
            // wholly below it is merged in when an edge of the upper piece falls inside the lower
            // piece's X span. The upper piece keeps the combined matrix and box, and the lower
            // piece is marked Deleted. An upper piece wider than the lower one on both sides fails
            // the edge test, for example upper 10-30 over lower 15-20. Deleted pieces are then
            // removed and the remaining ones numbered by X0.
            try
            {
                foreach (Section pSection in mSectionList)
                {
                    foreach (SectionRow pRow in pSection.RowList)
                    {
                        foreach (Word pWord in pRow.WordList)
                        {
                            foreach (ElementX pElementX in pWord.ElementList)
                            {
                                if (pElementX.Position == 1)
                                {
                                    foreach (ElementX pElementX2 in pWord.ElementList)
                                    {
                                        if (pElementX2.Position == 2 && pElementX2.Status != Element_Status.Deleted && pElementX2.Y0 > pElementX.Y1)
                                        {
                                            if ((pElementX.X1 >= pElementX2.X0 && pElementX.X1 <= pElementX2.X1) || (pElementX.X0 >= pElementX2.X0 && pElementX.X0 <= pElementX2.X1))
                                            {
                                                MergeMatrix(pElementX, pElementX2);
                                                pElementX.MergeStatus = Element_Merge_Status.Merged;
                                                pElementX2.Status = Element_Status.Deleted;
                                            }
                                        }
                                    }
                                }
                            }

                            bool pDone = true;
                            Element pElement;
                            int pIndex = 0;
                            int pIndex2 = 0;
                            int pIndex3 = pWord.ElementList.Count;

                            // Removal loop bounded by the word's original element count. The index
                            // advances only past kept elements.
                            while (pDone)
                            {
                                if (pIndex2 >= pIndex3 || pIndex >= pWord.ElementList.Count) break;
                                pElement = (Element)pWord.ElementList[pIndex];
                                if (pElement.Status == Element_Status.Deleted)
                                {
                                    pWord.ElementList.RemoveAt(pIndex);
                                }
                                else pIndex++;
                                pIndex2++;
                            }
                            // Reassign Element Numbers
                            ReAssignColumnNumbers(pWord.ElementList);
                        }
                    }
                }
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        public bool CalculateColumnsBottom()
        { // Merge the lower half matrix with the upper half matrix
            // Mirror of CalculateColumnsTop, testing the lower piece's edges against the upper
            // piece's span. This catches pairs the first pass missed: for upper 10-30 over lower
            // 15-20, the lower edge 20 lies in 10..30, so they merge here, with the lower piece
            // kept and passed to MergeMatrix first.
            try
            {
                foreach (Section pSection in mSectionList)
                {
                    foreach (SectionRow pRow in pSection.RowList)
                    {
                        foreach (Word pWord in pRow.WordList)
                        {
                            foreach (ElementX pElementX in pWord.ElementList)
                            {
                                if (pElementX.Position == 2)
                                {
                                    foreach (ElementX pElementX2 in pWord.ElementList)
                                    {
                                        if (pElementX2.Position == 1 && pElementX2.Status != Element_Status.Deleted && pElementX2.Y1 < pElementX.Y0)
                                        {
                                            if ((pElementX.X1 >= pElementX2.X0 && pElementX.X1 <= pElementX2.X1) || (pElementX.X0 >= pElementX2.X0 && pElementX.X0 <= pElementX2.X1))
                                            {
                                                MergeMatrix(pElementX, pElementX2);
                                                pElementX.MergeStatus = Element_Merge_Status.Merged;
                                                pElementX2.Status = Element_Status.Deleted;
                                            }
                                        }
                                    }
                                }
                            }
                            bool pDone = true;
                            Element pElement;
                            int pIndex = 0;
                            int pIndex2 = 0;
                            int pIndex3 = pWord.ElementList.Count;

                            while (pDone)
                            {
                                if (pIndex2 >= pIndex3 || pIndex >= pWord.ElementList.Count) break;
                                pElement = (Element)pWord.ElementList[pIndex];
                                if (pElement.Status == Element_Status.Deleted)
                                {
                                    pWord.ElementList.RemoveAt(pIndex);
                                }
                                else pIndex++;
                                pIndex2++;
                            }
                            // Reassign Element Numbers
                            ReAssignColumnNumbers(pWord.ElementList);
                        }
                    }
                }
                return true;
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        private bool ReAssignColumnNumbers(ArrayList pList)
        { // We need to assign the numbers back in the right order
            // The list is sorted by X0, numbered from 0, and re-sorted by those numbers, so it
            // ends in X0 order with ColumnNumber 0 to n-1.
            int pNumber = 0;

            if (pList.Count == 0) return false;

            pList.Sort(new ElementSort((int)ElementSort.SortOrder.X0));

            foreach (Element pElement in pList)
            {
                pElement.ColumnNumber = pNumber++;
            }

            pList.Sort(new ElementSort((int)ElementSort.SortOrder.ColumnNumber));

            return true;
        }
        private void CalculateColumnStatistics()
        {
            try
            {
                foreach (Section pSection in mSectionList)
                {
                    foreach (SectionRow pRow in pSection.RowList)
                    {
                        foreach (Word pWord in pRow.WordList)
                        {
                            foreach (ElementX pElement in pWord.ElementList)
                            {
                                // An element reaching within the top margin gets ZoneA, and one
                                // reaching the bottom margin gets ZoneC. For a word with Y0=100
                                // and margin 6, TopMargin is 106, so an element starting at 104 is
                                // marked ZoneA. These flags are only ever set to true.
                                if (pElement.Y0 <= pWord.TopMargin) pElement.ZoneA = true;
                                if (pElement.Y1 >= pWord.BottomMargin) pElement.ZoneC = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e) {String msg = "Segment(1): " + e.Message; throw new GF_Exception(msg);}
        }
        /// <summary>
        /// Return a bitmap with Columns
        /// </summary>
        public Bitmap ColumnBitmap(Bitmap pBitmap)
        {
            // Draws each word's box in pink and then each of its elements' boxes onto the caller's
            // bitmap.
            BM.THICKNESS = 1;

            Bitmap NewBitmap = pBitmap;

            foreach (Section pSection in mSectionList)
            {
                foreach (SectionRow pRow in pSection.RowList)
                {
                    foreach (Word pWord in pRow.WordList)
                    {
                        BM.SetSquare(ref NewBitmap, pWord.X0, pWord.Y0, pWord.X1, pWord.Y1, Color.Pink);
                        foreach (Element pElement in pWord.ElementList)
                        {
                            BM.SetSquare(ref NewBitmap, pElement.X0, pElement.Y0, pElement.X1, pElement.Y1);
                        }
                    }
                }
            }

            return NewBitmap;
        }

        /// <summary>
        /// Builds a single pixel matrix covering both pieces and stores it under a new hash key
        /// equal to the table's current count. This assumes the existing keys are 0..count-1;
        /// Hashtable.Add throws if the key is already taken. The first element is rewritten to
        /// cover both pieces, and TopMerge and BottomMerge keep the heights of the piece that lay
        /// higher and the one that lay lower, whichever was passed first.
        /// </summary>
        private void MergeMatrix(Element pTopElement, Element pBottomElement)
        {
            Character pCharacter = new Character(0);

            int NX0 = pTopElement.X0;
            int NY0 = pTopElement.Y0;
            int NX1 = pTopElement.X1;
            int NY1 = pTopElement.Y1;

            if (pBottomElement.X0 < NX0) NX0 = pBottomElement.X0;
            if (pBottomElement.Y0 < NY0) NY0 = pBottomElement.Y0;
            if (pBottomElement.X1 > NX1) NX1 = pBottomElement.X1;
            if (pBottomElement.Y1 > NY1) NY1 = pBottomElement.Y1;

            // The new matrix covers the inclusive union box: X spans 10-19 and 12-25 give a width
            // of 25 - 10 + 1 = 16.
            Vector NewSourceMatrix = new Vector( (NX1 - NX0 + 1)  , (NY1 - NY0 + 1) );

            // Both original matrices are read from the hash table. The Hashtable indexer returns
            // null for a missing key, which then throws at OriginalMatrix.
            HashValue pValue0 = (HashValue)this.mHashTable[pTopElement.HashTableIndex];
            HashValue pValue1 = (HashValue)this.mHashTable[pBottomElement.HashTableIndex];
            Vector pTopMatrix = pValue0.OriginalMatrix;
            Vector pBottomMatrix = pValue1.OriginalMatrix;

            MergeMatrix2(ref NewSourceMatrix, pTopMatrix, NX0, NX1, NY0, NY1, pTopElement.X0, pTopElement.X1, pTopElement.Y0, pTopElement.Y1);
            MergeMatrix2(ref NewSourceMatrix, pBottomMatrix, NX0, NX1, NY0, NY1, pBottomElement.X0, pBottomElement.X1, pBottomElement.Y0, pBottomElement.Y1);

            pCharacter.ProcessSample(NewSourceMatrix);
            HashValue pValue = new HashValue(); 
            pValue.OriginalMatrix = NewSourceMatrix;
            pValue.SampleMatrix = pCharacter.BreakSampleMatrix("");
            pValue.ThinnedMatrix = pCharacter.ThinnedMatrix;

            int pCount = this.mHashTable.Count;
            // Computed before the element's bounds are overwritten below.
            bool pFirstOnTop = pTopElement.Y0 <= pBottomElement.Y0;

            this.mHashTable.Add(pCount, pValue);

            pTopElement.HashTableIndex = pCount;
            pTopElement.BlackCountSample = pCharacter.BlackCount(pValue.SampleMatrix);
            // The pixel counts of the two pieces are added together. BlackCountSample is recounted
            // from the new sample matrix. The absorbed piece's hash entry stays in the table.
            pTopElement.BlackCount = pTopElement.BlackCount + pBottomElement.BlackCount;
            pTopElement.X0 = NX0;
            pTopElement.Y0 = NY0;
            pTopElement.X1 = NX1;
            pTopElement.Y1 = NY1;
            pTopElement.TopMerge = pFirstOnTop ? pTopMatrix.Height : pBottomMatrix.Height;
            pTopElement.BottomMerge = pFirstOnTop ? pBottomMatrix.Height : pTopMatrix.Height;
            pTopElement.SetSize();
        }
        /// <summary>
        /// MergeMatrix2
        /// </summary>
        private void MergeMatrix2(ref Vector pSourceMatrix,Vector pMergeMatrix, int pA1, int pA2, int pB1, int pB2, int pX1, int pX2, int pY1, int pY2)  
        { // Set the Offsets
            // The offset places the piece inside the union box: a union left edge of 10 and a
            // piece left edge of 12 give offset 2. Each set pixel (x, y) of the piece is copied to
            // (x + offset, y + offset), and existing pixels are never cleared, so the two pieces
            // combine.
            int pOffsetX = System.Math.Abs(pA1 - pX1);
            int pOffsetX2 = System.Math.Abs(pA2 - pX2);
            int pOffsetY = System.Math.Abs(pB1 - pY1);
            int pOffsetY2 = System.Math.Abs(pB2 = pY2);
            
            // Inclusive piece size, e.g. X 12 to 25 gives width 14.
            int pWidth = System.Math.Abs(pX2 - pX1 + 1);
            int pHeight = System.Math.Abs(pY2 - pY1 + 1);

            for (int x = 0; x < pWidth; x++)
            {
                for (int y = 0; y < pHeight; y++)
                {
                    if (pMergeMatrix.GetIndexPixel(x, y))
                        pSourceMatrix.SetIndexPixel(x + pOffsetX, y + pOffsetY, true);
                }
            }
        }

        public void SetPrint()
        {
            // Sections are ordered before rows. Printed status is never reset, so a second call
            // finds nothing new and keeps the earlier PrintOrder values.
            SetPrintSection();
            SetPrintRows();
        }
        /// <summary>
        /// SetPrintSection routine
        /// </summary>
        private void SetPrintSection()
        { // Arrange the sections according to your position on the page
            // Each round takes the top-most unprinted section, moves left to the left-most section
            // beside it, marks that one Printed and gives it the next PrintOrder. The rounds are
            // capped at the section count plus one, and the list is finally sorted by PrintOrder.
            Section tmpSection = new Section(-1);
            int tmpCount = mSectionList.Count;
            int tmpCount2 = 0;
            bool tmpFound = true;
            int tmpCount3 = 0;

            if (mSectionList.Count == 0) return;

            do
            {    
                tmpSection = this.GetPrintTopSection(ref tmpFound);

                if (tmpFound)
                {
                    tmpSection = this.GetPrintLeftSection(tmpSection);

                    tmpSection.Status = Section.Section_Status.Printed;
                    tmpSection.PrintOrder = tmpCount3++;
                }
                tmpCount2++;

               
            } while (tmpFound && tmpCount2 <= tmpCount);

            mSectionList.Sort(new SectionSort((int)SectionSort.SortOrder.PrintOrder));
        }
        /// <summary>
        /// GetPrintTopSection
        /// </summary>
        private Section GetPrintTopSection(ref bool pFound)
        { // Assign the PrintOrder field to the Sections in the order they are printed with this algorithm
            // Picks the unprinted section with the smallest Y0. On equal Y0, the candidate whose
            // Y1 is at least the current pick's replaces it, so the one reaching lower wins, and
            // later in the list on a full tie. When none is left, pFound is false and a
            // placeholder Section(-1) is returned.
            Section pSection = new Section(-1);
            int pY0 = -1;
            int pY1 = -1;

            pFound = false;
            foreach (Section tmpSection in mSectionList)
            { // Loop through the sectionlist for Y0(min)
                if (tmpSection.Status != Section.Section_Status.Printed)
                { // If the section has yet been set
                    if (pY0 < 0 || pY0 >= tmpSection.Y0)
                        if (pY0 != tmpSection.Y0 || pY1 <= tmpSection.Y1)
                        {
                            pY0 = tmpSection.Y0;
                            pY1 = tmpSection.Y1;
                            pSection = tmpSection;
                            pFound = true;
                        }
                }
            }
            return pSection;
        }
        /// <summary>
        /// GetPrintLeftSection routine
        /// </summary>
        private Section GetPrintLeftSection(Section pSection)
        { // Assign the PrintOrder field to the Sections in the order they are printed with this algorithm
            // Keeps moving to any unprinted section that overlaps the current one vertically and
            // lies wholly to its left. pX0 holds the Y0 of the last pick and is never reset, so
            // every pick after the first must start higher than the one before; this also ends the
            // loop. Sections are told apart by SectionNumber.
            Section pMaxSection = pSection;
            int pX0 = -1;
            bool pLoop = true;

            while (pLoop)
            {
                pLoop = false;

                foreach (Section tmpSection in mSectionList)
                { // Loop through the sectionlist for the leftmost Section on the bottom row (by Y0(start))
                    if (tmpSection.Status != Section.Section_Status.Printed && tmpSection.SectionNumber != pMaxSection.SectionNumber)
                    { // They must at least intersect with the current Section
                        if (tmpSection.Y0 <= pMaxSection.Y1 && tmpSection.Y1 >= pMaxSection.Y0 && tmpSection.X1 < pMaxSection.X0)
                        { // Top of the Section stays under the bottom element
                            if (pX0 < 0 || pX0 > tmpSection.Y0)
                            {
                                pMaxSection = tmpSection;
                                pX0 = pMaxSection.Y0;
                                pLoop = true;
                            }
                        }
                    }
                }
            }
            return pMaxSection;
        }
        /// <summary>
        /// SetPrintRows routine
        /// </summary>
        private void SetPrintRows()
        { // Arrange the Rows within the sections 
            // Each section's rows get a PrintOrder and are then sorted by it.
            foreach (Section xpSection in mSectionList)
            {
                this.SetPrintSectionRows(xpSection);
                xpSection.RowList.Sort(new SectionRowSort((int)SectionRowSort.SortOrder.PrintOrder));
            }
        }
        private void SetPrintSectionRows(Section pSection)
        { // Assign the PrintOrder field to the Sections in the order they are printed with this algorithm
            // Same round structure as SetPrintSection, applied to one section's rows and capped at
            // the row count plus one.
            SectionRow pMinRow = new SectionRow(-1);
            int pMaxCount = pSection.RowList.Count;
            int pMaxCount2 = 0;
            bool pFound = true;
            int pCount = 0;

            if (pSection.RowList.Count == 0) return;

            do
            {    
                pMinRow = this.GetPrintTopRow(pSection, ref pFound);
                if (pFound)
                {
                    pMinRow = this.GetPrintLeftRow(pSection, pMinRow);
                    pMinRow.Status = SectionRow.Row_Status.Printed;
                    pMinRow.PrintOrder = pCount++;
                }
                pMaxCount2++;
            } while (pFound && pMaxCount2 <= pMaxCount);
        }
        private SectionRow GetPrintTopRow(Section pSection, ref bool pFound)
        { // Assign the PrintOrder field to the Sections in the order they are printed with this algorithm
            // The strict > means an equal Y0 never replaces the pick, so the first row in the list
            // with the smallest Y0 wins. When none is left, pFound is false and a placeholder row
            // is returned.
            SectionRow pRow = new SectionRow(-1);
            int pY0 = -1;
            int pY1 = -1;
            
            pFound = false;
            foreach (SectionRow tmpRow in pSection.RowList)
            { // Loop through the sectionlist for Y0(min)
                if (tmpRow.Status != SectionRow.Row_Status.Printed)
                { // If the section has yet been set
                    if (pY0 < 0 || pY0 > tmpRow.Y0)
                    {
                        if (pY0 != tmpRow.Y0 || pY1 <= tmpRow.Y1)
                        {
                            pY0 = tmpRow.Y0;
                            pY1 = tmpRow.Y1;
                            pRow = tmpRow;
                            pFound = true;
                        }
                    }
                }
            }
            return pRow;
        }
        private SectionRow GetPrintLeftRow(Section pSection, SectionRow pRow)
        { // Assign the PrintOrder field to the Sections in the order they are printed with this algorithm
            // In each pass, the first unprinted row that overlaps the current one vertically and
            // starts to its left is taken. A later row in the same pass replaces it only if it
            // starts higher. Every pick has a smaller X0 than the one before, so the passes end.
            SectionRow pMaxRow = pRow;
            bool pLoop = true;
            bool pFirst = true;

            while (pLoop)
            {
                pLoop = false;
                pFirst = true;

                foreach (SectionRow tmpRow in pSection.RowList)
                { // Loop through the RowList for the leftmost Section on the bottom row (by Y0(start))
                    if (tmpRow.Status != SectionRow.Row_Status.Printed && tmpRow.RowNumber != pMaxRow.RowNumber)
                    { // They must at least intersect with the current Section
                        if (tmpRow.Y0 <= pMaxRow.Y1 && tmpRow.Y1 >= pMaxRow.Y0 && tmpRow.X0 < pMaxRow.X0)
                        { // Top of the Row stays under the bottom element
                            if (tmpRow.Y0 < pMaxRow.Y0 || pFirst)
                            {
                                pMaxRow = tmpRow;
                                pLoop = true;	// Go through once again using the selected section
                                pFirst = false;
                            }
                        }
                    }
                }
            }
            return pMaxRow;
        }

        private void PrintDebugSections()
        {
            System.Console.WriteLine ("Sections ======================");
            foreach (Section m_section in mSectionList)
            {
                // The D5 format zero-pads to five digits, and an unset -1 prints as -00001.
                System.Console.WriteLine (m_section.PrintOrder.ToString() + ":" + m_section.SectionNumber + ": (" + m_section.X0.ToString("D5") + "," + m_section.Y0.ToString("D5") + ")  (" + m_section.X1.ToString("D5") + "," + m_section.Y1.ToString("D5") + ") ") ;
            }
            System.Console.WriteLine (" ");
        }
        private void PrintDebugRows(Section pSection)
        {
            System.Console.WriteLine ("Rows  ======================");
            foreach (SectionRow m_row in pSection.RowList)
            {
                System.Console.WriteLine (m_row.PrintOrder.ToString() + ":" + m_row.RowNumber + ": (" + m_row.X0.ToString("D5") + "," + m_row.Y0.ToString("D5") + ")  (" + m_row.X1.ToString("D5") + "," + m_row.Y1.ToString("D5") + ") ") ;
            }
            System.Console.WriteLine (" ");
        }
        private decimal Rounder(decimal dec)
        { // Round to the nearest digit
            // Rounds half away from zero: 2.5 gives 3 and -2.5 gives -3. The cast truncates after
            // the 0.5 shift.
            return (dec > 0) ? (int)(dec + 0.5M) : (int)(dec - 0.5M);
        }
        public void CalculateCounts()
        {
            // ColumnCount counts the elements that remain after the column merges.
            this.SectionCount = 0;
            this.RowCount = 0;
            this.WordCount = 0;
            this.ColumnCount = 0;

            foreach (Section pSection in this.SectionList)
            {
                this.SectionCount++;
                foreach (SectionRow pRow in pSection.RowList)
                {
                    this.RowCount++;
                    foreach (Word pWord in pRow.WordList)
                    {
                        this.WordCount++;
                        foreach (ElementX pElementX in pWord.ElementList)
                        {
                            this.ColumnCount++;
                        }
                    }
                }
            }
        }
        private decimal RoundDecimal(decimal dec)
        { // Round to the nearest digit, has weight of 0.5
            // Same half-away-from-zero rounding as Rounder. In CalcSpaceArray it receives an
            // integer quotient, so it only adds back the whole number.
            return (dec > 0) ? (int)(dec + 0.5M) : (int)(dec - 0.5M);
        }
        private int CalcSpaceArray(String pFunction, ref int[] pArray)
        {
            // The mode is picked by string ("PRINT", "CLEAR" or "GET"); any other string returns
            // 0. The array must hold at least 100 slots.
            int retVal = 0;
            int x = 0;

            if (pFunction == "PRINT")
            {
                Console.WriteLine ("");
                for (x = 0; x < 100; x++)
                {
                    Console.WriteLine (pArray[x].ToString());
                } 
            }
            if (pFunction == "CLEAR")
            {
                for (x = 0; x < 100; x++)
                {
                    pArray[x] = 0;
                } 
            }
            if (pFunction == "GET")
            {
                int pTemp = 0;
                int pTemp2 = 0;
                // Finds the most common gap. Scanning downward with >= sends ties to the smaller
                // gap, and an all-zero histogram gives 0.
                for (x = 99; x >= 0; x--)
                { // Used with Digits
                    if (pArray[x] >= pTemp)
                    {
                        pTemp = pArray[x];
                        pTemp2 = x;
                    }
                }

                // Find Endpoint
                pTemp2 = pTemp2 * 2;

                bool pFlag = false;
                for (x = pTemp2; x < 100; x++)
                { // Used with Digits
                    if (pArray[x] > 0)
                    {
                        pFlag = true; // At least one item exists
                        break;
                    }
                }
                if (!pFlag) 
                {
                    retVal = 99;
                    return retVal;
                }

                // Averages the distinct gap values that occur from 0 to 98, not weighted by how
                // often each occurs.
                int pTotalCount = 0;
                int pTotal = 0;
                for (x = 0; x < 99; x++)
                { // Used with Digits
                    if (pArray[x] > 0)
                    {
                        pTotalCount++;
                        pTotal = pTotal + x;
                    }
                }

                int pMin = 0;
                if (pTotalCount > 0) 
                {
                    // The threshold starts at that average plus 2 and moves up to the first empty
                    // slot if that lies less than 4 slots further. Gaps 3 (five times), 4 (three
                    // times) and 12 (twice) give mode 3 and endpoint 6, and 12 passes the check.
                    // The average is 19/3 = 6, plus 2 is 8; the scan loop does not run because 8
                    // is not below 6, so 8 is returned and the gaps of 12 split words.
                    pMin = Convert.ToInt32(this.RoundDecimal(pTotal/pTotalCount+2));	//  + these come in pairs
                    for (x = pMin; x < pTemp2; x++)
                    { // Find a difference greater than 4, Safety
                        if (pArray[x] == 0) break;
                    }
                    if (x - pMin < 4) pMin = x;	// Set the half line
                }
                retVal = pMin;
            }

    
            return retVal;
        }

        #endregion

        #region PUBLIC

        public bool SetDebug { set {this.mDebug = value;} }
        public System.Collections.Hashtable HashList
        {
            // Must be set before CalculateColumns, because MergeMatrix reads and adds matrices
            // through it.
            get {return mHashTable;}
            set {mHashTable = value;}
        }
        public System.Collections.ArrayList SectionList
        {
            get {return mSectionList;}
            set {mSectionList = value;}
        }
        /// <summary>
        /// CalculateSections empties this list as it moves its elements into sections.
        /// </summary>
        public System.Collections.ArrayList ElementList
        {
            get {return mElementList;}
            set {mElementList = value;}
        }
        public double SectionHorizontalSpace
        {
            get {return mSectionHorizontalSpace;}
            set {mSectionHorizontalSpace = value;}
        }
        public double SectionVerticalSpace
        {
            get {return mSectionVerticalSpace;}
            set {mSectionVerticalSpace = value;}
        }

        #endregion

        #region PRIVATE

        private void DebugTime(String pType)
        { // For debugging purposes
            // Nothing is written unless SetDebug was set to true. The hh pattern gives a 12-hour
            // clock.
            if (this.mDebug)
            {
                System.DateTime tmpTime = System.DateTime.Now;
                System.Console.WriteLine (pType + ": " + tmpTime.ToString("hh:mm:ss:fff"));
            }
        }

        #endregion
        public override string ToString()
        {
            // Characters come from each element's CodeValue when it is above 0, and words are
            // joined with spaces. A row that starts right of the previous row and overlaps it
            // vertically is joined with a space; otherwise a newline is used. Sections are
            // separated by a blank line. tmpRow carries over between sections, but the leading
            // separator this adds is removed by Trim.
            String result = "";
            String tmpStr = "";
            String tmpStr2 = "";
            String tmpStr3 = "";
            SectionRow tmpRow = new SectionRow(-1);

            foreach (Section tmpSection in this.SectionList)
            {
                tmpStr3 = "";
                foreach (SectionRow tmpRow2 in tmpSection.RowList)
                {
                    tmpStr2 = "";
                    foreach (Word tmpWord in tmpRow2.WordList)
                    {
                        tmpStr = "";
                        foreach (ElementX tmpElementX in tmpWord.ElementList)
                        {
                            if (tmpElementX.CodeValue > 0)
                            tmpStr = tmpStr + Convert.ToChar(tmpElementX.CodeValue).ToString();
                        }
                        tmpStr2 = tmpStr2 + " " + tmpStr.Trim();
                    }
                    if (tmpRow.RowNumber >= 0)
                    {
                        if (tmpRow.X1 < tmpRow2.X0 && tmpRow.Y1 >= tmpRow2.Y0 && tmpRow.Y0 <= tmpRow2.Y1)
                            tmpStr3 = tmpStr3 + " ";
                        else
                            tmpStr3 = tmpStr3 + "\n";
                    }
                    tmpRow = tmpRow2;
                    tmpStr3 = tmpStr3 + tmpStr2.Trim();
                }
                result = result + tmpStr3.Trim() + "\n\n";
            }
            result = result.Trim();
            return result;
        }
    }
}
