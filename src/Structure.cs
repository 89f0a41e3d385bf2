/*
 * Plain data holders for page layout and barcode reading: coordinates, detected regions with size
 * figures, row ranges, matrix sets, and row bars with nested character and item records, plus
 * comparers that order them. Most classes have only public fields and empty constructors. The
 * logic lies in the IComparable implementations, the PageRowNumber constructor and the sort
 * comparers, whose order is chosen by an int matching their nested SortOrder enum.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace BRIRETO
{
    /// <summary>
    /// Coordinate
    /// </summary>
    public class Coordinate : IComparable
    {
        public int X, Y;
        public bool Processed;

        private byte[] mCharacterList = null;
        private int mCharacterListLength;
        public Coordinate(int pX, int pY)
        {
            X = pX;
            Y = pY;
        }

        /// <summary>
        /// Orders by X, then by Y, both ascending. Comparing (2,5) with (2,3) finds equal X and the
        /// other's Y smaller, so it returns 1 and (2,5) sorts after (2,3). A non-Coordinate
        /// argument throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            Coordinate pObject = (Coordinate)obj;
            if (pObject.X == X && pObject.Y == Y)
            {
                return 0;
            }
            if (pObject.X < X)
            {
                return 1;
            }
            else if (pObject.X > X)
            {
                return -1;
            }
            else if (pObject.Y < Y)
            {
                return 1;
            }
            else if (pObject.Y > Y)
            {
                return -1;
            }
            return 0;
        }
    }

    /// <summary>
    /// PageRowNumber
    /// </summary>
    public class PageRowNumber : IComparable
    {
        /// <summary>
        /// Shared by all instances and never reset here, so IDs follow creation order across all
        /// pages handled in the process.
        /// </summary>
        public static int Counter;
        public int ID = Counter++;
        public Vector CharacterMatrix = null;
        public int X1 = -1,
            Y1 = -1,
            X2 = -1,
            Y2 = -1,
            Width,
            Height,
            Stride,
            FY1 = -1,
            FY2 = -1,
            BY1 = -1,
            BY2 = -1,
            BlackCount,
            TotalCount = 0,
            PercentCount = 0,
            Dot = 0,
            HashIndex = -1,
            ColumnNumber,
            RowNumber = -1,
            VerticalProcessed = 0,
            HorizontalFront = 0,
            HorizontalBack = 0;

        /// <summary>
        /// Width and height count both end coordinates, and integer division truncates. X1 10, X2
        /// 19, Y1 5, Y2 9 with 50 black give width 10, height 5, total 50, percent 100 and Stride
        /// 200. A width or height of zero makes a division throw DivideByZeroException.
        /// </summary>
        public PageRowNumber(Vector pCharacterMatrix, int pX1, int pY1, int pX2, int pY2, int pBlackCount)
        {
            CharacterMatrix = pCharacterMatrix;
            X1 = pX1;
            Y1 = pY1;
            X2 = pX2;
            Y2 = pY2;
            BlackCount = pBlackCount;
            Width = (X2 - X1) + 1;
            Height = (Y2 - Y1) + 1;
            TotalCount = Width * Height;
            PercentCount = (BlackCount * 100) / TotalCount;
            // Stride here is width as a percentage of height.
            Stride = (Width * 100) / Height;
            // Dot is set only for a fully black region narrower than ten times its height with
            // both sides under 200; the example above qualifies.
            if (PercentCount == 100 && Stride < 1000 && Width < 200 && Height < 200)
            {
                Dot = 1;
            }
        }
        /// <summary>
        /// Compares Y1 alone, so regions on the same top line compare equal whatever their X.
        /// </summary>
        public int CompareTo(object obj)
        {
            PageRowNumber pObject = (PageRowNumber)obj;
            if (pObject.Y1 == Y1)
            {
                return 0;
            }
            if (pObject.Y1 < Y1)
            {
                return 1;
            }
            if (pObject.Y1 > Y1)
            {
                return -1;
            }
            return 0;
        }
    }
    
    /// <summary>
    /// PageRowNumberSort
    /// </summary>
    public class PageRowNumberSort : IComparer
    {
        public enum SortOrder { ID_Asc, Y1_Asc, RowNumber_Asc, BlackCount_Desc }
        private int SortType;
        /// <summary>
        /// pSortOrder is an int matching SortOrder; any other value falls back to ID ascending.
        /// </summary>
        public PageRowNumberSort(int pSortOrder)
        {
            SortType = pSortOrder;
        }
        public int Compare(object x, object y)
        {
            switch (SortType)
            {
                case (int)SortOrder.ID_Asc:
                    return ((PageRowNumber)x).ID.CompareTo(((PageRowNumber)y).ID);
                case (int)SortOrder.Y1_Asc:
                    return ((PageRowNumber)x).Y1.CompareTo(((PageRowNumber)y).Y1);
                case (int)SortOrder.RowNumber_Asc:
                    return ((PageRowNumber)x).RowNumber.CompareTo(((PageRowNumber)y).RowNumber);
                case (int)SortOrder.BlackCount_Desc:
                    // x and y are swapped so the largest BlackCount comes first.
                    return ((PageRowNumber)y).BlackCount.CompareTo(((PageRowNumber)x).BlackCount);
                default:
                    return ((PageRowNumber)x).ID.CompareTo(((PageRowNumber)y).ID);
            }
        }
    }

    /// <summary>
    /// RowNumber
    /// </summary>
    public class RowNumber
    {
        public int
            Row = -1,
            Y1 = -1,
            Y2 = -1,
            Orientation = -1;

        public bool
            Merged = false;

        public RowNumber()
        {
        }

    }

    /// <summary>
    /// HashValue
    /// </summary>
    public class HashValue
    {
        public Vector 
            OriginalMatrix, 
            ThinnedMatrix, 
            SampleMatrix;

        public HashValue()
        {
        }
    }

    /// <summary>
    /// RowStatisticBar
    /// </summary>
    public class RowStatisticBar : IComparable
    {
        public Bitmap IsolatedImage;
        public int Sequence;
        public int Count;
        public int BarCount;
        public int OrderNumber;
        public int BarcodeType;
        public int BarcodeFunction;
        public int RowNumber;
        public int Orientation;
        public int BorderTop;
        public int BorderBottom;
        public int BorderLeft;
        public int BorderRight;
        public int X1;
        public int Y1;
        public int X2;
        public int Y2;
        public int BorderMargin;
        public bool Processed;
        public int StatusCode;
        public int CheckSum;
        public int CheckSum2;
        public bool Deleted;
        /// <summary>
        /// Each bar gets its own empty lists, so bars never share Characters or Items.
        /// </summary>
        public ArrayList
            Characters = new ArrayList(),
            Items = new ArrayList();
        public string
            BarcodeRawValue = "",
            BarcodeValue = "",
            StatusMessage = "";
        public int NarrowWidth = -1;

        public RowStatisticBar()
        {
        }

        /// <summary>
        /// Bars with the same X1 and Y1 compare equal. When the vertical spans overlap they are
        /// ordered left to right by X1, otherwise by Y1 and then X1. For A (X1 50, Y1 10, Y2 30)
        /// and B (X1 20, Y1 15, Y2 35) the spans overlap, so A sorts after B although A starts
        /// higher.
        /// </summary>
        public int CompareTo(object pObject)
        {
            RowStatisticBar mBar = (RowStatisticBar)pObject;

            if (
                    (mBar.X1 == X1)
                    &&
                    (mBar.Y1 == Y1)
                )
            {
                return 0;
            }

            if (
                    (mBar.Y2 >= Y1)
                    &&
                    (mBar.Y1 <= Y2)
                )
            {
                if (mBar.X1 < X1)
                {
                    return 1;
                }
                else if (mBar.X1 > X1)
                {
                    return -1;
                }
            }
            if (mBar.Y1 < Y1)
            {
                return 1;
            }
            else if (mBar.Y1 > Y1)
            {
                return -1;
            }
            else if (mBar.X1 < X1)
            {
                return 1;
            }
            else if (mBar.X1 > X1)
            {
                return -1;
            }
            return 0;
        }

        public class Character
        {
            public int Sequence;
            public int UniqueID;
            public bool Bar;
            public int Width;
            public int CheckSum;
            public bool Processed;
            public int StatusCode;
            public int CharacterType;
            public int CharacterSet;
            public int CodeIndex;

            public int NumberValue;
            public int Parity;
            public bool Even;

            public int ActionType;
            public int ActionValue;
            public int CharacterSet2;

            public ArrayList CharacterItems = new ArrayList();
            public string
                BinaryValues = "",
                CharacterValue = "";
            public char CharacterUnit = ' ';
            public string ExtendedValue = "";
            public string StatusMessage = "";

            public Character()
            {
            }
        }

        public class CharacterItem
        {
            public int Sequence;
            public int Width;
            public bool Black;
            public bool Wide;
            public int StatusCode;
            public string StatusMessage = "";

            public CharacterItem()
            {
            }
        }

        public class Item
        {
            public int
                CharacterID,
                CharacterIndex,
                Sequence,
                UniqueID,
                HashTableIndex,
                Width,
                Height,
                X1,
                Y1,
                X2,
                Y2,
                TrueLeft,
                TrueRight,
                StatusCode;
            public bool
                Black,
                Thick,
                Processed;

            public string StatusMessage = "";

            public Item()
            {
            }
        }

        /// <summary>
        /// CharacterItemSort
        /// </summary>
        public class CharacterItemSort : IComparer
        {
            public enum SortOrder { SequenceAsc, WidthDesc }
            private int SortType;
            public CharacterItemSort(int pSortOrder)
            {
                SortType = pSortOrder;
            }
            /// <summary>
            /// WidthDesc swaps x and y so the widest item comes first; unknown values fall back to
            /// Sequence ascending.
            /// </summary>
            public int Compare(object x, object y)
            {
                switch (SortType)
                {
                    case (int)SortOrder.SequenceAsc:
                        return ((CharacterItem)x).Sequence.CompareTo(((CharacterItem)y).Sequence);
                    case (int)SortOrder.WidthDesc:
                        return ((CharacterItem)y).Width.CompareTo(((CharacterItem)x).Width);
                    default:
                        return ((CharacterItem)x).Sequence.CompareTo(((CharacterItem)y).Sequence);
                }
            }
        }
    }

    /// <summary>
    /// CharacterItemSort
    /// </summary>
    public class CharacterItemSort : IComparer
    {
        public enum SortOrder { SequenceAsc, WidthDesc }
        private int SortType;
        public CharacterItemSort(int pSortOrder)
        {
            SortType = pSortOrder;
        }
        /// <summary>
        /// Orders RowStatisticBar.CharacterItem the same way as the comparer nested in
        /// RowStatisticBar, for use outside that class.
        /// </summary>
        public int Compare(object x, object y)
        {
            switch (SortType)
            {
                case (int)SortOrder.SequenceAsc:
                    return ((RowStatisticBar.CharacterItem)x).Sequence.CompareTo(((RowStatisticBar.CharacterItem)y).Sequence);
                case (int)SortOrder.WidthDesc:
                    return ((RowStatisticBar.CharacterItem)y).Width.CompareTo(((RowStatisticBar.CharacterItem)x).Width);
                default:
                    return ((RowStatisticBar.CharacterItem)x).Sequence.CompareTo(((RowStatisticBar.CharacterItem)y).Sequence);
            }
        }
    }
}
