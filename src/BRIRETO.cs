using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace BRIRETO
{
    /// <summary>
	/// This object provides simple image and picture box
	/// functionality and is designed as a generic object
	/// to be embedded in any Windows project where simple
	/// image display and cropping is a requirement.
	/// BRIRETO - PICTURE
	/// VERSION 1.0  - (Original)
	/// VERSION 2.0  - (added stretching function)
	/// VERSION 3.0  - (added rubber banding function)
	/// </summary>
	public sealed class Picture
	{
        public class GF_RegistrationException : ApplicationException
        {
            public GF_RegistrationException(string message)
                : base(message)
            {
            }
        }


		private bool m_Tracking = false;
		private int m_X = 0;
		private int m_Y = 0;						// Return values
		private int m_Width = 0;
		private int m_Height = 0;
		private int m_NewX;
		private int m_NewY;						//'Local placeholders
		private int m_OldX;
		private int m_OldY;
		private int m_OldWidth = 0;
		private int m_OldHeight = 0;
		private double m_ScaleWidth = 0;
		private double m_ScaleHeight = 0;
		private Bitmap mOriginalBitmap;        //Original image used for scaling
		private Bitmap mCurrentBitmap;        //Current image on the control
		private PictureBox mPictureBox = new PictureBox(); //Picture box control
		private bool mRubberBandReset;   //Reset the rubber band once selected
        private bool INVALID = true;		// will be true if registration code is wrong
        

        /// <summary>
        /// constructor sets the picture box that is passed via argument
        /// </summary>
        /// <param name="pPictureBox"></param>
        public Picture(int pZ, PictureBox pPictureBox)
        {
            // Any registration failure inside this block is rethrown with the generic "invalid
            // registration codes" message, so callers never see the first, more specific text.
            try
            {

                // The registration code is today's local day multiplied by the month, so on 14
                // March the only accepted value is 42. The code that works changes every day.
                if (pZ != (DateTime.Now.Day * DateTime.Now.Month))
                {
                    throw new GF_RegistrationException("FIPIC is not registered");
                }   
                else
                {
                    // Every public operation tests INVALID first and returns early or returns a
                    // 1x1 bitmap, so this is the only place the object becomes usable.
                    INVALID = false;
                }


                //  Let's assign the incoming picture box to our local reference variable.  This
                //'  facilitates the setting of local event handlers like the mouse handlers 
                //'  which are required for the rubber-banding feature.
                mPictureBox = pPictureBox;

                //'Add event handlers for the mouse down, move, and mouse up events
                mPictureBox.MouseDown += new MouseEventHandler(MouseDown);
                mPictureBox.MouseMove += new MouseEventHandler(MouseMove);
                mPictureBox.MouseUp += new MouseEventHandler(MouseUp);
            }
            catch (GF_RegistrationException)
            {
                // The handlers above are attached only when the check passes, because the throw
                // skips them.
                throw new GF_RegistrationException("invalid registration codes");
            }
        }

        /// <summary>
        /// This overload does the same date check but attaches no mouse handlers and keeps the
        /// default PictureBox created by the field initialiser.
        /// </summary>
        public Picture(int pZ)
        {
            try
            {

                if (pZ != (DateTime.Now.Day * DateTime.Now.Month))
                {
                    throw new GF_RegistrationException("FIPIC is not registered");
                }
                else
                {
                    INVALID = false;
                }

            }
            catch (GF_RegistrationException)
            {
                throw new GF_RegistrationException("invalid registration codes");
            }
        }

        /// <summary>
        /// dispose the class
        /// </summary>
        public void Close()
        {
            // Removing a newly created delegate works, because delegates compare equal by target
            // and method.
            mPictureBox.MouseDown -= new MouseEventHandler(MouseDown);
            mPictureBox.MouseMove -= new MouseEventHandler(MouseMove);
            mPictureBox.MouseUp -= new MouseEventHandler(MouseUp);

            // The bitmaps are only dereferenced here, not disposed.
            mOriginalBitmap = null;
            mCurrentBitmap = null;
            mPictureBox.Image = null;
        }

        /// <summary>
        /// Load picturebox from a physical file
        /// </summary>
        /// <param name="pFileName"></param>
        public void LoadPictureBox(string pFileName)
        {
            try
            {
                if (INVALID)
                {
                    return;
                }
                
                // An empty name or a missing file does nothing. A null name throws, and the catch
                // rewraps it.
                if (pFileName.Length > 0 && File.Exists(pFileName))
                {
                    //  The FileStream is closed when the block ends, also when FromStream throws;
                    //  the image read from it is copied first, while the stream is still open.
                    using (FileStream fs = new FileStream(pFileName, FileMode.Open, FileAccess.Read))
                    {
                        if (mPictureBox.SizeMode != PictureBoxSizeMode.AutoSize)
                        {
                            // AutoSize makes the control resize to the loaded image, so control
                            // coordinates match current-bitmap pixels at 1:1.
                            mPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
                        }

                        mPictureBox.Image = System.Drawing.Image.FromStream(fs);

                        //  Assign theTag property of the picturebox to the file name so that
                        //  we can use it later when saving our image
                        mPictureBox.Tag = pFileName;

                        //  Assign the original bitmap array to the original pictuire
                        //  loaded from the file, Load PictureBox1 with mCurrentBitmap
                        mOriginalBitmap = new Bitmap(mPictureBox.Image);
                    }

                    //  set current to original
                    mCurrentBitmap = mOriginalBitmap;
                    mPictureBox.Image = mCurrentBitmap;

                    mPictureBox.Refresh();

                }
            }
            catch (Exception err)
            {
                // Only the message is kept. The original exception type and stack trace are lost.
                throw new Exception(err.Message);
            }

        }

        /// <summary>
        /// Load picturebox from a Bitmap handle
        /// </summary>
        /// <param name="pBitmap"></param>
        public void LoadPictureBox(Bitmap pBitmap)
        {
            try
            {
                if (INVALID)
                {
                    return;
                }
                // reset 
                mOriginalBitmap = null;
                mCurrentBitmap = null;
                mPictureBox.Image = null;

                // Original and current become the same caller-owned instance, so no scaling
                // applies until Zoom or ScaleImage runs.
                mOriginalBitmap = pBitmap;
                mCurrentBitmap = pBitmap;
                mPictureBox.Image = mCurrentBitmap;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        

		/// <summary>
		/// This turns the dragged rectangle into a top-left origin with positive size, then maps it
		/// into original-bitmap pixels. A drag from (80,60) back to (30,20) becomes origin (30,20),
		/// size 50x40.
		/// </summary>
		private void ScaleCoordinates()
        {
            // MouseMove can leave the width and height negative when the drag goes left or up, so
            // the size is rebuilt from the two corner points.
            m_OldWidth = Math.Abs((m_NewX - m_OldX));
            m_OldHeight = Math.Abs((m_NewY - m_OldY));

            // The far corner moves with the origin, so a second run finds the same selection.
            if (m_NewX < m_OldX)
            {
                m_OldX = m_NewX;
                m_NewX = m_OldX + m_OldWidth;
            }

            if (m_NewY < m_OldY)
            {
                m_OldY = m_NewY;
                m_NewY = m_OldY + m_OldHeight;
            }

            // The results are cleared first, so an empty selection leaves X, Y, Width and Height
            // at zero.
            m_ScaleWidth = 1;
            m_ScaleHeight = 1;
            m_X = 0;
            m_Y = 0;
            m_Width = 0;
            m_Height = 0;

            //  If we have selected none of the image get out
            if (m_OldWidth == 0 || m_OldHeight == 0) return;

            //  Here is where we recalculate the coordinates in the original
            if ((mCurrentBitmap.Width != mOriginalBitmap.Width) || (mCurrentBitmap.Height != mOriginalBitmap.Height))
            {
                //  First we deal with the x axis scaling
                if (mCurrentBitmap.Width > mOriginalBitmap.Width)
                {
                    // The factor is always the larger width over the smaller, so it is never below
                    // 1, whichever way the image was rescaled.
                    m_ScaleWidth = (double)mCurrentBitmap.Width / mOriginalBitmap.Width;
                }
                else
                {
                    m_ScaleWidth = (double)mOriginalBitmap.Width / mCurrentBitmap.Width;
                }
                //  Now we deal with the y axis scaling
                if (mCurrentBitmap.Height > mOriginalBitmap.Height)
                {
                    m_ScaleHeight = (double)mCurrentBitmap.Height / mOriginalBitmap.Height;
                }
                else
                {
                    m_ScaleHeight = (double)mOriginalBitmap.Height / mCurrentBitmap.Height;
                }
            }
            // With an 800-wide original shown at 400, the factor is 2, so a selection at x=50 that
            // is 30 wide maps to x=100, width 60. Casting to int truncates.
            m_X = (int)(m_OldX * m_ScaleWidth);
            m_Y = (int)(m_OldY * m_ScaleHeight);
            m_Width = (int)(m_OldWidth * m_ScaleWidth);
            m_Height = (int)(m_OldHeight * m_ScaleHeight);
        }

        /// <summary>
        /// this takes the selected range from the picturebox and
        /// scales it back to it's orginal size.  If you loaded a 600 * 800
        /// image, used the vertical scroll bar to zoom the image down to a smaller
        /// size and then selected a 50 * 50 pixel range it will magnify that
        /// 50 * 50 range to ta 600 * 800 image.
        /// function can be used to copy one picturebox.image
        /// to a new picturebox.
        /// </summary>
        public Bitmap Copy()
        {
            if (INVALID)
            {
                return new Bitmap(1, 1);
            }

            if (mCurrentBitmap == null)
                return new Bitmap(1, 1);
            // These are zeroed here but only recalculated when the sizes differ. When they match,
            // the selection is used unscaled, which is correct at 1:1.
            m_ScaleWidth = 0;
            m_ScaleHeight = 0;
            try
            {
                // There is no selection until MouseUp has run, and after a successful copy the
                // fields are reset. A second Copy without a new drag therefore returns a 1x1
                // bitmap.
                if (m_OldWidth == 0 || m_OldHeight == 0)
                {
                    return new Bitmap(1, 1);
                }

                //'Here is where we scale the coordinates to the original, if we need to.
                //'This will always happen after a ScaleImage since the width and height of the
                //'picture box control are then smaller than the original.
                if ((mCurrentBitmap.Width != mOriginalBitmap.Width) || (mCurrentBitmap.Height != mOriginalBitmap.Height))
                {
                    if (mCurrentBitmap.Width > mOriginalBitmap.Width)
                    {
                        m_ScaleWidth = (double)mCurrentBitmap.Width / mOriginalBitmap.Width;
                    }
                    else
                    {
                        m_ScaleWidth = (double)mOriginalBitmap.Width / mCurrentBitmap.Width;
                    }

                    if (mCurrentBitmap.Height > mOriginalBitmap.Height)
                    {
                        m_ScaleHeight = (double)mCurrentBitmap.Height / mOriginalBitmap.Height;
                    }
                    else
                    {
                        m_ScaleHeight = (double)mOriginalBitmap.Height / mCurrentBitmap.Height;
                    }

                    // This maps the selection into original-bitmap coordinates in place, using the
                    // same rule as ScaleCoordinates.
                    m_OldX = (int)(m_OldX * m_ScaleWidth);
                    m_OldY = (int)(m_OldY * m_ScaleHeight);
                    m_OldWidth = (int)(m_OldWidth * m_ScaleWidth);
                    m_OldHeight = (int)(m_OldHeight * m_ScaleHeight);
                }


                //  Clear the picture box of any previously drawn rubber band rectangles.
                //  If we don't do this the outline of the rectangle will be left on the
                //  control as is and this will appear in the cropped image saved to the 
                //  hard drive.
                mPictureBox.Invalidate();
                mPictureBox.Refresh();


                //  Create a new bitmap from the original and draw on it from the original
                //  and copy the updated picturebox PictureBox1
                // The source rectangle is in original-bitmap pixels and the destination is drawn
                // at (0,0) at the same size, so the result is a same-resolution crop of the
                // original.
                Rectangle recDest = new Rectangle(m_OldX, m_OldY, m_OldWidth, m_OldHeight);

                //  Create the bitmap that will contain the fully scaled image
                Bitmap bScaled = new Bitmap(recDest.Width, recDest.Height);
                // The Graphics object is disposed straight after the draw. If DrawImage throws,
                // the catch below returns a 1x1 bitmap instead.
                Graphics myGraphic = Graphics.FromImage(bScaled);

                //  Turn off aspect ratio to stretch the image
                myGraphic.DrawImage(mOriginalBitmap, 0, 0, recDest, GraphicsUnit.Pixel);
                myGraphic.Dispose();

                //  re-initialize the old areas that we copied
                //  before we return
                m_OldX = 0;
                m_OldY = 0;
                m_OldWidth = 0;
                m_OldHeight = 0;

                return bScaled;
            }
            catch (Exception)
            {
                // Any failure, including a rectangle that lies outside the original bitmap, gives
                // back a 1x1 bitmap rather than an exception.
                return new Bitmap(1, 1);
            }
        }

        /// <summary>
        /// sets the altersize bitmap to the original size
        /// </summary>
        public Bitmap ScaleImageOriginalSize()
        {
            try
            {
                if (INVALID)
                {
                    return new Bitmap(1, 1);
                }
                
                if (mCurrentBitmap == null)
                    return new Bitmap(1, 1);

                // No new bitmap is made here. Current and original become the same instance, so a
                // later Copy sees equal sizes and does no scaling.
                mCurrentBitmap = mOriginalBitmap;
                mPictureBox.Image = mCurrentBitmap;

                return mOriginalBitmap;
            }
            catch (Exception)
            {
                return new Bitmap(1, 1);
            }
        }

        /// <summary>
        /// this routing updates the size from original 
        /// by adding the value of the integer to the 
        /// width and height of the bitmap and adjusting
        /// accordingly
        /// </summary>
        /// <param name="pZoom"></param>
        public Bitmap Zoom(int pZoom)
        {
            try
            {
                if (INVALID)
                {
                    return new Bitmap(1, 1);
                }
                
                if (mCurrentBitmap == null)
                    return new Bitmap(1, 1);
                

                Int32 iCurWidth = mCurrentBitmap.Width;
                Int32 iCurHeight = mCurrentBitmap.Height;

                // The same step is added to both dimensions, so a negative pZoom shrinks the
                // image. For example, with a 600x800 image and pZoom -10, the request is 590x790,
                // which is then fitted to the aspect ratio by ScaleImage.
                iCurWidth = iCurWidth + pZoom;
                iCurHeight = iCurHeight + pZoom;

                // Growth past the original size in either dimension is refused, and the current
                // bitmap is returned unchanged.
                if ((iCurWidth > mOriginalBitmap.Width) || (iCurHeight > mOriginalBitmap.Height))
                {
                    return mCurrentBitmap;
                }

                mCurrentBitmap = ScaleImage(iCurWidth, iCurHeight);

                mPictureBox.Image = mCurrentBitmap;

                return mCurrentBitmap;
            }
            catch (Exception)
            {
                return new Bitmap(1, 1);
            }
        }

        /// <summary>
        /// resizes the picture box by specifying
        /// height and width
        /// </summary>
        /// <param name="pWidth"></param>
        /// <param name="pHeight"></param>
        public Bitmap ScaleImage(Int32 pWidth, Int32 pHeight)
        {
            try
            {
                if (INVALID)
                {
                    return new Bitmap(1, 1);
                }
                
                if (mCurrentBitmap == null)
                    return new Bitmap(1, 1);


                // Requests larger than the original return the original itself, without replacing
                // the current image.
                if (pWidth > mOriginalBitmap.Width || pHeight > mOriginalBitmap.Height)
                {
                    return mOriginalBitmap;
                }

                //   We do not want to distort the original image so determine
                //   the proper resize ratio where width is greater than height

                Size sRes;

                // GetScale is retried while shrinking the opposite requested dimension by one
                // pixel each time, until the result fits inside the requested box. Each pass only
                // moves one of the two values.
                do
                {
                    sRes = GetScale(mOriginalBitmap.Width, mOriginalBitmap.Height, pWidth, pHeight);
                    if (sRes.Width > pWidth) pHeight--;
                    else if (sRes.Height > pHeight) pWidth--;
                } while (sRes.Width > pWidth || sRes.Height > pHeight);

                // A zero-sized result leaves the previous current bitmap in place, because new
                // Bitmap would reject it.
                if (sRes.Width > 0 && sRes.Height > 0)
                {
                    mCurrentBitmap = null;
                    // The resized copy is built from the original every time, so repeated zooms
                    // don't compound resampling loss.
                    mCurrentBitmap = new Bitmap(mOriginalBitmap, sRes.Width, sRes.Height);
                }

                //  Clear the existing image and reload the PictureBox
                mPictureBox.Image = null;
                mPictureBox.Image = mCurrentBitmap;

                return mCurrentBitmap;
            }
            catch (Exception)
            {
                return new Bitmap(1, 1);
            }
        }

        /// <summary>
        /// utility used by scale image to determine the
        /// height and width
        /// </summary>
        /// <param name="currentImageWidth"></param>
        /// <param name="currentImageHeight"></param>
        /// <param name="desiredImageWidth"></param>
        /// <param name="desiredImageHeight"></param>
        public Size GetScale(Int32 currentImageWidth, Int32 currentImageHeight, Int32 desiredImageWidth, Int32 desiredImageHeight)
        {
            // When unregistered this returns 0x0, which fails the size test in ScaleImage, so the
            // displayed image doesn't change.
            if (INVALID)
            {
                return new Size(0,0);
            }
            
            double sResizingFactor = 0.0;

            // One factor is applied to both axes, so the aspect ratio is kept. The factor comes
            // from whichever desired dimension is smaller. For example, a 600x800 image with
            // desired 300x500 gives 300/600 = 0.5, which is 300x400.
            if (currentImageHeight > currentImageWidth)
            {
                if (desiredImageHeight > desiredImageWidth)
                {
                    sResizingFactor = (double)desiredImageWidth / currentImageWidth;
                }
                else
                {
                    sResizingFactor = (double)desiredImageHeight / currentImageHeight;
                }
            }
            else
            {
                if (desiredImageHeight > desiredImageWidth)
                {
                    sResizingFactor = (double)desiredImageWidth / currentImageWidth;
                }
                else
                {
                    sResizingFactor = (double)desiredImageHeight / currentImageHeight;
                }
            }

            // Truncation can leave the result one pixel short of the request.
            Int32 newWidth = (Int32)(currentImageWidth * sResizingFactor);
            Int32 newHeight = (Int32)(currentImageHeight * sResizingFactor);

            return new Size(newWidth, newHeight);
        }




        /// <summary>
        /// MouseDown starts tracking the mouse
        /// draws a rubberband window-like rectangle
        /// on screen.
        /// </summary>
		public void MouseDown(object sender, MouseEventArgs e)
		{
			if(!m_Tracking)
			{
				// Invalidate clears any frame left on screen from an earlier selection before the
				// new one starts.
				mPictureBox.Invalidate();
				m_Tracking = true;						//turn on tracking
				m_NewX = e.X;				//set new X to current X
				m_NewY = e.Y;					//set new Y to current Y
				m_OldX = e.X;				//set old X to original X
				m_OldY = e.Y;				//set old Y to original Y
				// A 1x1 starting frame is drawn so that the first MouseMove has a frame to erase.
				m_OldWidth = 1;
				m_OldHeight = 1;

				Rectangle rectangle =mPictureBox.RectangleToScreen(new Rectangle(m_OldX, m_OldY, m_OldWidth, m_OldHeight));
				// DrawReversibleFrame inverts screen pixels, so drawing the same rectangle twice
				// erases it. Every draw therefore has to be paired with a redraw of the identical
				// screen rectangle.
				ControlPaint.DrawReversibleFrame(rectangle, Color.Black, FrameStyle.Dashed);
			}
		}

        /// <summary>
        /// the MouseMove fuction is tied in to the pictureobject
        /// event handler within the class definition so that
        /// once the MouseDown event is fired the mouse is
        /// tracked whereby a rubber band like rectangle
        /// is painted on screen (a field) that allows the
        /// user to show crop regions
        /// </summary>
		public void MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if(m_Tracking)
				{
					//  First draw over the old rectangle and clear it.  To do this
					//  we want to make a call to RectangleToScreen prior to the
					//  call to ControlPaint.DrawReversibleFrame.
					Rectangle rectangle = mPictureBox.RectangleToScreen(new Rectangle(m_OldX, m_OldY, m_OldWidth, m_OldHeight));
					// This redraw of the previous rectangle undoes the last frame. The bounds have
					// to be the same values that were drawn last time, so the fields are not
					// updated before this point.
					ControlPaint.DrawReversibleFrame(rectangle, Color.Black, FrameStyle.Dashed);

					//  Reset the local new x and y variables
					m_NewX = e.X;						
					m_NewY = e.Y;

					//  draw a new rubber band like rectangle from our original to our new x,y
					m_OldWidth = e.X - m_OldX;		//update old width
					m_OldHeight = e.Y - m_OldY;	//update old height
					rectangle = mPictureBox.RectangleToScreen(new Rectangle(m_OldX, m_OldY, m_OldWidth, m_OldHeight));
					ControlPaint.DrawReversibleFrame(rectangle, Color.Black, FrameStyle.Dashed);
				}
			}
			catch(Exception)
			{
				// Exceptions during a drag are swallowed, so a failed draw never stops mouse
				// processing.
			}
		}

        /// <summary>
        /// the MouseUp fuction is tied in to the pictureobject
        /// event handler within the class definition so that
        /// once the mouse button is released the selection
        /// is scaled back to the original 
        /// </summary>
		public void MouseUp(object sender, MouseEventArgs e)
		{
			if(m_Tracking)
			{
                //  We need to scale the rectangle back to the original picture image
                ScaleCoordinates();


				m_Tracking = false;						//turn off tracking
				// The frame stays on screen unless mRubberBandReset is set, and this class never
				// sets it. Copy and Refresh clear the frame by invalidating the box.
				if (mRubberBandReset)
				{
					Rectangle rectangle =mPictureBox.RectangleToScreen(new Rectangle(m_OldX, m_OldY, m_OldWidth, m_OldHeight));
					ControlPaint.DrawReversibleFrame(rectangle, Color.Black, FrameStyle.Dashed);
				}
			}
		}

		public Bitmap Image
		{
			get
			{
				// A new 1x1 bitmap is returned on each read while nothing is loaded, never null.
				if (mCurrentBitmap == null ) 
					return new Bitmap(1,1);
				
				return mCurrentBitmap;
			}
			set
			{
				// A null value is ignored, so the image can't be cleared through this property.
				if (value != null)
				{
					mCurrentBitmap = value;
					mPictureBox.Image = mCurrentBitmap;
				}
			}
		}

		public Bitmap ImageOriginal
		{
			get
			{
				if (mOriginalBitmap == null ) 
					return new Bitmap(1,1);
				
				return mOriginalBitmap;
			}
			set
			{
				if (value != null)
				{
					// This changes only the scaling reference, not the display. Later crops and
					// zooms use this bitmap.
					mOriginalBitmap = value;
				}
			}
		}

		public PictureBox PictureBoxX
		{
			get { return mPictureBox; }
		}

		/// <summary>
		/// Each read runs ScaleCoordinates again. After the first run m_OldX and m_OldY already
		/// hold the top-left corner, so repeated reads return the same values.
		/// </summary>
		public int X {
			get {
				ScaleCoordinates();
				return(m_X);
			}
		}

		public int Y {
			get {
				ScaleCoordinates();
				return(m_Y);
			}
		}

		public int Width {
			get {
				ScaleCoordinates();
				return(m_Width);
			}
		}

		public int Height {
			get {
				ScaleCoordinates();
				return(m_Height);
			}
		}

		public void Refresh()
		{
			mPictureBox.Invalidate();
			mPictureBox.Refresh();
		}
	}

	/// <summary>
	/// for debugging purposes; this class has routine for replaying
	/// what the software has recognized
	/// </summary>
	public sealed class DBG
	{
		private Segment SG;
		private AutoScaleImage AS;

        /// <summary>
        /// constructor
        /// </summary>
        public DBG(ref AutoScaleImage pAS, ref Segment pSG,int pZ)
		{
            try
            {
                // AS is set before the check, but a failure throws, so no half-built object
                // reaches the caller.
                this.AS = pAS;
                
                // This uses the same day-times-month rule as Picture.
                if (pZ != (DateTime.Now.Day * DateTime.Now.Month))
                {
                    throw new Errors.GF_RegistrationException("DBG is not registered");
                }
                else
                {
                    this.AS = pAS;
                    this.SG = pSG;
                }

            }
            catch (Errors.GF_RegistrationException)
            {
                throw new Errors.GF_RegistrationException("invalid registration codes");
            }
		}


        #region bar header
        /// <summary>
        /// These values are the column positions filled by LoadBarListView, in the same order as
        /// SetListViewHeadersBar.
        /// </summary>
        public enum HEADER : int
        {
            SEQ = 0,
            Result = 1,
            O = 2,
            X1 = 3,
            Y1 = 4,
            Height = 5,
            Width = 6

        }
        #endregion



        #region bar header return 
        /// <summary>
        /// These values are the column positions filled by LoadBarListView2, matching
        /// SetListViewHeadersBar2.
        /// </summary>
        public enum HEADER2 : int
        {
            ID = 0,
            BarcodeID = 1,
            SEQ = 2,
            O = 3,
            Row = 4,
            Col = 5,
            Height = 6,
            Width = 7,
            Prefix = 8,
            X1 = 9,
            Y1 = 10,
            X2 = 11,
            Y2 = 12,
            Hash = 13

        }
        #endregion

        #region Routines for listview recognized and ocr contents


        /// <summary>
        /// initialize visual types for the recognizing list view part of controls
        /// </summary>
        /// <param name="pListView"></param>
		public void InitializeListView(ListView pListView)
		{
			Font f =  new Font("Courier New",8);

			pListView.View = View.Details;
			pListView.Font = f;
			pListView.GridLines = true;
			pListView.FullRowSelect = true;
			pListView.BorderStyle = BorderStyle.FixedSingle;
			pListView.LabelWrap = false;
			pListView.MultiSelect = false;
			pListView.Scrollable = true;

			pListView.Items.Clear();
			pListView.Columns.Clear();

		}
        /// <summary>
        /// initialize visual types for the create mapping list view part of controls
        /// </summary>
        /// <param name="pListView"></param>
        public void InitializeListViewMapping(ListView pListView)
        {
            Font f = new Font("Courier New", 8);

            pListView.View = View.Details;
            pListView.Font = f;
            pListView.GridLines = true;
            pListView.FullRowSelect = true;
            pListView.BorderStyle = BorderStyle.FixedSingle;
            pListView.LabelWrap = false;
            pListView.MultiSelect = false;
            pListView.Scrollable = true;
            // This is the only difference from InitializeListView: mapping rows get checkboxes.
            pListView.CheckBoxes = true;

            pListView.Items.Clear();
            pListView.Columns.Clear();

        }

        /// <summary>
        /// creates listview column header
        /// </summary>
        /// <param name="pListView"></param>
        /// <param name="pText"></param>
        /// <param name="pAlignment"></param>
        /// <param name="pSize"></param>
		public void CreateListViewColumnHeader(ListView pListView, string pText, string pAlignment, int pSize)
		{
			ColumnHeader ch= new ColumnHeader();

			ch.Text= pText;
			// The comparison is exact and case-sensitive, so any other text, including "left",
			// right-aligns the column.
			if (pAlignment == "LEFT")
			{
				ch.TextAlign = HorizontalAlignment.Left;
			}
			else
			{
				ch.TextAlign = HorizontalAlignment.Right;
			}
			ch.Width = pSize;

			pListView.Columns.Add(ch);
		}

		/// <summary>
		/// this function sets up the headers for listview which 
		/// classifies an OCR recognized element
		/// </summary>
		public void SetListViewHeadersOCR(ListView pListView)
		{
            // Shared width for the eight columns that hold the F12-formatted results.
            int iResults = 130;

            CreateListViewColumnHeader(pListView, "ID", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "S", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "R", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "C", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "*A", "LEFT", 30);
            
            CreateListViewColumnHeader(pListView, "U", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "L", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "N", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "S", "LEFT", 30);
            
            CreateListViewColumnHeader(pListView, "X", "LEFT", 50);
            CreateListViewColumnHeader(pListView, "Y", "LEFT", 50);
            CreateListViewColumnHeader(pListView, "Width", "LEFT", 50);
            CreateListViewColumnHeader(pListView, "Height", "LEFT", 50);
            
            CreateListViewColumnHeader(pListView, "U", "LEFT", iResults);
            CreateListViewColumnHeader(pListView, "L", "LEFT", iResults);
            CreateListViewColumnHeader(pListView, "N", "LEFT", iResults);
            CreateListViewColumnHeader(pListView, "S", "LEFT", iResults);

            CreateListViewColumnHeader(pListView, " ", "LEFT", 20);

            CreateListViewColumnHeader(pListView, "U", "LEFT", iResults);
            CreateListViewColumnHeader(pListView, "L", "LEFT", iResults);
            CreateListViewColumnHeader(pListView, "N", "LEFT", iResults);
            CreateListViewColumnHeader(pListView, "S", "LEFT", iResults);

        }

      
        
        /// <summary>
        /// this function loads the OCR listView
        /// rows
        /// </summary>
        /// <param name="pList"></param>
		public void LoadOCRListView(ListView pList)
		{
            try
            {
                // bFirst stops separator rows being added before the first element. After the
                // first element is written, every new section, row and word gets a marker row.
                bool bFirst = true;
                
                //  if we are not registered then we load nothing
                if (!AS.QuickVerify())
                {
                    return;
                }

                ListViewItem lvitem; 
                 

                //  load the mapping for lower
                foreach (Page.Section PS in SG.PG.SectionList)
                {
                    
                    //  load the mapping for lower
                    if (!bFirst)
                    {
                        //  label the swatch area to show where the swatch resides
                        //  in the page
                        lvitem = new ListViewItem("");
                        // A marker row has an empty first column and puts its letter under the
                        // second header.
                        lvitem.SubItems.Add("S");
                        pList.Items.Add(lvitem);

                    }

                    foreach (Page.SectionRow PSR in PS.RowList)
                    {
                        
                        //  load the mapping for lower
                        if (!bFirst)
                        {
                            //  label the row
                            lvitem = new ListViewItem("");
                            lvitem.SubItems.Add("R");
                            pList.Items.Add(lvitem);
                        }

                        foreach (Page.Word PW in PSR.WordList)
                        {
                        
                            //  we only do this routine if the listview is not the first item(being loaded only once)
                            if (!bFirst)
                            {
                                //  label each word unit 
                                lvitem = new ListViewItem("");
                                lvitem.SubItems.Add("W");
                                pList.Items.Add(lvitem);
                            }
                            
                            //  break out the individual element list from each word
                            //  and display it to the listview object
                            foreach (Page.ElementX PEX in PW.ElementList)
                            {
                                //  load the mapping for lower
                                bFirst = false;
                                
                                //  write the subitems and add it to our list item entry
                                lvitem = new ListViewItem(PEX.HashTableIndex.ToString());
                                
                                //  Set in the swatch i,d
                                lvitem.SubItems.Add(PEX.SectionNumber.ToString());
                                
                                //  Set the row number
                                lvitem.SubItems.Add(Convert.ToString(PEX.RowNumber));

                                lvitem.SubItems.Add(PEX.ColumnNumber.ToString());
                                
                                // Convert.ToChar throws for values outside the char range. The
                                // catch below rewraps that as GF_Exception with the "Segment(1)"
                                // prefix.
                                lvitem.SubItems.Add(Convert.ToChar(PEX.CodeValue).ToString());

                                lvitem.SubItems.Add(Convert.ToChar(PEX.UpperCodeValue).ToString());
                                lvitem.SubItems.Add(Convert.ToChar(PEX.LowerCodeValue).ToString());
                                lvitem.SubItems.Add(Convert.ToChar(PEX.NumericCodeValue).ToString());
                                lvitem.SubItems.Add(Convert.ToChar(PEX.SpecialCodeValue).ToString());
                                
                                lvitem.SubItems.Add(PEX.X0.ToString());
                                lvitem.SubItems.Add(PEX.Y0.ToString());
                                lvitem.SubItems.Add(PEX.Width.ToString());
                                lvitem.SubItems.Add(PEX.Height.ToString());

                                // F12 shows twelve decimals, so close scores can still be told
                                // apart in the grid.
                                lvitem.SubItems.Add(PEX.UpperCodeResult2.ToString("F12"));
                                lvitem.SubItems.Add(PEX.LowerCodeResult2.ToString("F12"));
                                lvitem.SubItems.Add(PEX.NumericCodeResult2.ToString("F12"));
                                lvitem.SubItems.Add(PEX.SpecialCodeResult2.ToString("F12"));

                                // This separates the two result sets to match the blank header
                                // column.
                                lvitem.SubItems.Add("*");
                                
                                lvitem.SubItems.Add(PEX.UpperCodeResult.ToString("F12"));
                                lvitem.SubItems.Add(PEX.LowerCodeResult.ToString("F12"));
                                lvitem.SubItems.Add(PEX.NumericCodeResult.ToString("F12"));
                                lvitem.SubItems.Add(PEX.SpecialCodeResult.ToString("F12"));

                                pList.Items.Add(lvitem);
                            }

                        }
                    }
                }
            }
            catch (Exception bErr)
            {
                throw new Errors.GF_Exception("Segment(1): " + bErr.Message);
            }
		}
        #endregion



        #region Routines for summation of recognized and un-recognized


        /// <summary>
        /// this function sets up the headers for listview which
        /// shows the overview of the recognized blocks
        /// </summary>
		public void SetListViewHeadersBar(ListView pListView)
		{
			
			CreateListViewColumnHeader(pListView, "Sequence", "LEFT", 70);
			CreateListViewColumnHeader(pListView, "Results", "LEFT", 70);
			CreateListViewColumnHeader(pListView, "Degrees", "LEFT", 70);
			CreateListViewColumnHeader(pListView, "X", "LEFT", 60);
			CreateListViewColumnHeader(pListView, "Y", "LEFT", 60);
			CreateListViewColumnHeader(pListView, "Height", "LEFT", 65);
			CreateListViewColumnHeader(pListView, "Width", "LEFT", 60);
			CreateListViewColumnHeader(pListView, "Status", "LEFT", 60);
			CreateListViewColumnHeader(pListView, "Error", "LEFT", 200);

		}


        /// <summary>
        /// this function sets up the headers for listview which
        /// shows actual result set returned from OCR
        /// </summary>
        public void SetListViewHeadersBar2(ListView pListView)
        {

            CreateListViewColumnHeader(pListView, "ID", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "BarcodeID", "LEFT", 40);
            CreateListViewColumnHeader(pListView, "SEQ", "LEFT", 40);
            CreateListViewColumnHeader(pListView, "O", "LEFT", 40);
            CreateListViewColumnHeader(pListView, "Row", "LEFT", 40);
            CreateListViewColumnHeader(pListView, "Col", "LEFT", 40);
            
            CreateListViewColumnHeader(pListView, "Height", "LEFT", 60);
            CreateListViewColumnHeader(pListView, "Width", "LEFT", 60);
            
            CreateListViewColumnHeader(pListView, "Prefix", "LEFT", 60);

            CreateListViewColumnHeader(pListView, "X1", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "Y1", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "X2", "LEFT", 30);
            CreateListViewColumnHeader(pListView, "Y2", "LEFT", 30);

            CreateListViewColumnHeader(pListView, "Hash", "LEFT", 60);

        }

        /// <summary>
        /// this function
        /// loads the listview with the results of the barcode
        /// scans
        /// </summary>
		public void LoadBarListView(ListView pList)
		{
			int iID =0;
			
			//  load the mapping for lower
			for (int iC = 0; iC < SG.BarList.Count; iC++)
			{

				RowStatisticBar RSB = (RowStatisticBar)SG.BarList[iC];

				String sX = "0";

				//  Only add results in visible list,  Rows have at least one
				//  entry "RowStatisticVisible" because it is our null row
				//  so it can be used for comparison
				
				//  Never delete Row 0 or index = 0, it's the dummy col
				//  Rows affected END_OF_LINE and ALIGNMENTS
				if (RSB.Deleted == false)
				{
                    
										
					// The ID counts only rows that are not deleted, so it stays gap-free even when
					// BarList has deleted entries.
					ListViewItem lvitem = new ListViewItem((iID++).ToString());


                    
                    //  if we're not registered show a 'DEMO' entry instead
                    //  of the barcode value.  That way the record
                    //  can be seen but doesn't appear as a valid entry

                    if (!AS.QuickVerify()) //  time to meter
                    {
                        lvitem.SubItems.Add("*DEMO*");
                    }
                    else
                    {
                        lvitem.SubItems.Add(RSB.BarcodeValue);
                        
                    }

                    sX = RSB.Orientation.ToString();
					// Orientation code 1 is shown as 90 degrees; any other value is shown as it
					// is.
					if (sX.Trim() == "1")
					{
						sX = "90";
					}

					lvitem.SubItems.Add(sX);

					//  Information for debugging
					lvitem.SubItems.Add(RSB.X1.ToString());
					lvitem.SubItems.Add(RSB.Y1.ToString());
					// The bounds are inclusive, so Y1=10 and Y2=19 give a height of 10. Height
					// comes before width here to match the header order.
					lvitem.SubItems.Add((RSB.Y2 - RSB.Y1 + 1).ToString());
					lvitem.SubItems.Add((RSB.X2 - RSB.X1 + 1).ToString());

					lvitem.SubItems.Add(RSB.StatusCode.ToString());
					lvitem.SubItems.Add(RSB.StatusMessage.ToString());

					pList.Items.Add(lvitem);
				}

			}

		}

        /// <summary>
        /// this routine loads the listview containing the information returned from the
        /// barcode database contents.  BarcodeID is a third party input, the rest of the
        /// information contained allows the user to locate where the % is happening
        /// in a report or other source of relevance
        /// </summary>
        /// <param name="pList"></param>
        public void LoadBarListView2(ListView pList,DataView pDataView)
        {
            int iID = 0;
            
            //  if we are not registered then we load nothing
            if (!AS.QuickVerify())
            {
                return;
            }

            //  load the mapping for lower
            foreach (DataRowView RSB in pDataView)
            {

                // UniqueID has to convert to int. A DBNull or non-numeric value throws here, and
                // there is no catch in this method.
                iID = System.Convert.ToInt32(RSB["UniqueID"]);

                ListViewItem lvitem = new ListViewItem(iID.ToString());

                
                //  show 6 digit code of third party id meta cache
                lvitem.SubItems.Add(System.Convert.ToString(RSB["BarcodeID"]));
               
                //  Order sequence number of read from page
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Sequence"]));

                //  Shows the PROPER degrees the barcode is in
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Orientation"]));

                lvitem.SubItems.Add(System.Convert.ToString(RSB["RowNumber"]));
                lvitem.SubItems.Add(System.Convert.ToString(RSB["ColumnNumber"]));
                
                //  Used as a reference to determine the pixel width and
                //  maximum size of the character.  Used in conjunction with
                //  prefix to indicated width of single bar in code
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Height"]));
                
                //  Used for routines that track double strike regions within
                //  the codes to eliminate / combine into a single result entity
                //  there are BarcodeTemplate used to track this
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Width"]));

                //  1/2 * height  (if height 10 = 5 pixels)
                //  used to analyze 1/2 width of bars to determine of the
                //  code is part of larger barcode that crosses over rows or even pages
                //  to eliminate false positives is typically helpful
                lvitem.SubItems.Add(System.Convert.ToString(RSB["PrefixSpace"]));

                
                //  shows the coordinates of the barcode and descriptions
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Segment_X1"]));
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Segment_Y1"]));
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Segment_X2"]));
                lvitem.SubItems.Add(System.Convert.ToString(RSB["Segment_Y2"]));

                lvitem.SubItems.Add(System.Convert.ToString(RSB["HashTableIndex"]));

                pList.Items.Add(lvitem);


            }

        }





        #endregion


        #region Routines for creating mappings


        /// <summary>
        /// this function sets up the headers for listview which
        /// shows Disabled/Enables values for mapping
        /// </summary>
        public void SetListViewHeadersMapping(ListView pListView)
        {

            CreateListViewColumnHeader(pListView, "Enabled", "LEFT", 70);
            CreateListViewColumnHeader(pListView, "Unicode", "LEFT", 70);
            CreateListViewColumnHeader(pListView, "HEX", "LEFT", 70);
            CreateListViewColumnHeader(pListView, "Char", "LEFT", 70);
            CreateListViewColumnHeader(pListView, "Description", "LEFT", 100);

        }


        #endregion 






	}
}
