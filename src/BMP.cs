/*
 * Draws thick points and edge-to-edge horizontal or vertical lines on a Bitmap, checks pixels
 * along those same paths for a given colour, and keeps rectangular box sections that can be tested
 * for a point. SetPixel paints a square block around a point, clipped to the image. The line
 * setters walk outward from a start point in both directions, calling SetPixel at each step. The
 * line probes walk the same path, calling IsPixelClose, and stop at the first match. The shared
 * THICKNESS value sets the block size, and the second SetPixel overload changes it only for the
 * length of its own call.
 */
using System;
using System.Collections;
using System.Drawing;
using BRIRETO.Utility;
using static BRIRETO.Errors;

namespace BRIRETO
{
    /// <summary>
    /// Image Class
    /// </summary>
    public sealed partial class BMP
    {
        /// <summary>
        /// Drawing style stored on each BoxSection; a new section defaults to Cross.
        /// </summary>
        public enum DrawWay: int {Cross, HorzVert};
        /// <summary>
        /// Holds BoxSection objects, which IsBoxSectionDefined casts on each pass, so any other
        /// item type added here throws InvalidCastException during that scan.
        /// </summary>
        public ArrayList mSectionList = new System.Collections.ArrayList();

        /// <summary>
        /// Sets a pixel control
        /// </summary>
        public void SetPixel(ref Bitmap pBitmap, int pX, int pY, Color pColor)
        { 
            // Offsets run from -THICKNESS to +THICKNESS on both axes, giving a square of side
            // 2*THICKNESS+1. THICKNESS 1 paints a 3x3 block of 9 pixels, 0 paints only the point
            // itself, and a negative value paints nothing because neither loop runs.
            for(int x=-THICKNESS ;x<=THICKNESS;x++)
            {
                for(int y=-THICKNESS;y<=THICKNESS;y++)
                {
                    int iX = pX + x;
                    int iY = pY + y;
                    // Neighbours that fall off the image are skipped rather than passed on,
                    // because Bitmap.SetPixel throws for coordinates outside the bitmap. This lets
                    // callers pass points at or past the edge.
                    if (iX < 0 || iY < 0 || iX >= pBitmap.Width || iY >= pBitmap.Height) continue;
                    pBitmap.SetPixel(iX,iY,pColor);
                }
            }
        }
        /// <summary>
        /// Sets a pixel control
        /// </summary>
        public void SetPixel(ref Bitmap pBitmap, int pX, int pY, Color pColor, int pThickness)
        {
            // The shared THICKNESS is saved and restored around the loops, so later calls to the
            // single-thickness overload keep the caller's setting.
            int pOldThickness = THICKNESS;

            THICKNESS = pThickness;
            for(int x=-THICKNESS ;x<=THICKNESS;x++)
            {
                for(int y=-THICKNESS;y<=THICKNESS;y++)
                {
                    int iX = pX + x;
                    int iY = pY + y;
                    if (iX < 0 || iY < 0 || iX >= pBitmap.Width || iY >= pBitmap.Height) continue;
                    pBitmap.SetPixel(iX,iY,pColor);
                }
            }

            THICKNESS = pOldThickness;
        }
        /// <summary>
        /// Checks whether the pixel has the given color, compared by ARGB value.
        /// </summary>
        public bool IsPixelClose(ref Bitmap pBitmap, int pX, int pY, Color pColor0)
        {
            // GetPixel throws for a point outside the image. The empty catch turns that, and any
            // other failure, into a false result.
            bool pClose = false;

            try
            {
                Color pColor1 = pBitmap.GetPixel(pX, pY);
                // Colours are compared as packed ARGB integers, so alpha counts: opaque black and
                // half-transparent black do not match. A named colour matches any colour with the
                // same ARGB value.
                if (pColor1.ToArgb() == pColor0.ToArgb())
                {
                    pClose = true;
                }
            }
            catch (Exception)
            {
            }
            return pClose;
        }
        /// <summary>
        /// The left loop steps before painting, so it paints pX-1, pX-2 and so on down to -1, and
        /// SetPixel silently clips the -1 step. The right loop paints up to x = Width, which is
        /// clipped the same way. For pX=3 on a 5-wide image, the left loop paints 2, 1, 0 and -1
        /// (dropped), and the right loop paints 4 and 5 (dropped). y0 never changes, so only x0
        /// ends each loop.
        /// </summary>
        public void SetHorizontalLine (ref Bitmap pBitmap, int pX, int pY, Color pColor)
        { // Given the init value
            int x0=pX;
            int y0=pY;
            int x1=0;

            // A start point outside the image draws nothing.
            if (pX < 0 || pY < 0 || pX >= pBitmap.Width || pY >= pBitmap.Height) return;

            while (x0 >=0 && y0 >= 0 && x0 < pBitmap.Width)
            {   // Go Left
                x1--;
                x0 = pX+x1;
                SetPixel(ref pBitmap, x0, y0, pColor);
            }

            SetPixel(ref pBitmap, pX, pY, pColor);

            x0 = pX; x1 = 0;
            while (x0 >=0 && y0 >= 0 && x0 < pBitmap.Width)
            {  // To Right
                x1++;
                x0 = pX+x1;
                SetPixel(ref pBitmap, x0, y0, pColor);
            }
        }
        /// <summary>
        /// The left loop tests the current x0 before stepping, so its first test is the start pixel
        /// itself. It returns true at the first pixel whose ARGB matches, scanning leftward first
        /// and then rightward, and false only if the whole row has none.
        /// </summary>
        public bool IsHorizontalLineClose (ref Bitmap pBitmap, int pX, int pY, Color pColor)
        { // Given the init value
            int x0=pX;
            int y0=pY;
            int x1=0;

            // A start point outside the image reports false without reading any pixel.
            if (pX < 0 || pY < 0 || pX >= pBitmap.Width || pY >= pBitmap.Height) return false;

            while (x0 >=0 && y0 >= 0 && x0 < pBitmap.Width)
            { if (IsPixelClose(ref pBitmap, x0, y0, pColor)) return true;	// Go Left
                x1--;
                x0 = pX+x1;
            }

            if (IsPixelClose(ref pBitmap, pX, pY, pColor)) return true;

            x0 = pX; x1 = 0;
            while (x0 >=0 && y0 >= 0 && x0 < pBitmap.Width)
            {   if (IsPixelClose(ref pBitmap, x0, y0, pColor)) return true;	// To Right
                x1++;
                x0 = pX+x1;
            }

            return false;
        }
        /// <summary>
        /// Vertical counterpart of SetHorizontalLine: the up loop paints pY-1 down to -1 and the
        /// down loop paints up to Height, with the out-of-range last step clipped by SetPixel. x0
        /// never changes, so only y0 ends each loop.
        /// </summary>
        public void SetVerticalLine (ref Bitmap pBitmap, int pX, int pY, Color pColor)
        {
            int x0=pX;
            int y0=pY;
            int y1=0;

            if (pX < 0 || pY < 0 || pX >= pBitmap.Width || pY >= pBitmap.Height) return;

            while (x0 >=0 && y0 >= 0 && y0 < pBitmap.Height)
            {   //Go Up
                y1--;
                y0 = pY+y1;
                SetPixel(ref pBitmap, x0, y0, pColor);
            }

            SetPixel(ref pBitmap, pX, pY, pColor);

            y0 = pY; y1 = 0;
            while (x0 >=0 && y0 >=0 && y0 < pBitmap.Height)
            {   // Down
                y1++;
                y0 = pY+y1;
                SetPixel(ref pBitmap, x0, y0, pColor);
            }
        }
        /// <summary>
        /// Scans the column upward from the start pixel and then downward, returning at the first
        /// pixel that matches pColor by ARGB. A start point outside the image gives false.
        /// </summary>
        public bool IsVerticalLineClose (ref Bitmap pBitmap, int pX, int pY, Color pColor)
        {
            int x0=pX;
            int y0=pY;
            int y1=0;

            if (pX < 0 || pY < 0 || pX >= pBitmap.Width || pY >= pBitmap.Height) return false;

            while (x0 >=0 && y0 >= 0 && y0 < pBitmap.Height)
            {   //Go Up
                if (IsPixelClose(ref pBitmap, x0, y0, pColor)) return true;
                y1--;
                y0 = pY+y1;
            }

            if (IsPixelClose(ref pBitmap, pX, pY, pColor)) return true;

            y0 = pY; y1 = 0;
            while (x0 >=0 && y0 >=0 && y0 < pBitmap.Height)
            {   // Down
                if (IsPixelClose(ref pBitmap, x0, y0, pColor)) return true;
                y1++;
                y0 = pY+y1;
            }

            return false;
        }
        // ---- Section Stuff ----------------
        public class BoxSectionSort : IComparer
        {
            /// <summary>
            /// Orders sections by the X of their first DrawArray point, largest first, then by that
            /// point's Y, largest first, so a sort puts the right-most and then lowest section at
            /// the front. DrawArray must be non-null with at least one point, or the lookup throws.
            /// </summary>
            public int Compare(Object x, Object y)
            {
                int X1, Y1, X2, Y2;
                X1 =((BoxSection)x).DrawArray[0].X;
                Y1 =((BoxSection)x).DrawArray[0].Y;
                X2 =((BoxSection)y).DrawArray[0].X;
                Y2 =((BoxSection)y).DrawArray[0].Y;

                if (X1 > X2) return -1;
                if (X1 < X2) return 1;
                if (Y1 > Y2) return -1;
                if (Y1 < Y2) return 1;
                return 0;
            }
        }
        public class BoxSection
        { // Hold
            /// <summary>
            /// Points for this section; null until filled, and BoxSectionSort reads element 0.
            /// </summary>
            public Point[] DrawArray = null;
            public DrawWay Drawing = DrawWay.Cross;
            /// <summary>
            /// The rectangle X0..X1, Y0..Y1 is inclusive on all four sides when tested by
            /// IsBoxSectionDefined.
            /// </summary>
            public int Size;
            public int X0;
            public int X1;
            public int Y0;
            public int Y1;
            public int i;
            public int j;
        }
        /// <summary>
        /// Fills only the size and bounds; DrawArray stays null and Drawing stays Cross.
        /// </summary>
        private BoxSection GetBoxSection(int pSize, int pX0, int pX1, int pY0, int pY1)
        {
            BoxSection pBoxSection = new BoxSection();
            pBoxSection.Size = pSize;
            pBoxSection.X0 = pX0;
            pBoxSection.X1 = pX1;
            pBoxSection.Y0 = pY0;
            pBoxSection.Y1 = pY1;
            return pBoxSection;
        }
        /// <summary>
        /// The assignment inside the if keeps the latest test result, and the loop stops at the
        /// first section that contains the point. An empty list gives false.
        /// </summary>
        private bool IsBoxSectionDefined(Point pPoint)
        {
            bool bVal = false;

            foreach (BoxSection pBoxSection in this.mSectionList)
            {
                if (bVal = IsBoxSectionDefined(pBoxSection, pPoint)) break;
            }
            return bVal;
        }
        private bool IsBoxSectionDefined(BoxSection pBoxSection, Point pPoint)
        {
            // Edges count as inside, so a point with X equal to X1 is contained. When X0 > X1 or
            // Y0 > Y1, no point passes.
            if (pPoint.X >= pBoxSection.X0 && pPoint.X <= pBoxSection.X1 && pPoint.Y >= pBoxSection.Y0 && pPoint.Y <= pBoxSection.Y1) return true; else return false;
        }
        // ---- End of Section Stuff ---------
    }
}
