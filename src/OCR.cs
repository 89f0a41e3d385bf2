/*
 * Reads text or barcodes from a bitmap and returns the result through Text and ToString, wrapped
 * as a designer component. A caller sets BitmapImage, either directly, from a file or through a
 * linked picture box, then chooses OCRType and the filter properties. It then calls Process for a
 * run on its own thread, or Process_Start for a worker thread whose state it polls through
 * Progress, ThreadError and ThreadErrorMessage. ProcessGeneric sends text runs to ProcessOCR,
 * which groups the elements found by SG into sections, rows and words and scores each with Engine
 * instances loaded from files resolved against DefaultFolder. Barcode runs go to ProcessBarcode,
 * which hands SG's output to BC, sometimes over several brightness passes. Verify gates most
 * outputs, and when it fails the result is replaced by DemoMessage and a bitmap from BM.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BRIRETO
{
#region OCR

	/// <summary>
	/// All run state lives in instance fields shared by the public methods, the property setters
	/// and any worker thread from Process_Start, and the shown code takes no locks, so one instance
	/// serves one run at a time.
	/// </summary>
	public sealed class OCR : Component
	{

		// Constants

		private const int PROGRESS_MATRIX       =  5;
		/// <summary>
		/// Progress runs from 0 to 100. It is 5 after ToVector and 25 after segmentation, then text
		/// runs add up to 70 more across the characters, and a finally block sets 100.
		/// </summary>
		private const int PROGRESS_SEGMENTATION = 20;
		private const int PROGRESS_REMAINDER    = 70;
		private const int PROGRESS_MODULO       = 10;

		// Private Variables

		private string mText="";
		/// <summary>
		/// Running character total, written after each section in ProcessOCR and read through
		/// Count; a run stopped mid-section keeps the total from the last finished section.
		/// </summary>
		private int mTextCount;
		/// <summary>
		/// Built from the current day multiplied by the month, the same number every helper
		/// constructor here receives. AS is also passed by reference into DB, CS and BC, and it
		/// backs Verify and the registration properties.
		/// </summary>
		private AutoScaleImage AS = new AutoScaleImage(System.DateTime.Now.Day*System.DateTime.Now.Month);
		/// <summary>
		/// Can only become true while Verify(0) passes at assignment time; ProcessOCR checks
		/// Verify(0) again before filling mListView.
		/// </summary>
		private bool mStatistics;
		/// <summary>
		/// Set only by Chez; when true, ProcessOCR skips the demo replacement and Text and ToString
		/// return mText for text runs even if Verify(0) fails.
		/// </summary>
		private bool mChez;
		private bool mChez2;
		private Chez CZ = new Chez(System.DateTime.Now.Day*System.DateTime.Now.Month);
		/// <summary>
		/// These five helpers stay null until InitializeOCR runs from either constructor, and every
		/// processing method dereferences them without a null check.
		/// </summary>
		private Barcode BC;
		private Segment SG;
		private BMP BM;
		private DBG DB;
		private Custom CS;
		/// <summary>
		/// Null until ExtendedPictureBox is given a box; both LoadPictureBox overloads dereference
		/// it.
		/// </summary>
		public Picture PictureBox;
		/// <summary>
		/// Assigned by SetListView or SetListView2 and written to by ProcessOCR when Statistics is
		/// on, so one of those calls must come first.
		/// </summary>
		private ListView mListView;
		private PictureBox mPictureBox;
		private string mBitmapImageFile="";
		/// <summary>
		/// Starts as a 1×1 bitmap rather than null. BitmapImage, BitmapImageFile, SetRegion and
		/// SetSampleColor all replace it, and each run copies it into SG.SegmentBitmap.
		/// </summary>
		private Bitmap mBitmap = new Bitmap(1,1);
		/// <summary>
		/// Holds the bitmap from BM.GetDemoBitmap after the last demo-mode run; DemoResults returns
		/// it, and a licensed run leaves the earlier image in place.
		/// </summary>
		private Bitmap mDemoImage = new Bitmap(1,1);
		/// <summary>
		/// Refers to the last thread started by Process_Start; a new call replaces the reference
		/// without waiting for the old thread.
		/// </summary>
		public Thread Process_Thread;
		/// <summary>
		/// Cooperative stop flag. ProcessOCR checks it after every word, the barcode brightness
		/// loop after every pass, and Process_Abort and ProcessBarcode copy it into SG.Abort and
		/// BC.Abort.
		/// </summary>
		private bool mAbort;
		private int mProgress;
		private bool mThreadError;
		/// <summary>
		/// True only for runs started by Process_Start; the catch blocks then store the error in
		/// mThreadError and mThreadErrorMessage instead of throwing.
		/// </summary>
		private bool mThreadProcessing;
		private string mThreadErrorMessage="";
		private LanguageType mLanguage;

		// OCR Files

		private string mDefaultFolder="";

		/// <summary>
		/// Bare file names; SetCharacterPathFiles joins each with DefaultFolder through AddFolder,
		/// and setting Language resets all ten to these values.
		/// </summary>
		private string mUpperCaseCharacterMapFile="UpperCaseCharacters.map";
		private string mLowerCaseCharacterMapFile="LowerCaseCharacters.map";
		private string mNumericCharacterMapFile="NumericCharacters.map";
		private string mSpecialCharacterMapFile="SpecialCharacters.map";
		private string mAllCharacterMapFile="AllCharacters.map";

		private string mUpperCaseCharacterFile="UpperCaseCharacters.nn";
		private string mLowerCaseCharacterFile="LowerCaseCharacters.nn";
		private string mNumericCharacterFile="NumericCharacters.nn";
		private string mSpecialCharacterFile="SpecialCharacters.nn";
		private string mAllCharacterFile="AllCharacters.nn";

		// OCR Path Files

		private string mUpperCaseCharacterMapPathFile="";
		/// <summary>
		/// This group and the one below stay empty until SetCharacterPathFiles runs, which happens
		/// from DefaultFolder, GetCharacterSet, SetCharacterSet and ProcessOCR, so VerifyNetworks
		/// always sees freshly built paths.
		/// </summary>
		private string mLowerCaseCharacterMapPathFile="";
		private string mNumericCharacterMapPathFile="";
		private string mSpecialCharacterMapPathFile="";
		private string mAllCharacterMapPathFile="";

		private string mUpperCaseCharacterPathFile="";
		private string mLowerCaseCharacterPathFile="";
		private string mNumericCharacterPathFile="";
		private string mSpecialCharacterPathFile="";
		private string mAllCharacterPathFile="";

		// Neural Networks

		private Engine mUpperCaseCharacterNetwork;
		/// <summary>
		/// Created lazily by VerifyNetworks, the four per-set networks only while their Analyze
		/// flag is on, and disposed and set back to null by SetCharacterFiles when Language is
		/// assigned.
		/// </summary>
		private Engine mLowerCaseCharacterNetwork;
		private Engine mNumericCharacterNetwork;
		private Engine mSpecialCharacterNetwork;
		private Engine mAllCharacterNetwork;

		// Analyze Types

		private bool mUpperCaseAnalyze=true;
		/// <summary>
		/// Each flag decides whether AnalyzeOCR runs its network or marks the element's Ignore
		/// field for that set; switching one off after a run does not free a loaded network.
		/// </summary>
		private bool mLowerCaseAnalyze=true;
		private bool mNumericAnalyze=true;
		private bool mSpecialCharacterAnalyze=true;

		// OCR Type

		private OCRTypes mOCRType;

		// Barcode Type

		private BarcodeTypes mBarcodeType=BarcodeTypes.Code39Extended;
		/// <summary>
		/// Copied into BC.CheckSum at each ProcessBarcode call, so changes take effect on the next
		/// run only.
		/// </summary>
		private bool mCheckSum=true;
		/// <summary>
		/// Copied into BC before decoding; the ErrorCharacter setter turns a NUL character into
		/// '*'.
		/// </summary>
		private char mErrorCharacter='?';

		// Filters

		private double mBrightnessInteger=7;
		/// <summary>
		/// mBrightnessInteger holds the 1 to 9.9 scale that Brightness shows, and mBrightness holds
		/// that value divided by ten. The setter keeps them in step, so 7 gives 0.7.
		/// </summary>
		private double mBrightness=0.7f;
		/// <summary>
		/// Mirrored into SG.Despeckle by the Despeckle setter; this field only serves the getter.
		/// </summary>
		private int mDespeckle=1;

		// Constructors
        private System.ComponentModel.Container components;

        /// <summary>
        /// Creates the designer container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Adding the component to the container lets the container's Dispose reach this instance
        /// as well.
        /// </summary>
        public OCR(System.ComponentModel.IContainer container)
        {

            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            // The designer container is set up before InitializeOCR builds the helper objects.
            InitializeComponent();
            InitializeOCR();

        }
        //****************************************

        public OCR()
        {

            ///
            /// This call is required by the Windows.Forms Designer.
            /// Required for designer support.
            ///
            InitializeComponent();
            // InitializeOCR runs from both constructors, so SG, BM, DB, CS and BC exist before any
            // property that forwards to them is set.
            InitializeOCR();

        }
        //****************************************

        private void InitializeOCR()
        {
            // Any failure while building the helpers is rethrown as GF_LoadException carrying only
            // the inner message, so the component cannot be constructed half-initialised without
            // the caller seeing an error.
            try
            {

                // Loaded in Memory

                SG = new Segment(System.DateTime.Now.Day*System.DateTime.Now.Month);
                // SG must exist before DB, CS and BC, which receive it and AS by reference.
                BM = new BMP(System.DateTime.Now.Day*System.DateTime.Now.Month);
                DB = new DBG(ref AS, ref SG, System.DateTime.Now.Day*System.DateTime.Now.Month);
                CS = new Custom(ref AS, ref SG, System.DateTime.Now.Day*System.DateTime.Now.Month);
                BC = new Barcode(ref AS, ref SG, System.DateTime.Now.Day*System.DateTime.Now.Month);

            }
            catch (Exception ex)
            {

                throw new Errors.GF_LoadException("Error initializing BRIRETO. " + ex.Message);

            }
        }
        //****************************************

		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup runs only for disposing true, meaning a call to Dispose() rather
			// than finalization; here it covers just the designer container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		//****************************************

		// Process
        
        public Thread Process_Start()
		{

			// Each start clears the abort flags and the previous error, so a stop requested in an
			// earlier run cannot end this one at once. If the thread cannot be created or started,
			// null is returned and the message is stored rather than thrown.
			try
			{

                // Abort
                mAbort = false;
                // SG and BC keep their own abort flags, so all three must be reset together.
                SG.Abort = false;
                BC.Abort = false;

				// Disable Threading
                mThreadProcessing=true;
				// With mThreadProcessing true, an exception in the worker is stored for
				// ThreadError and ThreadErrorMessage, because throwing on the worker thread would
				// not reach this caller.
				mThreadError=false;
				mThreadErrorMessage="";

				// Initialize Thread

				Process_Thread = new Thread(this.ProcessGeneric);

				// Kick off Thread
				Process_Thread.Start();

				// Return
				return Process_Thread;

			}
			catch (Exception ex)
			{

				// Errors
				mThreadError=true;
				// Reached only when creating or starting the thread fails; work done on the thread
				// reports errors through ProcessGeneric's catch.
				mThreadErrorMessage = "Error processing OCR. " + ex.Message;

				// Return
				return null;

			}
		}
        //****************************************

        public void Process_Abort(Thread pThread)
		{

            // Abort
            mAbort = true;
            // Only flags are raised here; the thread is neither joined nor aborted. The run ends
            // when ProcessOCR's per-word check, SG or BC sees the flag, and callers can join the
            // returned Thread to wait.
            SG.Abort = true;
            BC.Abort = true;

		}

        /// <summary>
        /// Runs the whole pipeline on the caller's thread; clearing mThreadProcessing makes
        /// ProcessGeneric throw errors instead of storing them.
        /// </summary>
        public void Process()
		{

			try
			{

                // Disable Threading
                mThreadProcessing = false;
				mThreadError=false;
				mThreadErrorMessage="";

				// Process Start
                ProcessGeneric();

			}
			catch (Exception ex)
			{

				// Errors raised after an abort request are swallowed, so a stopped run returns
				// quietly with whatever mText holds.
				if (!mAbort)
				{

					throw new Errors.GF_Exception("Error processing OCR: " + ex.Message);

				}

			}

		}
        //****************************************

		public Bitmap ToBitmap()
		{

			try
			{

                // Level 2 accepts any ProductID and depends only on AS.QuickVerify; failure yields
                // a 1×1 placeholder rather than an exception.
                if(!Verify(2))
                    return new Bitmap(1, 1);

                // Returns whatever SG produced from the last ToVector or segmentation, so it needs
                // a prior run or a DebugSegment("Page") call.
                return SG.ToBitmap();

			}
			catch (Exception ex)
			{

				throw new Errors.GF_BitmapException("Error getting bitmap. " + ex.Message);

			}

		}
        //****************************************

		public Vector OriginalSample(int i)
		{

			try
			{

				// Validate Product Code
                if (!Verify(2))
                    return new Vector(1, 1);

                // i indexes SG's hashed matrices, the same index that each Page.ElementX carries
                // as HashTableIndex and that AnalyzeOCR reads.
                Vector HM = SG.HashedOriginalMatrix(i);

				// Return
				return HM;

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Error getting original sample. " + ex.Message);

			}

		}
        //****************************************

		public Bitmap OriginalSampleBitmap(int i)
		{

			// Same lookup as OriginalSample, returned as a bitmap through the vector's GetBitmap
			// property.
			try
			{

				// Validate Product Code
                if (!Verify(2))
                    return new Bitmap(1, 1);

                Vector HM = SG.HashedOriginalMatrix(i);

				// Return
                return HM.GetBitmap;

			}
			catch (Exception ex)
			{

				throw new Errors.GF_BitmapException("Error original bitmap. " + ex.Message);

			}

		}
        //****************************************

		public Bitmap ReducedSampleBitmap(int i)
		{

			// Unlike the original-sample accessors, the reduced sample needs Verify(0), which also
			// requires ProductID 0 or 2.
			try
			{

				// Validate Product Code
                if (!Verify(0))
                    return new Bitmap(1, 1);

                // The reduced matrix is the same one AnalyzeOCR turns into the string fed to the
                // networks.
                Vector HM = SG.HashedSampleMatrix(i);

				// Return
                return HM.GetBitmap;

			}
			catch (Exception ex)
			{

				throw new Errors.GF_BitmapException("Error getting reduced bitmap. " + ex.Message);

			}

		}
        //****************************************

		public Vector ReducedSample(int i)
		{

			try
			{

				// Validate Product Code
                if (!Verify(0))
                    return new Vector(1, 1);

                Vector HM = SG.HashedSampleMatrix(i);

				// Return
				return HM;

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Error getting reduced sample. " + ex.Message);

			}

		}
        //****************************************

		public string OriginalSampleString(int i)
		{

			try
			{

                // On failure an empty string comes back instead of RTF text, so callers cannot
                // tell a refusal from an empty sample.
                if (!Verify(0))
                    return "";

				// PrintRTF renders the matrix as RTF text for display in a rich text control.
				Vector HM = SG.HashedOriginalMatrix(i);

                return HM.PrintRTF();

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Error getting original sample string. " + ex.Message);

			}

		}
        //****************************************

		public string ThinnedSampleString(int i)
		{

			try
			{

                if (!Verify(0))
                    return "";

				// Reads the thinned form of sample i, which no other method in this class uses.
				Vector HM = SG.HashedThinnedMatrix(i);

				return HM.PrintRTF();

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Error getting thinned sample string. " + ex.Message);

			}

		}
        //****************************************

		public string ReducedSampleString(int i)
		{

			try
			{

				// Validate Product Code
                if (!Verify(0))
                    return "";

                Vector HM = SG.HashedSampleMatrix(i);

				// Return
                return HM.PrintRTF();

			}
			catch (Exception ex)
			{

				// Unlike its neighbours, this rethrow adds no prefix to the message.
				throw new Errors.GF_Exception(ex.Message);

			}

		}
        //****************************************

		public Bitmap SetSampleColor(int X1, int Y1, int X2, int Y2)
		{

			// The marked bitmap returned by BM replaces mBitmap, so the next run segments the
			// marked image, not the original.
			try
			{

				// Validate Product Code
                if (!Verify(1))
                    return new Bitmap(1,1);

				// Get Region
				mBitmap = BM.SetSampleColor(mBitmap,X1,Y1,X2,Y2);

				// Return
				return mBitmap;

			}
			catch (Exception ex)
			{

				throw new Errors.GF_Exception(ex.Message);

			}

		}
        //****************************************

		public void SetRegion(int pX, int pY, int pWidth, int pHeight)
		{

			// The current BitmapImage, which is mBitmap, is passed in and the result replaces
			// mBitmap directly without a call to BM.SetBitmap.
			try
			{

				// Load Region
				mBitmap = this.BM.SetBitmapRegion(this.BitmapImage,pX,pY,pWidth,pHeight);

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Error setting regions. " + ex.Message);

			}

		}
        //****************************************

		public void GetSectionList(ref ComboBox pList)
		{

            // Sections exist only after ProcessOCR or DebugSegment("Sections") has run; with none
            // the list is simply cleared.
            if (!Verify(0))
				return;

			// Clear List
			pList.Items.Clear();

			foreach (Page.Section S in SG.PG.SectionList)
			{

				// Add Item
				pList.Items.Add(S);

			}

			// Selecting index 0 only when items exist avoids the ArgumentOutOfRangeException that
			// SelectedIndex raises on an empty ComboBox.
			if (pList.Items.Count>0)
			{

				pList.SelectedIndex=0;

			}

		}
        //****************************************

		public void DebugSegment(string pType)
		{

			// Lets a caller run the segmentation steps one at a time for inspection. An unknown
			// pType does nothing, and an exception from any step becomes GF_LoadException.
			try
			{

                if (!Verify(0))
					return;

				// Choice

				if (pType=="Page")
				{

                    // The Page step copies the same bitmap and brightness as ProcessOCR but also
                    // applies FilterX and FilterY with RemoveHorizontal and RemoveVertical, and it
                    // leaves SG.SetDebug on for the later steps.
                    SG.SegmentBitmap = mBitmap;
                    SG.Brightness = mBrightness;
					SG.ToVector();
					SG.FilterX(SG.RemoveHorizontal);
					SG.FilterY(SG.RemoveVertical);
					SG.SetDebug=true;
					SG.GetAllCharacters_Dynamic_ScanHorizontal();

				}
				else if (pType=="Sections")
				{

					// ProcessOCR calls CalculateSections, CalculateRows, CalculateWords and
					// CalculateColumns in that order after segmentation; this method leaves the
					// order to the caller.
					SG.PG.CalculateSections();

				}
				else if (pType=="Rows")
				{

					SG.PG.CalculateRows();

				}
				else if (pType=="Words")
				{

					SG.PG.CalculateWords();

				}
				else if (pType=="Columns")
				{

					SG.PG.CalculateColumns();

				}

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException ("Error calculating debug segment. " + ex.Message);

			}

		}
        //****************************************

		public Bitmap DebugSegmentBitmap(string pType)
		{

			// Pairs with DebugSegment: each name returns the bitmap SG kept for that step, and an
			// unknown name returns a 1×1 placeholder.
			try
			{

                if (!Verify(0))
                    return new Bitmap(1, 1);

				// Choice

				if (pType=="Page")
				{

					// The Page case goes through ToBitmap, so it applies Verify(2) in addition to
					// the Verify(0) check above.
					return this.ToBitmap();

				}
				else if (pType=="Sections")
				{

					return SG.DebugSegmentSectionBitmap;

				}
				else if (pType=="Rows")
				{

					return SG.DebugSegmentRowBitmap;

				}
				else if (pType=="Words")
				{

					return SG.DebugSegmentWordBitmap;

				}
				else if (pType=="Columns")
				{

					return SG.DebugSegmentColumnBitmap;

				}


				// Return
				return new Bitmap(1,1);

			}
			catch (Exception ex)
			{

				throw new Errors.GF_BitmapException ("Error getting debug bitmap. " + ex.Message);

			}

		}
        //****************************************

		public void GetCharacterSet (ListView pListView)
		{

			try
			{

				// Paths are rebuilt first so a DefaultFolder set since the last run is honoured.
				SetCharacterPathFiles();

				Manager MG = new Manager(DB);

				// Only the combined map path is given to Manager for reading the character set.
				MG.AllCharacterMapPathFile = mAllCharacterMapPathFile;

				MG.GetCharacterSet(pListView);

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException(ex.Message);

			}

		}
        //****************************************

		public void SetCharacterSet (ListView pListView)
		{

			try
			{

				// Writing needs all five map paths, unlike GetCharacterSet, which only reads the
				// combined map.
				SetCharacterPathFiles();

				Manager MG = new Manager(DB);

				MG.UpperCaseCharacterMapPathFile = mUpperCaseCharacterMapPathFile;
				MG.LowerCaseCharacterMapPathFile = mLowerCaseCharacterMapPathFile;
				MG.NumericCharacterMapPathFile = mNumericCharacterMapPathFile;
				MG.SpecialCharacterMapPathFile = mSpecialCharacterMapPathFile;
				MG.AllCharacterMapPathFile = mAllCharacterMapPathFile;

				// Engines that VerifyNetworks has already created keep their loaded maps; they are
				// rebuilt only after SetCharacterFiles clears them.
				MG.SetCharacterSet(pListView);

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException(ex.Message);

			}

		}
        //****************************************

		public void SetListView(ListView pListView)
		{

			try
			{

                // Text mode needs Verify(0) and only prepares headers, because ProcessOCR fills
                // the rows later when Statistics is on. Barcode mode skips the licence check and
                // loads the bar list at once.
                if (OCRType == OCRTypes.Text)
                {

                    if (!Verify(0))
						return;

					// Load
					mListView = pListView;

					// Clear List
					mListView.Items.Clear();

					// Initialize
					DB.InitializeListView(pListView);

					// Set Headers
					DB.SetListViewHeadersOCR(pListView);

				}
				else
				{

					// Load
					mListView = pListView;

					// Clear List
					mListView.Items.Clear();

					// Initialize
					DB.InitializeListView(pListView);

					// Set Headers
					DB.SetListViewHeadersBar(pListView);

					// Load List
					DB.LoadBarListView(pListView);

				}

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Error creating listview. " + ex.Message);

			}

		}
        //****************************************

		public void SetListView2(ListView pListView)
		{

			try
			{

				// The second list view applies to barcode runs only, and text mode leaves it
				// untouched.
				if (OCRType==OCRTypes.Text)
				{
					return;
				}

				// Validate Product
                if (Verify(1))
				{

					// Load
					mListView = pListView;

					// Clear List
					mListView.Items.Clear();

					// Initialize
					DB.InitializeListView(pListView);

					// Set Headers
					DB.SetListViewHeadersBar2(pListView);

					// Load List
					DB.LoadBarListView2(pListView, SG.SegementDataView1);
					// Rows from both SG data views go into the same list, the first view's rows
					// ahead of the second's.
					DB.LoadBarListView2(pListView, SG.SegementDataView2);

				}

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Error creating listview. " + ex.Message);

			}

		}
        //****************************************

		public bool Chez(object pC, int pZ)
		{

			// b1 and b2 keep their false defaults unless every check below passes and both AS
			// calls return.
			bool b1 =false;
			bool b2 =false;
            int n1=-1;

			AS.Encrypt(" ");

			bool blResult=false;

			try
			{

				// Validate Form
				System.Windows.Forms.Form fm = (Form) pC;

				if (fm==null)
				{

					throw new Errors.GF_LoadException("Invalid registration keys. ");

				}

				// Validate
				if(this.OrderID!="666")
				{

					// Any mismatch in OrderID, pZ, visibility, or the form's name, caption or tag
					// ends in the same catch, so the caller cannot tell which check failed.
					throw new Errors.GF_LoadException("Invalid registration keys. ");

				}

				// pZ must equal the day times the month times the year at the moment of the call.
				// The conditions are tested left to right, and a null Tag throws
				// NullReferenceException, which the catch also reports as not registered.
				if
					(
					(pZ!=(DateTime.Now.Day*DateTime.Now.Month*DateTime.Now.Year))
					|| (true!=fm.Visible)
					|| (fm.Name.ToString().Trim()!="BribeDor")
					|| (fm.Text.ToString().Trim()!="www.BribeDor.example  [Convert Image to Text]")
					|| (fm.Tag.ToString().Trim()!="This is an BribeDor Application. It is proprietary software of www.BribeDor.example, a division of Example Software, and protected by copyright. Distribution of this software in any form is a violation of copyright.")
					)
				{

					throw new Errors.GF_LoadException("Invalid registration keys. ");

				}

				b1=AS.QuickVerify();
				b2=AS.Verify(); 

			}
			catch(Exception)
			{

				throw new Errors.GF_LoadException("OCR is not registered. ");

			}
			{

				// Reached only when the checks above pass, because the catch always throws; a
				// refusal leaves mChez as it was. The flags map as follows. QuickVerify false
				// with Verify true gives 1. Both false gives 0. QuickVerify true gives -1.
				if (!b1 && b2)
				{

					n1=1;

				}
				else if (!b1 && !b2)
				{

					n1=0;

				}
				else if (b1)
				{

					n1=-1;

				}

				// Together with the mapping above, mChez becomes true whenever QuickVerify returns
				// false, and the method returns true only when Verify succeeds while QuickVerify
				// does not.
				if (n1>=0)
				{

					mChez=true;

				}

				if (n1==1)
				{

					blResult=true;

				}

			}

			return blResult;

		}
		//****************************************

       
        private void ProcessGeneric()
		{

			// Resets mText, the abort flags and progress at the start of every run, whether it was
			// launched by Process or Process_Start.
			try
			{

                // Text
                mText = "";

                // Abort
                mAbort = false;
                SG.Abort = false;
                BC.Abort = false;

                // Progress
                mProgress = 0;

                // OCRType is read once per run; changing it during a threaded run takes effect on
                // the next one.
                if (OCRType == OCRTypes.Text)
                {

                    // Process Text
                    this.ProcessOCR();


                }
                else
                {

                    // Set
                    double lOriginalBrightness = Brightness;

                    // Barcode retries step brightness up by 0.3 from the current value, for up to
                    // ten passes (from the original value to 2.7 above it). Example: 7 gives 7.0, 7.3,
                    // ... 9.7. The setter caps values at 9.9.
                    for (double lBrightness = lOriginalBrightness; lBrightness < lOriginalBrightness + 3; lBrightness += 0.3)
                    {

                        // Load
                        Brightness = lBrightness;

                        // Process Text
                        this.ProcessBarcode();

                        // Check
                        if (BC.Status > 0 || !ErrorCorrection || mAbort)
                        {

                            // The loop stops after the first pass where BC.Status is positive,
                            // after a single pass when ErrorCorrection is off, or as soon as an
                            // abort is seen.
                            break;

                        }

                    }

                    // Restore
                    Brightness = lOriginalBrightness;

                }

            }
			catch (Exception ex)
			{

				// Check
				if  ((!mAbort) && (!mThreadProcessing))
				{
					
					// Report
					throw new Errors.GF_Exception("Error processing OCR: " + ex.Message);
					
				}
				else if (!mAbort)
				{

					// Set
					mThreadError=true;
					// Three outcomes: a synchronous run rethrows as GF_Exception, a threaded run
					// stores the message and sets mThreadError, and an aborted run discards the
					// error.
					mThreadErrorMessage = "Error processing OCR. " + ex.Message;

				}

			}

		}
        //****************************************

		public void ProcessBarcode()
		{

			// ProcessBarcode is public, and called directly it skips the resets done by
			// ProcessGeneric, so mAbort and mText keep their earlier values.
			try
			{

				// Version
				if (this.IDECheck())
				{

					// Reached only when IDECheck is true. An empty key, or one that CZ rejects
					// against the product name and codes, clears RegistrationCodes and calls
					// AS.Verify again.
					if (this.ActivationKey.Trim().Length>0)
					{

						// Verify
						bool b1 = CZ.VerifyActivationKey(this.ProductName,this.RegistrationCodes,this.ActivationKey);

						if (b1==false)
						{

							this.RegistrationCodes = "";
							this.AS.Verify();

						}

					}
					else
					{

						this.RegistrationCodes = "";
						this.AS.Verify();

					}

				}


				// Debug
				SG.DebugTime("xStart Time");
				// Debug output stays off during real runs; only DebugSegment("Page") switches it
				// on.
				SG.SetDebug=false;

				// Load
				SG.SegmentBitmap = mBitmap;
                SG.Brightness = mBrightness;
				// Cleared on every call, including each brightness pass from ProcessGeneric, so
				// each pass segments into an empty list.
				SG.BarList.Clear();

				// Convert to Vector
				SG.ToVector();

				// Report progress
				mProgress=PROGRESS_MATRIX;

				// Get Characters
				SG.GetAllBars_Dynamic_ScanHorizontal();

				// Report progress
				mProgress=mProgress+PROGRESS_SEGMENTATION;

                // Abort
                SG.Abort = mAbort;
                // The abort flags follow this class's own, so an Abort raised during segmentation
                // also stops decoding.
                BC.Abort = mAbort;

                // Progress
                mProgress = 0;

                // Merge Repeated Codes
                BC.MergeBarcodes();
				// Type, checksum and error character are copied to BC before decoding, because BC
				// does not read them from this class.
				BC.BarcodeType = BarcodeType;
				// Copying these values on every call means property changes between runs are
				// picked up without rebuilding BC.
				BC.CheckSum = CheckSum;
				BC.ErrorCharacter = ErrorCharacter;

				// Choice
				switch (BarcodeType)
				{

					// Both Code 39 variants go through the same decoder; BC receives the exact
					// type through BarcodeType above.
					case BarcodeTypes.Code39:
					case BarcodeTypes.Code39Extended:

						// Process
							BC.Process_Code39();
							BC.SetText();

						break;

                    // All four Code 128 variants share Process_Code128, which also receives the
                    // exact variant through BC.BarcodeType.
                    case BarcodeTypes.Code128:
                    case BarcodeTypes.Code128A:
                    case BarcodeTypes.Code128B:
                    case BarcodeTypes.Code128C:

                        // Process
							BC.Process_Code128();
							BC.SetText();

						break;

                    case BarcodeTypes.Standard2of5:

                        // Process
							BC.Process_2of5();
							BC.SetText();

						break;

                    case BarcodeTypes.Interleaved2of5:

                        // Process
							BC.Process_2of5Int();
							BC.SetText();

						break;

                    case BarcodeTypes.Code93:

                        // Process
							BC.Process_Code93();
							BC.SetText();

						break;

                    case BarcodeTypes.Codabar:

                        // Process
							BC.Process_Codabar();
							BC.SetText();

						break;

                    case BarcodeTypes.EAN_13:

                        // Process
							BC.Process_EAN13();
							BC.SetText();

						break;

                    // UPC-A is decoded with the EAN-13 routine, and BC.BarcodeType still carries
                    // UPC_A.
                    case BarcodeTypes.UPC_A:

                        // Process
							BC.Process_EAN13();
							BC.SetText();

						break;

					// An enum value with no case throws here, and the catch below reports it like
					// any other processing error.
					default:
						throw new Errors.GF_Exception("Unknown Barcode type");

				}

				// Decrypt
				mText=AS.Decrypt(BC.Text);

				// Demo
                if (!Verify(1) && !mChez2)
				{

					// Demo
					this.mDemoImage = this.BM.GetDemoBitmap(this.mText);
					// In demo mode the decoded text goes only into mDemoImage, and mText holds the
					// demo notice.
					this.mText = this.DemoMessage;

				}

			}
			catch (Exception ex)
			{

				// Check
				if ((!mAbort) && (!mThreadProcessing))
				{

					// Report
					throw new Errors.GF_Exception("Error processing OCR: " + ex.Message);

				}
				else if (!mAbort)
				{

					// Set
					mThreadError=true;
					// Same reporting rule as ProcessGeneric. In a threaded run the error is stored
					// and the brightness loop goes on, because nothing is rethrown to it.
					mThreadErrorMessage = "Error processing OCR. " + ex.Message;

				}

			}
			finally
			{

				// Set
				mProgress=100;

			}

		}
        //****************************************

		private void ProcessOCR()
		{

            // Text
            mText = "";

			// A failure throws GF_Exception with the Process(0) prefix whether or not the run is
			// threaded; ProcessGeneric's catch then decides whether to rethrow or store it.
			try
			{

				// Version

				if (IDECheck())
				{

					// Same licence step as in ProcessBarcode, run only when IDECheck is true.
					if (this.ActivationKey.Trim().Length>0)
					{

						// Verify
						bool b1 = CZ.VerifyActivationKey(this.ProductName,this.RegistrationCodes,this.ActivationKey);

						if (b1==false)
						{

							this.RegistrationCodes = "";
							this.AS.Verify();

						}

					}
					else
					{

						this.RegistrationCodes = "";
						this.AS.Verify();

					}

				}

                // Set File
                SetCharacterPathFiles();

                // Debug
                SG.SetDebug=false;
				// Path files are rebuilt just above, so networks that VerifyNetworks creates later
				// use the current DefaultFolder.
				SG.DebugTime("xStart Time");

				// Load
				SG.SegmentBitmap = mBitmap;
                // mBrightness is the tenth-scale value from the Brightness setter, for example 0.7
                // for 7.
                SG.Brightness = mBrightness;

				// Convert to Vector
				SG.ToVector();

				// Report progress
				mProgress=PROGRESS_MATRIX;

				// Get Characters
                SG.GetAllCharacters_Dynamic_ScanHorizontal();

				// Report progress
				mProgress=mProgress+PROGRESS_SEGMENTATION;

				// Organize
				SG.PG.CalculateSections();
				// The page is organised in the fixed order sections, rows, words, columns, then
				// counts; ColumnCount, read after these calls, is the denominator for progress.
				SG.PG.CalculateRows();
				SG.PG.CalculateWords();
				SG.PG.CalculateColumns();
				SG.PG.CalculateCounts();

				// Load Neural Network
				SG.DebugTime("Start Verify Networks");

                // Networks load only after segmentation, so a missing network file surfaces as
                // GF_LoadException after the image has been segmented.
                VerifyNetworks();

				// Analyze
				SG.DebugTime("Start Analysis");

				// Counters
				int iSectionCount=0;
				int iRowCount=0;
				int iWordCount=0;
				int iCharacterCount=0;

				// Process Characters
				foreach (Page.Section S in SG.PG.SectionList)
				{

					// Nested walk: section, then row, then word, then the elements of each word.
					foreach (Page.SectionRow L in S.RowList)
					{

						// Each word's elements are sorted with the X0 key before analysis, so the
						// networks score them in that order.
						foreach (Page.Word W in L.WordList)
						{

							// Sort Vertical

							W.ElementList.Sort(new Page.ElementSort((int)Page.ElementSort.SortOrder.X0));

							// Process Elements
							foreach (Page.ElementX E in W.ElementList)
							{

								// Analyze
								this.AnalyzeOCR(E.HashTableIndex,E);

								// Counts every element on the page, not per word, which is what
								// ComputeProgress receives.
								iCharacterCount++;

							}

							// Zones
							W.SetZones();

							// Customize 1
							CS.Customize(W);

							// Analyze
							W.Process();

							// Customize 2
							CS.Customize2(W);

							// The character count runs across the whole page, so progress grows steadily
							// across words.
							ComputeProgress(iCharacterCount,SG.PG.ColumnCount);

							// Each word is analysed, zoned, customised twice and processed before
							// the next word starts, and CS.Customize and CS.Customize2 run around
							// W.Process in that order.
							iWordCount++;

							if (mAbort)
							{

								// An abort leaves mText empty and skips SetPrint, the statistics
								// and the demo step; the finally block still sets progress to 100.
								return;

							}

						}

						iRowCount++;

					}

					// Set
					mTextCount=iCharacterCount;

					// mTextCount is written once per finished section, so it grows in steps while
					// the run is in progress.
					iSectionCount++;

				}

				// Text
				SG.PG.SetPrint();

				// SetPrint runs before ToString, and the text comes from the page after all words
				// are processed.
				mText = SG.PG.ToString();

				// End Analysis
				SG.DebugTime("Stop Analysis");

				// Stats
				if (mStatistics && Verify(0))
				{

					// mListView must have been set through SetListView beforehand, and the check
					// uses Verify(0) again at the end of the run.
					DB.LoadOCRListView(mListView);

				}


				// Demo
                if (!Verify(0) && !mChez)
				{

					// Demo
					mDemoImage = this.BM.GetDemoBitmap(mText);
					// The real text survives only inside mDemoImage, and mText holds the notice.
					mText = this.DemoMessage;

				}

			}
			catch (Exception ex)
			{

				// Report
				if (!mAbort)
				{
					
					// Report
					throw new Errors.GF_Exception("Process(0): " + ex.Message);
					
				}

			}
			finally
			{

				// Set
				mProgress=100;


			}

		}
        //****************************************

		private string AnalyzeOCR(int pHashTableIndex, Page.ElementX pElement)
		{

			// Get matrices
			string strInputMatrix = SG.HashedSampleMatrix(pHashTableIndex).ToString().Trim();

			// Load Neural Networks
			this.mAllCharacterNetwork.NN.InputOneBitPatternToNetwork(strInputMatrix);
			// The combined network is fed and propagated on every call, because each enabled set
			// below maps its code back through it with GetResultFromCode and GetMapItem.
			this.mAllCharacterNetwork.NN.ForwardPropagateInputPattern();

			// Upper Case
			if (mUpperCaseAnalyze)
			{

				// Every enabled network gets the same trimmed string form of the reduced sample
				// matrix, then is propagated before its results are read.
				this.mUpperCaseCharacterNetwork.NN.InputOneBitPatternToNetwork(strInputMatrix); 
				this.mUpperCaseCharacterNetwork.NN.ForwardPropagateInputPattern(); 

				// GetTargetValue returns the target and also writes the result into
				// UpperCodeResult through the ref argument; the code from ToCode is then looked up
				// in the combined network.
				pElement.UpperCodeTarget = mUpperCaseCharacterNetwork.GetTargetValue(ref pElement.UpperCodeResult);
				pElement.UpperCodeValue = mUpperCaseCharacterNetwork.ToCode();
				pElement.UpperCodeResult2 = mAllCharacterNetwork.GetResultFromCode(pElement.UpperCodeValue);
				pElement.UpperItem = mAllCharacterNetwork.GetMapItem(pElement.UpperCodeValue);

			}
			else
			{

				// Skip
				pElement.UpperIgnore=true;

			}

			// Lower Case
			if (this.mLowerCaseAnalyze)
			{

				this.mLowerCaseCharacterNetwork.NN.InputOneBitPatternToNetwork(strInputMatrix); 
				this.mLowerCaseCharacterNetwork.NN.ForwardPropagateInputPattern(); 

				pElement.LowerCodeTarget = mLowerCaseCharacterNetwork.GetTargetValue(ref pElement.LowerCodeResult);
				pElement.LowerCodeValue = mLowerCaseCharacterNetwork.ToCode();
				pElement.LowerCodeResult2 = mAllCharacterNetwork.GetResultFromCode(pElement.LowerCodeValue);
				pElement.LowerItem = mAllCharacterNetwork.GetMapItem(pElement.LowerCodeValue);

			}
			else
			{

				// Skip
				pElement.LowerIgnore=true;

			}

			// Numeric
			if (mNumericAnalyze)
			{

				this.mNumericCharacterNetwork.NN.InputOneBitPatternToNetwork(strInputMatrix); 
				this.mNumericCharacterNetwork.NN.ForwardPropagateInputPattern(); 

				pElement.NumericCodeTarget = mNumericCharacterNetwork.GetTargetValue(ref pElement.NumericCodeResult);
				pElement.NumericCodeValue = mNumericCharacterNetwork.ToCode();
				pElement.NumericCodeResult2 = mAllCharacterNetwork.GetResultFromCode(pElement.NumericCodeValue);
				pElement.NumericItem = mAllCharacterNetwork.GetMapItem(pElement.NumericCodeValue);

			}
			else
			{

				// Skip
				pElement.NumericIgnore=true;

			}

			//Special Character
			if (mSpecialCharacterAnalyze)
			{

				this.mSpecialCharacterNetwork.NN.InputOneBitPatternToNetwork(strInputMatrix); 
				this.mSpecialCharacterNetwork.NN.ForwardPropagateInputPattern(); 

				pElement.SpecialCodeTarget = mSpecialCharacterNetwork.GetTargetValue(ref pElement.SpecialCodeResult);
				pElement.SpecialCodeValue = mSpecialCharacterNetwork.ToCode();
				pElement.SpecialCodeResult2 = mAllCharacterNetwork.GetResultFromCode(pElement.SpecialCodeValue);
				pElement.SpecialItem = mAllCharacterNetwork.GetMapItem(pElement.SpecialCodeValue);

			}
			else
			{

				// Skip
				pElement.SpecialIgnore=true;

			}

			// Evaluate
			pElement.Process();

			// The result is always an empty string and ProcessOCR discards it; everything reaches
			// the page through the fields written on pElement and its Process call.
			return "";

		}
        //****************************************

		private bool VerifyNetworks()
		{
			
			// Each per-set Engine is created only while its set is enabled and its field is null,
			// and the combined network is always ensured. Later calls reuse what exists, and a
			// load failure becomes GF_LoadException.
			try
			{

				// Check if network is created
				if(mUpperCaseAnalyze&&(this.mUpperCaseCharacterNetwork == null))
					this.mUpperCaseCharacterNetwork = new Engine(System.DateTime.Now.Day*System.DateTime.Now.Month,this.mUpperCaseCharacterPathFile, this.mUpperCaseCharacterMapPathFile);

				if(mLowerCaseAnalyze&&(this.mLowerCaseCharacterNetwork == null))
					this.mLowerCaseCharacterNetwork = new Engine(System.DateTime.Now.Day*System.DateTime.Now.Month,this.mLowerCaseCharacterPathFile, this.mLowerCaseCharacterMapPathFile);
 
				if(mNumericAnalyze&&(this.mNumericCharacterNetwork == null))
					this.mNumericCharacterNetwork = new Engine(System.DateTime.Now.Day*System.DateTime.Now.Month,this.mNumericCharacterPathFile, this.mNumericCharacterMapPathFile);

				if(mSpecialCharacterAnalyze&&(this.mSpecialCharacterNetwork == null))
					this.mSpecialCharacterNetwork = new Engine(System.DateTime.Now.Day*System.DateTime.Now.Month,this.mSpecialCharacterPathFile, this.mSpecialCharacterMapPathFile);


				// The combined network is needed even with every set disabled, since AnalyzeOCR
				// always feeds it and its map is handed to the page below.
				if(this.mAllCharacterNetwork == null)
					this.mAllCharacterNetwork = new Engine(System.DateTime.Now.Day*System.DateTime.Now.Month,this.mAllCharacterPathFile, this.mAllCharacterMapPathFile);

				// Match Map
				SG.PG.MP = this.mAllCharacterNetwork.MP;

			}
			catch (Exception ex)
			{

				throw new Errors.GF_LoadException("Unable to load neural network files. " + ex.Message);

			}

			// Returns true on every path that does not throw, so callers only need to handle the
			// exception.
			return true;

		}
        //****************************************

		private void SetCharacterPathFiles()
		{
			
			// Map
			this.mAllCharacterMapPathFile		= AddFolder(this.mAllCharacterMapFile);

			// Each bare name is joined to DefaultFolder; with an empty folder the name is used as
			// given.
			this.mUpperCaseCharacterMapPathFile = AddFolder(this.mUpperCaseCharacterMapFile);
			this.mLowerCaseCharacterMapPathFile = AddFolder(this.mLowerCaseCharacterMapFile);
			this.mNumericCharacterMapPathFile   = AddFolder(this.mNumericCharacterMapFile);
			this.mSpecialCharacterMapPathFile   = AddFolder(this.mSpecialCharacterMapFile);

			// Files
			this.mAllCharacterPathFile = AddFolder(this.mAllCharacterFile);

			this.mUpperCaseCharacterPathFile = AddFolder(this.mUpperCaseCharacterFile);
			this.mLowerCaseCharacterPathFile = AddFolder(this.mLowerCaseCharacterFile);
			this.mNumericCharacterPathFile = AddFolder(this.mNumericCharacterFile);
			this.mSpecialCharacterPathFile = AddFolder(this.mSpecialCharacterFile);

		}
        //****************************************

		private void SetCharacterFiles()
		{

			// Disposes and clears all five networks so the next VerifyNetworks loads them again.
			// An exception in any step is discarded by the empty catch, leaving the remaining
			// fields as they were.
			try
			{

				// Release

				if (this.mUpperCaseCharacterNetwork != null)
				{

					mUpperCaseCharacterNetwork.Dispose();
					mUpperCaseCharacterNetwork = null;

				}

				if (this.mLowerCaseCharacterNetwork != null)
				{

					mLowerCaseCharacterNetwork.Dispose();
					mLowerCaseCharacterNetwork = null;

				}

				if (this.mNumericCharacterNetwork != null)
				{

					mNumericCharacterNetwork.Dispose();
					mNumericCharacterNetwork = null;

				}

				if (this.mSpecialCharacterNetwork != null)
				{

					mSpecialCharacterNetwork.Dispose();
					mSpecialCharacterNetwork = null;

				}

				if (this.mAllCharacterNetwork != null)
				{

					mAllCharacterNetwork.Dispose();
					mAllCharacterNetwork = null;

				}

				// Set

				if (this.mLanguage==LanguageType.English)
				{

					// Map Files
					this.mUpperCaseCharacterMapFile = "UpperCaseCharacters.map";
					// Both branches assign the same names, and each assignment replaces any name
					// set through the file properties, so custom names must be set after Language.
					this.mLowerCaseCharacterMapFile = "LowerCaseCharacters.map";
					this.mNumericCharacterMapFile = "NumericCharacters.map";
					this.mSpecialCharacterMapFile = "SpecialCharacters.map";
					this.mAllCharacterMapFile = "AllCharacters.map";


					// Map Files
					this.mUpperCaseCharacterFile = "UpperCaseCharacters.nn";
					this.mLowerCaseCharacterFile = "LowerCaseCharacters.nn";
					this.mNumericCharacterFile = "NumericCharacters.nn";
					this.mSpecialCharacterFile = "SpecialCharacters.nn";
					this.mAllCharacterFile = "AllCharacters.nn";

				}
				else
				{


					// Map Files
					this.mUpperCaseCharacterMapFile = "UpperCaseCharacters.map";
					this.mLowerCaseCharacterMapFile = "LowerCaseCharacters.map";
					this.mNumericCharacterMapFile = "NumericCharacters.map";
					this.mSpecialCharacterMapFile = "SpecialCharacters.map";
					this.mAllCharacterMapFile = "AllCharacters.map";


					// Map Files
					this.mUpperCaseCharacterFile = "UpperCaseCharacters.nn";
					this.mLowerCaseCharacterFile = "LowerCaseCharacters.nn";
					this.mNumericCharacterFile = "NumericCharacters.nn";
					this.mSpecialCharacterFile = "SpecialCharacters.nn";
					this.mAllCharacterFile = "AllCharacters.nn";


				}

			}
			catch (Exception)
			{

			}

		}
        //****************************************

		private bool IDECheck()
		{

			// True only while a debugger is attached and the activation key differs from the
			// placeholder literal checked below.
			bool bl1=false;

			// IDE 
			if (this.ActivationKey.Trim()==@"<ACTIVATION_KEY>")
				return false;

			// Check
			if(System.Diagnostics.Debugger.IsAttached)
			{

				// Demo
				bl1=true;

			}

			// Return
			return bl1;

		}
		//****************************************

		private bool Verify(int pProductIndex)
		{

			// Product

			bool bl1 = AS.QuickVerify();

			// Return
			if (pProductIndex==0)
				if ((0==AS.ProductID) || (2==AS.ProductID))
					return bl1;

			// Level 0 passes for ProductID 0 or 2, level 1 for ProductID 1 or 2, level 2 for any
			// ProductID, and any other level fails. Example: ProductID 1 at level 0 returns false
			// whatever QuickVerify says.
			if (pProductIndex==1)
				if ((1==AS.ProductID) || (2==AS.ProductID))
					return bl1;

			if (pProductIndex==2)
				return bl1;

			// Return
			return false;

		}
		//****************************************

		private void ComputeProgress(int pCharacterCount, int pCharacterTotal)
		{

			// Calculate
			mProgress=PROGRESS_MATRIX+PROGRESS_SEGMENTATION+System.Convert.ToInt32(pCharacterCount*PROGRESS_REMAINDER/pCharacterTotal);
            // The integer division happens before the conversion. With 33 of 200 characters,
            // 33*70/200 is 11, giving 5+20+11=36. pCharacterTotal must be nonzero, because 0
            // throws DivideByZeroException, and counts above the total are capped at 100.
            if (mProgress > 100)
                mProgress = 100;

        }
		//****************************************

		private string AddFolder(string pFile)
		{
			// A blank folder returns the file name as given. Otherwise the folder is trimmed and
			// stored back into the field, then joined with a backslash unless it already ends in
			// one, so "data" and "data\" both give "data\AllCharacters.map".
			if (this.mDefaultFolder.Trim().Length==0)
				return pFile;

			mDefaultFolder = mDefaultFolder.Trim();
			int n1 = mDefaultFolder.Length;

			if (mDefaultFolder.EndsWith(@"\"))
			{

				pFile =  mDefaultFolder + pFile;

			}
			else
			{

				pFile =  mDefaultFolder + @"\" + pFile;

			}

			return pFile;

		}
		//****************************************


		public double ToDouble(object value)
		{
			// Null is rejected with ArgumentNullException; invariant culture makes "0.7" convert
			// the same way under any system locale.
			if (value == null)
				throw new ArgumentNullException("value");
			return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		#region Barcode

		[Category("Barcode")]
		[Description("Barcode")]
		[Browsable(true)]
		public BarcodeTypes BarcodeType
		{

			get
			{

				// Read once per ProcessBarcode call and copied into BC before the decoder switch.
				return mBarcodeType;

			}

			set
			{

				mBarcodeType = value;

			}

		}

		//****************************************

		[Category("Barcode")]
		[Description("Include a Checksum value in the barcode")]
		[Browsable(true)]
		public bool CheckSum
		{
			get
			{

				return mCheckSum;

			}

			set
			{

				mCheckSum = value;

			}

		}

		//****************************************

		[Category("Barcode")]
		[Description("Specify a character to denote an error in the barcode.")]
		[Browsable(true)]
		public char ErrorCharacter
		{
			get
			{
				
				return mErrorCharacter;

			}

			set
			{
				// char.Parse of a one-character string gives the same character back, so this only
				// tests for NUL: '\0' becomes '*', and any other character is stored as given.
				if (char.Parse(value.ToString())==0)
					mErrorCharacter = '*';
				else
					mErrorCharacter = value;

			}

		}

		//****************************************

        [Category("Barcode")]
        [Description("Toggle Error Correction.")]
        [Browsable(true)]
        public bool ErrorCorrection
        {
            get
            {

                // The getter reads SG only, and the setter writes both SG and BC. When false,
                // ProcessGeneric makes a single barcode pass with no brightness retries.
                return SG.ErrorCorrection;

            }

            set
            {

                // Load
				SG.ErrorCorrection = value;
				BC.ErrorCorrection = value;
            }

        }

        //****************************************

		#endregion

		#region BitmapImage

        public void LoadPictureBox(Bitmap pBitmap)
        {

            // Load
            PictureBox.LoadPictureBox(pBitmap);

            // Set
            BitmapImage = PictureBox.ImageOriginal;

        }
        //****************************************

        public void LoadPictureBox(string pFileName)
        {

            // Load
            PictureBox.LoadPictureBox(pFileName);

            // Set
            BitmapImage = PictureBox.ImageOriginal;

        }
        //****************************************

        [Browsable(false)]
		public Bitmap BitmapImage
		{

			get
			{

				return mBitmap;

			}

			set

			{

				// The old reference is dropped, not disposed. Assigning null leaves mBitmap null
				// and skips BM.SetBitmap.
				if (mBitmap!=null)
				{

					mBitmap = null;

				}

                // Load
                mBitmap = value;

				if (mBitmap!=null)
				{

					// Load
					BM.SetBitmap(mBitmap);

                }

            }

		}

		//****************************************

		[Browsable(false)]
		public string BitmapImageFile
		{

			get
			{

				return mBitmapImageFile;

			}

			set

			{

				// A blank or whitespace name is ignored and keeps the current file and bitmap; a
				// null value throws NullReferenceException from Trim. The bitmap that
				// BM.SetBitmapFile returns becomes mBitmap.
				if (value.Trim().Length>0)
				{

					mBitmapImageFile=value;
					mBitmap = BM.SetBitmapFile(mBitmapImageFile);

				}

			}

		}

		//****************************************

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		[Category("Image")]
		[Description("Integrate a PictureBox control to the OCR Component. This provides crop and copy image functionality based on user mouse lasso selection.")]
		public PictureBox ExtendedPictureBox
		{

			get
			{

				return mPictureBox;

			}

			set
			{

				// Remove
				if (mPictureBox!=null && this.PictureBox!=null)
				{

					// Handlers from the previous Picture are removed from the previous box before
					// a new one is built, so mouse events are not handled twice.
					mPictureBox.MouseDown -= new MouseEventHandler(this.PictureBox.MouseDown);
					mPictureBox.MouseMove -= new MouseEventHandler(this.PictureBox.MouseMove);
					mPictureBox.MouseUp -= new MouseEventHandler(this.PictureBox.MouseUp);

				}

				// Set
				mPictureBox = value;

				// Validate
				if (mPictureBox!=null)
				{

					// A new Picture wraps the box on every assignment; assigning null clears
					// mPictureBox but leaves the old Picture in PictureBox.
					this.PictureBox = new Picture(System.DateTime.Now.Day*System.DateTime.Now.Month,value);

				}

			}

		}

		#endregion

		#region Filters

		[Browsable(false)]
		public double SectionHorizontalSpace
		{

			// Pass-through to SG with no local copy, like the other segmentation limits in this
			// region.
			get
			{

				return SG.SectionHorizontalSpace;

			}

			set
			{

				// Set
				SG.SectionHorizontalSpace=value;

			}

		}


		//****************************************

		[Browsable(false)]
		public double SectionVerticalSpace
		{

			get
			{

				return SG.SectionVerticalSpace;

			}

			set
			{

				// Set
				SG.SectionVerticalSpace=value;

			}

		}


		//****************************************

		[Category("Filters")]
		[Description("Brightness filter. Values are 1 to 9, 1 being the darkest and 9 the lightest. Used for grayscale and color images. If an image is too light use higher numbers to also include the lighter pixels. If an image is too dark, then use lower numbers to exclude extraneous pixels.")]
		[Browsable(true)]
		public double Brightness
		{

			get
			{

				// Returns the 1 to 9.9 scale value, not the tenth-scale value passed to SG.
				return Convert.ToDouble(mBrightnessInteger, System.Globalization.CultureInfo.InvariantCulture);

			}

			set
			{

				// Load
				if (value>=10)
				{

					// Values of 10 or more are clamped to 9.9 given as a float literal, which
					// widens to about 9.8999996; values below 1 become 1, so 0.5 is stored as 1
					// and sent to SG as 0.1.
					value=Convert.ToDouble(9.9f, System.Globalization.CultureInfo.InvariantCulture);

				}
				else if (value<1)
				{

					value=Convert.ToDouble(1, System.Globalization.CultureInfo.InvariantCulture);

				}
				mBrightnessInteger =value;
				// SG receives the tenth-scale value here at once, and each run copies mBrightness
				// into SG again before segmenting.
				mBrightness = Convert.ToDouble(value/10, System.Globalization.CultureInfo.InvariantCulture);

				// Load
				SG.Brightness=Convert.ToDouble(value/10, System.Globalization.CultureInfo.InvariantCulture);

			}

		}

		//****************************************

		[Category("Filters")]
		[Description("Minimum size of a character. All characters that contain pixels less than the Despeckle value will be ignored. Eliminates noise from darker images.")]
		[Browsable(true)]
		public int Despeckle
		{

			get
			{

				return mDespeckle;

			}

			// Kept in this class and in SG; the getter reads the local copy.
			set
			{

				// Set
				mDespeckle = value;

				// Load
				SG.Despeckle=value;

			}

		}

		//****************************************

		[Category("Filters")]
		[Description("Maximum number of characters to be processed on a page")]
		[Browsable(true)]
		public int MaximumCharacters
		{

			get
			{

				// Read and written on SG directly, so the value survives only as long as SG does.
				return SG.MaximumCharacters;

			}

			set
			{

				// Set
				SG.MaximumCharacters=value;

			}

		}

		//****************************************

		[Category("Filters")]
		[Description("Maximum number of pixels to include in processing. All characters that contain pixels greater than the FilterMaximum value will be ignored. Elimates large letters, graphics, lines, logo's, from being processed")]
		[Browsable(true)]
		public int MaximumSize
		{

			get
			{

				return SG.MaximumSize;

			}

			set
			{

				// Set
				SG.MaximumSize=value;

			}

		}

		//****************************************

		[Category("Filters")]
		[Description("Maximum width of a character. Process only characters that are less than the MaximumWidth in pixels. Eliminates horizontal lines from being processed.")]
		[Browsable(true)]
		public int MaximumWidth
		{

			get
			{

				return SG.MaximumWidth;

			}

			set
			{

				// Set
				SG.MaximumWidth=value;

			}
		}

		//****************************************

		[Category("Filters")]
		[Description("Maximum height of a character. Process only characters that are less than the MaximumHeight in pixels. Eliminates vertical lines from being processed.")]
		[Browsable(true)]
		public int MaximumHeight
		{

			get
			{

				return SG.MaximumHeight;

			}

			set
			{

				// Set
				SG.MaximumHeight=value;

			}

		}

		//****************************************

		[Category("Filters")]
		[Description("Minimum pixel width of horizontal lines. Eliminates horizontal lines less than or equal to the FileHorizonal value in width.")]
		[Browsable(false)]
		public int RemoveHorizontal
		{

			get
			{

				// Only DebugSegment("Page") applies this value, through FilterX; ProcessOCR and
				// ProcessBarcode never call the filters.
				return SG.RemoveHorizontal;

			}

			set
			{

				// Set
				SG.RemoveHorizontal=value;

			}

		}

		//****************************************

		[Category("Filters")]
		[Description("Minimum pixel height of vertical lines. Eliminates vertical lines less than or equal to the FileVertical value in height.")]
		[Browsable(false)]
		public int RemoveVertical
		{

			get
			{

				return SG.RemoveVertical;

			}

			set
			{

				// Set
				SG.RemoveVertical=value;

			}

		}

		#endregion

		#region Thread

		[Browsable(false)]
		public int Progress
		{

			get
			{

				// Not synchronised; a polling thread may read a value that a running worker is
				// about to replace.
				return mProgress;

			}
		}

		//*******************************************************************************

		[Browsable(false)]
		public bool Abort
		{

			get
			{

				return mAbort;

			}

			// Only the local flag changes here, unlike Process_Abort; ProcessBarcode copies it
			// into SG and BC after segmentation, and ProcessOCR reads it after each word.
			set
			{

				mAbort = value;

			}
		}

		//*******************************************************************************

		[Browsable(false)]
		public bool ThreadError
		{

			// Set only by runs started with Process_Start; both this and the message are cleared
			// when Process or Process_Start begins a new run.
			get
			{

				return mThreadError;

			}
		}

		//*******************************************************************************

		[Browsable(false)]
		public string ThreadErrorMessage
		{

			get
			{

				return mThreadErrorMessage;

			}
		}

		#endregion

		#region Product


		//*******************************************************************************

		[Browsable(true)]
		[Description("Copyright")]
		[Category("License")]
		[DefaultValue("")]
		public string Copyright
		{

			get
			{

				return @"Copyright Example Software, LLC 2007";

			}

		}

		//*******************************************************************************

		[Browsable(true)]
		[Category("License")]
		[Description("Version")]
		[DefaultValue("")]
		public string Version
		{

			get
			{

				// Reads the version of the assembly that contains this class through reflection on
				// every access.
				System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
				AssemblyName assemName = assem.GetName();

				string s1 = assemName.Version.ToString();

				return s1;

			}

		}

		//*******************************************************************************

		#endregion

		#region Text

		//*******************************************************************************

		public override string ToString()
		{

            // Same logic as the Text property. Text mode returns mText, which already holds the
            // demo notice after a demo run; barcode mode decrypts BC.Text afresh on each call.
            if (OCRType == OCRTypes.Text)
            {

                if (Verify(0) || mChez)
                {

                    return mText;

                }
                else
                {

                    return this.DemoMessage;

                }

            }
            else
            {

                if (Verify(1))
                {

                    // Barcode output depends only on Verify(1); mChez does not affect this branch.
                    return AS.Decrypt(BC.Text);

                }
                else
                {

                    return this.DemoMessage;

                }

            }

		}

		//*******************************************************************************

		[Browsable(false)]
		public string Text
		{

			get
			{

                // Text mode needs Verify(0) or the flag set by Chez; otherwise DemoMessage is
                // returned even if mText holds real text.
                if (OCRType == OCRTypes.Text)
                {

                    if (Verify(0) || mChez)
                    {

                        return mText;

                    }
                    else
                    {

                        return this.DemoMessage;

                    }

                }
                else
                {

                    if (Verify(1))
                    {

                        return AS.Decrypt(BC.Text);

                    }
                    else
                    {

                        return this.DemoMessage;

                    }

                }

			}

		}

		//*******************************************************************************

		[Browsable(false)]
		public int Count
		{

			get
			{

				// Reflects the last finished section of the most recent text run.
				return mTextCount;

			}
		}

		//*******************************************************************************

		[Browsable(false)]
		public string DemoMessage
		{

			get
			{

                string msg;

                // The notice differs only in the product named in its second sentence, text or
                // barcode, chosen by the current OCRType.
                if (OCRType == OCRTypes.Text)
                {

                    msg = msg = "This Demo of the OCR.Net Component will \r\ndisplay the processed text results to a readonly window. " +
                            "\r\n\r\nRegistration of the [OCR.Net Component API/SDK] will \r\noutput the processed text results to a text string. \r\n\r\nwww.BribeDor.example";

				}
                else
                {

                    msg = "This Demo of the OCR.Net Component will \r\ndisplay the processed text results to a readonly window. " +
                            "\r\n\r\nRegistration of the [OCR.Net Barcode API/SDK] will \r\noutput the processed barcode results to a text string. \r\n\r\nwww.BribeDor.example";

                }

                return msg;

			}
		}

		//*******************************************************************************

		[Browsable(false)]
		public Bitmap DemoResults
		{

			get
			{

				// Holds whatever the last demo-mode run produced; a licensed run does not clear
				// it.
				return this.mDemoImage;

			}

		}

		#endregion

		#region OCR

		//*******************************************************************************

		[Category("\tOCR")]
		[Description("Process Text or Barcodes")]
		[DefaultValue(true)]
		[Browsable(true)]
		public OCRTypes OCRType
		{

			get
			{

				// Read once at the start of each run and again by Text, ToString, DemoMessage and
				// the list view methods, so changing it after a run alters what those return.
				return mOCRType;

			}

			set
			{

				mOCRType = value;

			}

		}

		//*******************************************************************************

		[Category("\tOCR")]
		[Description("Language to Process")]
		[DefaultValue(true)]
		[Browsable(true)]
		public LanguageType Language
		{

			get
			{

				return mLanguage;

			}

			set
			{

				// Assigning Language always disposes the loaded networks and resets every file
				// name, even when the value is unchanged.
				mLanguage = value;

				// Load Character Sets
				SetCharacterFiles();

			}

		}

		//*******************************************************************************

		[EditorAttribute(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("\tOCR")]
		[Description("Path containing OCR Files")]
		[DefaultValue(true)]
		[Browsable(true)]

		public string DefaultFolder
		{

			get
			{

				return mDefaultFolder;

			}

			set
			{

				// Paths are rebuilt at once, but networks already loaded keep their old files
				// until SetCharacterFiles clears them.
				mDefaultFolder = value;
				SetCharacterPathFiles();
			}

		}

		//*******************************************************************************

		[Category("CharacterSets")]
		[Description("Analyze Upper Case Characters.")]
		[DefaultValue(true)]
		[Browsable(true)]
		public bool AnalyzeUpperCaseCharacters
		{

			get
			{

				return mUpperCaseAnalyze;

			}

			set
			{

				// Takes effect on the next run: enabling a set makes VerifyNetworks load its
				// network, and disabling one marks elements as ignored while the loaded network
				// stays in memory.
				mUpperCaseAnalyze=value;

			}

		}

		//*******************************************************************************

		[Category("CharacterSets")]
		[Description("Analyze Lower Case Characters.")]
		[DefaultValue("yes")]
		[Browsable(true)]
		public bool AnalyzeLowerCaseCharacters
		{

			get
			{

				return mLowerCaseAnalyze;

			}

			set
			{

				mLowerCaseAnalyze=value;

			}

		}

		//*******************************************************************************

		[Category("CharacterSets")]
		[Description("Analyze Numeric Characters.")]
		[DefaultValue("yes")]
		[Browsable(true)]
		public bool AnalyzeNumericCharacters
		{

			get
			{

				return mNumericAnalyze;

			}

			set
			{

				mNumericAnalyze=value;

			}

		}

		//*******************************************************************************

		[Category("CharacterSets")]
		[Description("Analyze Special Characters.")]
		[DefaultValue("yes")]
		[Browsable(true)]
		public bool AnalyzeSpecialCharacters
		{

			get
			{

				return mSpecialCharacterAnalyze;

			}

			set
			{

				mSpecialCharacterAnalyze=value;

			}

		}

		//*******************************************************************************

		[Category("NetworkFiles")]
		[Description("Location of UpperCaseCharacter neural network file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string UpperCaseCharacterFile
		{

			get
			{

				return mUpperCaseCharacterFile;

			}

			set
			{

				// A new name affects only paths built afterwards and networks created afterwards,
				// and assigning Language resets it to the default.
				mUpperCaseCharacterFile = value;

			}

		}

		//*******************************************************************************

		[Category("NetworkFiles")]
		[Description("Location of LowerCaseCharacter neural network file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string LowerCaseCharacterFile
		{

			get
			{

				return mLowerCaseCharacterFile;

			}

			set
			{

				mLowerCaseCharacterFile = value;

			}

		}

		//*******************************************************************************

		[Category("NetworkFiles")]
		[Description("Location of NumericCharacter neural network file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string NumericCharacterFile
		{

			get
			{

				return mNumericCharacterFile;

			}

			set
			{

				mNumericCharacterFile = value;

			}

		}

		//*******************************************************************************

		[Category("NetworkFiles")]
		[Description("Location of SpecialCharacter neural network file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string SpecialCharacterFile
		{

			get
			{

				return mSpecialCharacterFile;

			}

			set
			{

				mSpecialCharacterFile = value;

			}

		}

		//**************************

		[Category("NetworkFiles")]
		[Description("Location of All Character neural network file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string AllCharacterFile
		{

			get
			{

				return mAllCharacterFile;

			}

			set
			{

				mAllCharacterFile = value;

			}

		}

		//*******************************************************************************

		[Category("MapFiles")]
		[Description("Location of UpperCaseCharacter map file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string UpperCaseCharacterMapFile
		{

			get
			{

				return mUpperCaseCharacterMapFile;

			}

			set
			{

				// Same rule as the network file names: the map is read only when its Engine is
				// next created.
				mUpperCaseCharacterMapFile = value;

			}

		}

		//*******************************************************************************

		[Category("MapFiles")]
		[Description("Location of LowerCaseCharacter map file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string LowerCaseCharacterMapFile
		{

			get
			{

				return mLowerCaseCharacterMapFile;

			}

			set
			{

				mLowerCaseCharacterMapFile = value;

			}

		}

		//*******************************************************************************

		[Category("MapFiles")]
		[Description("Location of NumericCharacter Map file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string NumericCharacterMapFile
		{

			get
			{

				return mNumericCharacterMapFile;

			}

			set
			{

				mNumericCharacterMapFile = value;

			}

		}

		//*******************************************************************************

		[Category("MapFiles")]
		[Description("Location of SpecialCharacter map file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string SpecialCharacterMapFile
		{

			get
			{

				return mSpecialCharacterMapFile;

			}

			set
			{

				mSpecialCharacterMapFile = value;

			}

		}

		//*******************************************************************************

		[Category("MapFiles")]
		[Description("Location of All Character map file.")]
		[DefaultValue("")]
		[Browsable(false)]
		public string AllCharacterMapFile
		{

			get
			{

				return mAllCharacterMapFile;

			}

			set
			{

				mAllCharacterMapFile = value;

			}

		}

		//*******************************************************************************

		#endregion

		#region Registration

		//*******************************************************************************

		[Category("Registration")]
		[Description("Product Name")]
		[DefaultValue("Standard")]
		[Browsable(true)]
		public string ProductName
		{

			get
			{

				// The registration properties store trimmed values on AS, and a null value throws
				// NullReferenceException from Trim.
				return this.AS.ProductName;

			}

			set
			{

				this.AS.ProductName=value.Trim();

			}

		}

		//*******************************************************************************

		[Category("Registration")]
		[Description("Registered Customer Name")]
		[DefaultValue("Demo")]
		[Browsable(true)]
		public string CustomerName
		{

			get
			{

				return this.AS.CustomerName;

			}

			set
			{

				this.AS.CustomerName=value.Trim();

			}

		}

		//*******************************************************************************

		[Category("Registration")]
		[Description("Registered Order ID")]
		[DefaultValue("")]
		[Browsable(true)]
		public string OrderID
		{

			get
			{

				return this.AS.OrderID;

			}

			set
			{

				// Chez compares this value, read back through AS, against a fixed order ID.
				this.AS.OrderID=value.Trim();

			}

		}

		//*******************************************************************************

		[Category("Registration")]
		[Description("RegistrationCodes")]
		[DefaultValue("")]
		[Browsable(true)]
		public string RegistrationCodes
		{

			get
			{

				return this.AS.RegistrationCodes;

			}

			set
			{

				// ProcessOCR and ProcessBarcode clear this value when a debugger is attached and
				// the activation key is missing or rejected.
				this.AS.RegistrationCodes=value.Trim();

			}

		}

		//*******************************************************************************

		[Category("Registration")]
		[Description("ActivationKey")]
		[DefaultValue("")]
		[Browsable(true)]
		public string ActivationKey
		{

			get
			{

				return this.AS.ActivationKey;

			}

			set
			{

				this.AS.ActivationKey=value.Trim();

			}

		}

		//*******************************************************************************

		#endregion

		#region Results

		//*******************************************************************************

		[Category("Results")]
		[Description("Integrate results to ListViews.")]
		[Browsable(false)]
		public bool Statistics
		{

			get
			{

				return mStatistics;

			}

			// A true value is kept only if Verify(0) passes at the moment of assignment; otherwise
			// the flag is forced to false.
			set
			{

				// Validate
				if (!Verify(0))
				{

					mStatistics=false;
					return;

				}

				mStatistics = value;

			}

		}

		#endregion

	}

#endregion

}
