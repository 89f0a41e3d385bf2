/*
 * Loads, converts, crops, marks and renders System.Drawing bitmaps for the rest of the BRIRETO
 * code, wrapping most failures in the library's own exception types. File and in-memory images
 * pass through ToStandardBitmap, which normalises them to 32bpp ARGB; that is the format
 * ToByteArray also reads the pixels as. A BMP must be built with the constructor's registration
 * value, which clears the INVALID flag that SetBitmap checks before doing any work. SetSquare's
 * band width comes from the shared THICKNESS field, and several methods return a new 1x1 bitmap as
 * a placeholder for empty input instead of throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;

namespace BRIRETO
{
    public sealed partial class BMP : IDisposable
    {
        public BMP(Int32 pZ)
        {
            // The constructor succeeds only when pZ equals the current day of the month multiplied
            // by the month number; any other value throws, so no instance is created and INVALID
            // is never cleared.
            if(pZ != (System.DateTime.Now.Day * System.DateTime.Now.Month)) { throw new Errors.GF_RegistrationException("BMP is not registered"); }
            INVALID = false; 
        }

        private bool INVALID = true;
        /// <summary>
        /// SetSquare draws each edge band THICKNESS + 1 pixels wide, so the default of 7 gives
        /// 8-pixel bands.
        /// </summary>
        public Int32 THICKNESS = 7;

        #region IDisposable Members
        /// <summary>
        /// The class holds no unmanaged resources, so there is nothing to release here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        public Bitmap ToStandardBitmap(Bitmap pOriginal)
        {
            try
            {
                if (pOriginal == null) { return new Bitmap(1, 1); }
                // A bitmap already in 32bpp ARGB is returned as the same instance rather than a
                // copy, so callers must not dispose the original while still using the result.
                if (pOriginal.PixelFormat == PixelFormat.Format32bppArgb) { return pOriginal; }

                Bitmap lImageDataBitmap = new Bitmap(pOriginal.Width, pOriginal.Height, PixelFormat.Format32bppArgb);
                // DrawImageUnscaled draws by physical size, so matching the source DPI keeps the
                // copy at one source pixel per target pixel.
                lImageDataBitmap.SetResolution(pOriginal.HorizontalResolution, pOriginal.VerticalResolution);

                Graphics lGraphics = Graphics.FromImage(lImageDataBitmap);

                lGraphics.DrawImageUnscaled(pOriginal, 0, 0);

                lGraphics.Dispose();

                return lImageDataBitmap;
            }
            catch (Exception ex)
            {
                throw new Errors.GF_BitmapException("Unable to assign bitmap. " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the raw pixel bytes and passes the row stride back through pStride so that
        /// callers can index rows. The bits are read as 32bpp ARGB whatever the bitmap's format, so
        /// the byte count is 4 bytes per pixel, e.g. 10x5 gives 200 bytes.
        /// </summary>
        public Byte[] ToByteArray(Bitmap pBitmap, ref Int32 pStride)
        {
            try
            {

                Rectangle lARectangle = new Rectangle(0, 0, pBitmap.Width, pBitmap.Height);
                BitmapData lBitmapData = pBitmap.LockBits(lARectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

                IntPtr lScan0 = lBitmapData.Scan0;

                pStride = lBitmapData.Stride;

                Int32 lSize = pBitmap.Width * pBitmap.Height * 4;
                Byte[] grayValues = new Byte[lSize];

                // The copy length is Width * Height * 4, not Stride * Height.
                Marshal.Copy(lScan0, grayValues, 0, lSize);

                // UnlockBits writes the locked buffer back, so it must run after the copy and
                // before the bitmap is used again.
                pBitmap.UnlockBits(lBitmapData);

                return grayValues;
            }
            catch (Exception ex)
            {
                throw new Errors.GF_BitmapException("Unable to assign bitmap. " + ex.Message); 
            
            }
        }

        public Bitmap ToVectorBitmap(Vector pVector)
        {
            Int32 lX, lY;

            Int32 lWidth = pVector.Width;
            Int32 lHeight = pVector.Height;

            // A Vector with a zero or negative dimension yields a 1x1 placeholder instead of
            // failing in the Bitmap constructor.
            if (lWidth <= 0 || lHeight <= 0) { return new Bitmap(1, 1); }

            Bitmap lBitmap = new Bitmap(lWidth, lHeight);

            for (lY = 0; lY < lHeight; lY++)
            {
                for (lX = 0; lX < lWidth; lX++)
                {
                    // A true result from GetIndexPixel becomes a black pixel and false becomes
                    // white, giving a two-tone picture of the vector.
                    if (pVector.GetIndexPixel(lX, lY))
                    {
                        lBitmap.SetPixel(lX, lY, Color.Black);
                    }
                    else
                    {
                        lBitmap.SetPixel(lX, lY, Color.White);
                    }
                }
            }

            return lBitmap;
        }

        public void SetSquare(ref Bitmap pBitmap, Int32 X0, Int32 Y0, Int32 X1, Int32 Y1)
        {
            SetSquare(ref pBitmap, X0, Y0, X1, Y1, Color.Red);
        }

        /// <summary>
        /// Draws a hollow rectangle frame in place by filling four bands from each edge inward;
        /// when the box is narrower than two bands, they overlap and fill it solid.
        /// </summary>
        public void SetSquare(ref Bitmap pBitmap, Int32 X0, Int32 Y0, Int32 X1, Int32 Y1, Color lColor)
        {
            Int32 lX, lY;

            Int32 lCount = 0;

            // Only negative coordinates are rejected, and nothing is drawn for them; the caller
            // must keep X1 and Y1 inside the bitmap because SetPixel throws for points outside it.
            if (X0 < 0) { return; }
            if (X1 < 0) { return; }
            if (Y0 < 0) { return; }
            if (Y1 < 0) { return; }

            //draw top/////////
            for (lY = Y0; lY <= Y1; lY++)
            {
                for (lX = X0; lX <= X1; lX++)
                {
                    pBitmap.SetPixel(lX, lY, lColor);
                }

                lCount++;
                // lCount is incremented after a row is drawn, so with THICKNESS 7 the break comes
                // after the 8th row, once lCount reaches 8.
                if (lCount > THICKNESS) { break; }
            }

            lCount = 0;

            //draw bottom/////////
            for (lY = Y1; lY >= Y0; lY--)
            {
                for (lX = X0; lX <= X1; lX++)
                {
                    pBitmap.SetPixel(lX, lY, lColor);
                }

                lCount++;
                if (lCount > THICKNESS) { break; }
            }

            lCount = 0;

            //draw left/////////
            for (lX = X0; lX <= X1; lX++)
            {
                for (lY = Y0; lY <= Y1; lY++)
                {
                    pBitmap.SetPixel(lX, lY, lColor);
                }

                lCount++;
                if (lCount > THICKNESS) { break; }
            }

            lCount = 0;

            //draw right/////////
            for (lX = X1; lX >= X0; lX--)
            {
                for (lY = Y0; lY <= Y1; lY++)
                {
                    pBitmap.SetPixel(lX, lY, lColor);
                }

                lCount++;
                if (lCount > THICKNESS) { break; }
            }
        }

        /// <summary>
        /// Recolours the inclusive box in place and returns the same bitmap, giving a two-tone blue
        /// preview of light and dark areas.
        /// </summary>
        public Bitmap SetSampleColor(Bitmap pBitmap, Int32 X0, Int32 Y0, Int32 X1, Int32 Y1)
        {
            try
            {
                if (pBitmap == null) { throw new Errors.GF_BitmapException("Bitmap is empty."); }

                Int32 lX, lY;

                for (lY = Y0; lY <= Y1; lY++)
                {
                    for (lX = X0; lX <= X1; lX++)
                    {
                        Color lColor = pBitmap.GetPixel(lX, lY);

                        // GetBrightness returns HSL lightness from 0 to 1, so white (1.0) becomes
                        // LightBlue while black (0.0) and pure red (0.5) become Blue.
                        if (lColor.GetBrightness() > 0.5F)
                        {
                            pBitmap.SetPixel(lX, lY, Color.LightBlue);
                        }
                        else
                        {
                            pBitmap.SetPixel(lX, lY, Color.Blue);
                        }
                    }
                }

                return pBitmap;
            }
            catch (Exception ex)
            {
                // Every failure, including the null check above, is rethrown as a
                // GF_BitmapException carrying only the inner message.
                throw new Errors.GF_BitmapException(ex.Message);
            }
        }

        public Bitmap SetBitmap(Bitmap pBitmap)
        {
            if (INVALID) { return new Bitmap(1, 1); }
            try
            {
                if (pBitmap == null) { return new Bitmap(1, 1); }
                // Both sides must be at most 1 for the placeholder, so a 1x1 image is replaced,
                // while a 1x5 strip still goes on to conversion.
                if (pBitmap.Height <= 1 && pBitmap.Width <= 1) { return new Bitmap(1, 1); }

                return ToStandardBitmap(pBitmap);
            }
            catch (Exception ex)
            {
                throw new Errors.GF_BitmapException("Unable to assign bitmap. " + ex.Message);
            }
        }

        public Bitmap SetBitmapFile(String pBitmapImageFile)
        {
            try
            {
                // A blank or whitespace-only path gives a 1x1 placeholder.
                if (pBitmapImageFile.Trim().Length == 0)
                {
                    return new Bitmap(1, 1);
                }

                if (!File.Exists(pBitmapImageFile))
                {
                    throw new Errors.GF_BitmapException("The image file " + pBitmapImageFile.Trim() + " doesnt exist.");
                }

                // The file is converted to the standard format before use. A file already in that
                // format comes back as the same Bitmap, which must stay undisposed.
                Bitmap lOriginal = new Bitmap(pBitmapImageFile);
                Bitmap lBitmap = ToStandardBitmap(lOriginal);

                // The original is disposed only when conversion produced a separate copy, because
                // for a 32bpp ARGB file the two variables refer to the same Bitmap.
                if (lBitmap != lOriginal) { lOriginal.Dispose(); }

                return lBitmap;
            }
            
            catch (Exception ex)
            {
                throw new Errors.GF_BitmapException("Unable to open image file. " + ex.Message);
            }
        }

        public Bitmap SetBitmapRegion(Bitmap pBitmap, Int32 pX0, Int32 pY0, Int32 pWidth, Int32 pHeight)
        {
            try
            {
                if (pBitmap == null) { throw new Errors.GF_LoadException("Image does not exist. "); }

                // The checks reject zero sizes, negative origins, origins beyond the last pixel
                // and sizes larger than the whole image; for example, on a 100x50 image an origin
                // X of 100 fails because it exceeds 99.
                if (pWidth == 0 || pHeight == 0 || pX0 < 0 || pY0 < 0 || pX0 > pBitmap.Width - 1
                    || pY0 > pBitmap.Height - 1 || pWidth > pBitmap.Width || pHeight > pBitmap.Height)
                {
                    throw new Errors.GF_LoadException("Invalid Region parameters. ");
                }

                Rectangle CropRectangle = new Rectangle(pX0, pY0, pWidth, pHeight);

                Bitmap lReturn = new Bitmap(CropRectangle.Width, CropRectangle.Height);

                lReturn.SetResolution(pBitmap.HorizontalResolution, pBitmap.VerticalResolution);

                Graphics lGraphics = Graphics.FromImage(lReturn);
                // Drawing the CropRectangle part of the source at (0,0) copies that region into
                // the new bitmap, which keeps the source DPI so the copy is not rescaled.
                lGraphics.DrawImage(pBitmap, 0, 0, CropRectangle, GraphicsUnit.Pixel);

                lGraphics.Dispose();

                return lReturn;
            }

            catch (Exception ex)
            {
                // Both region validation errors and drawing errors end up here and come back as a
                // GF_LoadException prefixed with this message.
                throw new Errors.GF_LoadException("Error setting regions. " + ex.Message);
            }
        }

        /// <summary>
        /// Get Demo Bitmap based on input
        /// </summary>
        /// <param name="pText">What to return as a demo bitmap</param>
        public Bitmap GetDemoBitmap(String pText)
        {
            Bitmap lBitmap = null;
            Graphics lGraphics = null;

            try
            {
                // A null pText throws at Trim and is reported through the catch below as a
                // GF_BitmapException.
                if (pText.Trim().Length == 0) { return new Bitmap(1, 1); }

                Font lFont = new Font("Courier New", 12);

                // A 1x1 scratch bitmap exists only to get a Graphics for MeasureString; it is
                // disposed once the text size is known.
                lBitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);

                lGraphics = Graphics.FromImage(lBitmap);

                SizeF lSize = lGraphics.MeasureString(pText, lFont);
                // The measured float sizes are truncated, so a width of 96.8 becomes a
                // 96-pixel-wide bitmap.
                Int32 lWidth = (Int32)lSize.Width;
                Int32 lHeight = (Int32)lSize.Height;

                lGraphics.Dispose();
                lBitmap.Dispose();

                lBitmap = new Bitmap(lWidth, lHeight, PixelFormat.Format32bppArgb);
                lGraphics = Graphics.FromImage(lBitmap);

                // The background is filled white before the black text is drawn, because a new
                // 32bpp ARGB bitmap starts fully transparent.
                lGraphics.FillRectangle(Brushes.White, new Rectangle(0, 0, lWidth, lHeight));
                lGraphics.DrawString(pText, lFont, Brushes.Black, 0, 0);
                lGraphics.Dispose();
                lFont.Dispose();

                return lBitmap;
            }

            catch (Exception ex)
            {
                throw new Errors.GF_BitmapException("Unable to return Demo results. " + ex.Message);
            }
        }

    }
}
