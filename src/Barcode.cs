/*
 * Turns rows of measured bar and space widths, held in SG.BarList, into decoded text for Codabar,
 * Code 93, EAN-13, 2 of 5, interleaved 2 of 5, Code 128 and Code 39. The Process_ methods that
 * decode each sort the rows and flag as deleted any row whose bar count does not fit the format.
 * For the rest they group each row's items into characters, turn widths into bit or W/N strings,
 * look those up in switch tables or the Code 128 table, and write BarcodeValue and a status onto
 * the row, checking start, stop and checksum characters where the format has them. An exception
 * inside a row's decoding block marks only that row deleted; other exceptions are rethrown as
 * Errors.GF_Exception. CheckSum, ErrorCharacter and BarcodeType are read during decoding, so they
 * must be set before the Process_ call. MergeBarcodes joins neighbouring row fragments and drops
 * deleted rows, and SetText gathers the values of error-free rows into mText and mResults, which
 * Text returns through AS.Encrypt.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace BRIRETO
{
    /// <summary>
    /// Barcode is responsible for Interpreting barcodes from SearchBars
    /// </summary>
    public  sealed  class Barcode
    {
        #region declarations
        /// <summary>
        /// Plain holder pairing one digit with three encoding strings; the constructor copies its
        /// four arguments straight into the public fields.
        /// </summary>
        private class EAN13_Encoding
        {
            public int Digit    = 0;
            public string A = "";
            public string B = "";
            public string C = "";


            public EAN13_Encoding(   int pDigit,
                                     string pA,
                                     string pB,
                                     string pC    ) 
            {
                Digit= pDigit;
                A = pA;
                B = pB;
                C = pC;
            }
        }

        /// <summary>
        /// Code 128 symbol values of the three start symbols. They also serve as character-set
        /// identifiers: Character.CharacterSet holds one of them and GetCharacterCode_Code128
        /// switches on them. START_A, 103, is also the modulus in CalculateCheckSum_Code128.
        /// </summary>
        private const           int START_A     =   103;
        private const           int START_B     =   104;
        private const           int START_C     =   105;
        /// <summary>
        /// Symbol value of the Code 128 stop symbol; its table entry is the last of the 107 that
        /// Initialize_Code128 adds.
        /// </summary>
        private const           int STOP_CHARACTER  =   106;
        /// <summary>
        /// The four characters that open a two-character pair in InterpretExtended_Code39, as the $
        /// in $M does. Process_Code93 reuses the pair mapping, but it decides what opens a pair by
        /// symbol value instead of by this list.
        /// </summary>
        private const           string SHIFT_CHARACTERS = "/+%$";
        /// <summary>
        /// Starts true and is cleared only after the constructor's registration check has passed.
        /// </summary>
        private bool            INVALID         =   true;
        /// <summary>
        /// Segment whose BarList holds the rows that every Process_ method, MergeBarcodes and
        /// SetText read and change in place. Decoded values, statuses and deleted flags all live on
        /// those rows, not in this class.
        /// </summary>
        public  Segment         SG              =   null;
        /// <summary>
        /// Built by the constructor from the same day-times-month product that the constructor
        /// checks pZ against.
        /// </summary>
        private BMP             BM              =   null;
        public  DBG             DB;
        /// <summary>
        /// Holds the object whose Encrypt method the Text property runs over mText before returning
        /// it.
        /// </summary>
        private AutoScaleImage      AS              =   null;
        /// <summary>
        /// Chosen format variant, read during decoding. EAN_13 puts the system digit in front of
        /// the value, Code128A, B and C pick the starting character set, Interleaved2of5 limits
        /// which characters AssignCharacter_2of5 decodes, and Code39Extended turns on the pair
        /// mapping.
        /// </summary>
        private BarcodeTypes    mBarcodeType    =   BarcodeTypes.Code39;
        /// <summary>
        /// When true, the decoders write their rows and characters to the console after decoding.
        /// </summary>
        private bool            mDebug              =   false;
        private bool            mAbort              =   false;
        /// <summary>
        /// Stored and returned only through the ErrorCorrection property.
        /// </summary>
        private bool            mErrorCorrection    =   false;
        /// <summary>
        /// Text built by the last SetText call. Process_Code39 clears it and passes it as the
        /// message buffer of each lookup, so it can hold a failure message until SetText runs.
        /// </summary>
        private string          mText               =   "";
        /// <summary>
        /// One slot per row from the last SetText call; rows that ended with an error keep the null
        /// slot that a new array starts with.
        /// </summary>
        private string[]        mResults            =   null;
        /// <summary>
        /// Turns on checksum verification for 2 of 5, Code 93, Code 128 and Code 39. Those paths
        /// retype and compare the check character only when this is true; EAN-13 always checks its
        /// check digit.
        /// </summary>
        private bool            mCheckSum           =   false;
        private bool            mEAN_Encoding_Initialized   =   false;
        /// <summary>
        /// Set once Initialize_Code128 has filled mCode128, so later Process_Code128 calls reuse
        /// the table instead of rebuilding it.
        /// </summary>
        private bool            mCode128Initialized         =   false;

        

        /// <summary>
        /// Code 128 symbol table. Entries are added in value order, so the entry at index n has
        /// CodeValue n; GetBarcodeValue_Code128 and CalculateCheckSum_Code128 rely on this when
        /// they index it directly with Character.CodeIndex.
        /// </summary>
        private ArrayList       mCode128 = new ArrayList();
        private ArrayList       mEAN13_Encoding = new ArrayList();
        /// <summary>
        /// Put in place of characters that match no pattern. GetBarcodeValue_Code93 and
        /// GetBarcodeValue_Code128 trim it first and only substitute a non-empty result, so a space
        /// leaves the character's value as it was.
        /// </summary>
        private char            mErrorCharacter     =   '?';
        /// <summary>
        /// Starts at 1; Process_Code128 resets it to 0 and then counts the rows that decoded
        /// without error.
        /// </summary>
        private int             mStatus             =   1;
        #endregion

        #region constructor

        /// <summary>
        /// Accepts pZ only when it equals DateTime.Now's day of the month times its month number,
        /// so the accepted value changes from day to day and lies between 1 and 372. On a mismatch,
        /// the registration exception thrown inside the try is caught right away and replaced by
        /// one reading invalid registration codes.
        /// </summary>
        public Barcode(ref AutoScaleImage pAS, ref Segment pSG, int pZ)
        {
            try
            {
                AS = pAS;
                if (pZ != (DateTime.Now.Day * DateTime.Now.Month))
                {
                    throw (new Errors.GF_RegistrationException("Barcode is not registered"));
                }
                this.AS = pAS;
                this.SG = pSG;
                // BMP gets the same day-times-month product; this line is reached only once the
                // check above has passed.
                BM = new BMP(DateTime.Now.Day * DateTime.Now.Month);
                INVALID = false;
            }
            catch (Errors.GF_RegistrationException )
            {
                throw    ( new Errors.GF_RegistrationException("invalid registration codes") );
            }

        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns the same string as the Text property, so it also goes through AS.Encrypt and is
        /// trimmed.
        /// </summary>
        override public string ToString()
        {
            return (Text);
        }
        #endregion

        #region AccessMethods
        public bool Abort
		{
            set
            {
                mAbort = value;
            }
		}

        /// <summary>
        /// Write-only. The checksum steps read mCheckSum while decoding, so it must be set before
        /// the Process_ method runs to take effect.
        /// </summary>
        public bool CheckSum
		{
            set
            {
                mCheckSum = value;
            }
		}

        /// <summary>
        /// Write-only; replaces the default question mark. A whitespace value stops Code 93 and
        /// Code 128 from overwriting the value of an untranslated character, because those paths
        /// trim it and skip an empty result.
        /// </summary>
        public char ErrorCharacter
		{
            set
            {
                mErrorCharacter = value;
            }
		}

        /// <summary>
        /// Read by several decoders while they run, so set it before calling the matching Process_
        /// method; for example GetDefaultCharacterSet_Code128 picks the starting Code 128 set from
        /// it.
        /// </summary>
        public BarcodeTypes BarcodeType
		{
            get
            {
                return (mBarcodeType);
            }
            set
            {
                mBarcodeType = value;
            }
		}

        public bool ErrorCorrection
		{
            get
            {
                return(mErrorCorrection);
            }
            set
            {
                mErrorCorrection = value;
            }
		}
        


        /// <summary>
        /// Runs AS.Encrypt over mText and trims the result, so it shows whatever SetText, or a
        /// later Process_Code39 call, last left in mText.
        /// </summary>
        public string Text
        {
			get
			{
                string result = this.AS.Encrypt(this.mText);
                return(result.Trim());
				
			}
        }

        /// <summary>
        /// Process_Code128 overwrites this with its count of rows decoded without error; the other
        /// decoders leave it alone.
        /// </summary>
        public int Status
		{
            get
            {
                return (mStatus);
            }
            set
            {
                mStatus = value;
            }
		}
        #endregion

        #region Routines


        #region Codabar
        /// <summary>
        /// Decodes each row as Codabar. Rows are split into blocks of eight items, and the first
        /// item of each block is skipped, so each character gets the seven items after it. An
        /// element at least twice the narrowest width of the characters' elements counts as wide
        /// and writes its bit twice.
        /// </summary>
        public void Process_Codabar()
        {
            // x numbers characters across every row, so Sequence values keep rising from one row
            // to the next; y numbers the items inside one character.
            int     x   =   0;
            int     y   =   0;
            string  bits    =   "";

            try
            {
                // CH is replaced at each block start; every item read in between goes to the
                // character created most recently.
                RowStatisticBar.Character           CH  =   new RowStatisticBar.Character();


                // Rows are decoded in the order this sort leaves them; the comparison comes from
                // the row type itself.
                SG.BarList.Sort();

                for (int r = 0; r < SG.BarList.Count; r++)
                {
                    RowStatisticBar RS  =   (RowStatisticBar)SG.BarList[r];
                    // A row whose bar count fails IsValid_Codabar is flagged deleted with a status
                    // and message and skipped; it stays in BarList.
                    if (!IsValid_Codabar(RS))
                    {
                        RS.Deleted          =   true;
                        RS.StatusCode       =   (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage    =   "Invalid Barcode";
                        continue;
                    }
                    try
                    {
                        // The i++ at a block start moves the loop past that block's first item
                        // before it is read. Example: items 0 and 8 are skipped, so items 1 to 7
                        // form the first character and 9 to 15 the second.
                        for (int i = 0; i < RS.Count; i++)
                        {
                            if ((i % 8) == 0)
                            {
                                CH  =   new RowStatisticBar.Character();
                                CH.Sequence = x++;
                                y=  -1;
                                RS.Characters.Add(CH);
                                i++;
                            }
                            // Only width and colour are copied from the measured item into the
                            // character's own item list.
                            RowStatisticBar.Item            ITEM    =   (RowStatisticBar.Item)RS.Items[i];
                            RowStatisticBar.CharacterItem   SEG1    =   new RowStatisticBar.CharacterItem();

                            SEG1.Sequence   =   y++;
                            SEG1.Width  =   ITEM.Width;
                            SEG1.Black  =   ITEM.Black;
                            CH.CharacterItems.Add(SEG1);

                        }

                        // The narrowest width is taken from the symbol's own elements; the
                        // skipped items, such as the row's leading space, are left out.
                        int counter = -1;
                        foreach (RowStatisticBar.Character C in RS.Characters)
                        {
                            foreach (RowStatisticBar.CharacterItem S in C.CharacterItems)
                            {
                                if (counter < 0 || S.Width < counter) { counter = S.Width; }
                            }
                        }

                        // Each element adds bits to its character's string: a bar gives 1, a space
                        // 0, and a wide one repeats its bit. Example: with a narrowest width of 3,
                        // elements bar 3, space 3 and bar 7 give 1, 0 and 11, so the character
                        // reads 1011.
                        bits    =   "";
                        int t   =   RS.Characters.Count;
                        for (int i = 0; i < t; i++)
                        {
                            CH = (RowStatisticBar.Character)RS.Characters[i];
                            CH.BinaryValues  =   "";
                            int j = CH.CharacterItems.Count;
                            for (int n = 0; n < j; n++)
                            {
                                RowStatisticBar.CharacterItem SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[n];

                                bits = "0";
                                if (SEG1.Black)
                                {
                                    bits = "1";
                                }
                                if (SEG1.Width >= (counter * 2))
                                {
                                    bits += bits;	// if wide add additional bits
                                }

                                CH.BinaryValues = (CH.BinaryValues + bits).Trim();
                            }
                            // Writes CharacterValue and CharacterType onto the same Character
                            // object; an unknown bit string leaves mErrorCharacter and an
                            // Unable_To_Translate status.
                            GetCharacter_Codabar(ref CH);
                        }

                        // The value is every character's CharacterValue in order with no type
                        // filter, so the A to D start and stop letters are part of it.
                        RS.BarcodeValue  =   "";
                        for (int i = 0; i < t; i++)
                        {
                            CH = (RowStatisticBar.Character)RS.Characters[i];
                            RS.BarcodeValue = RS.BarcodeValue + CH.CharacterValue;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception while decoding this row marks only this row deleted with
                        // the exception's message, and the loop moves on to the next row.
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = e.Message;
                        continue;
                    }
                    // The dumps here run after each row and print the whole list each time, so the
                    // output repeats once per decoded row.
                    if (mDebug)
                    {
                        PrintRS();
                        PrintBarcodeCodeDetail();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions outside the per-row handler, such as from sorting, are wrapped as
                // GF_Exception, keeping only the message.
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Accepts rows whose bar count is a multiple of four and at least 12; for example 12 and
        /// 16 pass, while 8 and 14 fail.
        /// </summary>
        private bool IsValid_Codabar(RowStatisticBar pRS)
        {
            try
            {
                if ((pRS.BarCount % 4 == 0) &&
                    (pRS.BarCount >= 12))
                {
                    return (true);
                }
                else
                {
                    return (false);
                }

            }
            catch (Exception )
            {
                return (false);
            }
        }

        /// <summary>
        /// Maps a character's bit string to a Codabar symbol. Digits, dash and dollar use 9-bit
        /// strings, while the other punctuation and the A to D letters use 10-bit strings, so a
        /// string of any other length falls to the default branch.
        /// </summary>
        private int GetCharacter_Codabar(ref RowStatisticBar.Character pCH)
        {
            // CH refers to the caller's character, so the status, value and type set below change
            // that character directly.
            RowStatisticBar.Character CH = pCH;
            // Starting with the error character means the default branch only has to set the
            // status and message.
            char result = mErrorCharacter;
            int type = (int)CharacterTypes.DataCharacter;
            CH.StatusCode = (int) StatusCodes.No_Error;
            try
            {
                switch (CH.BinaryValues)
                {
                    case "101010011":
                        result = '0';
                        break;
                    case "101011001":
                        result = '1';
                        break;
                    case "101001011":
                        result = '2';
                        break;
                    case "110010101":
                        result = '3';
                        break;
                    case "101101001":
                        result = '4';
                        break;
                    case "110101001":
                        result = '5';
                        break;
                    case "100101011":
                        result = '6';
                        break;
                    case "100101101":
                        result = '7';
                        break;
                    case "100110101":
                        result = '8';
                        break;
                    case "110100101":
                        result = '9';
                        break;
                    case "101001101":	// DASH
                        result = '-';
                        break;
                    case "101100101":	// Dollar
                        result = '$';
                        break;
                    case "1101011011":	// colon
                        result = ':';
                        break;
                    case "1101101011":	// Forward slash
                        result = '/';
                        break;
                    case "1101101101":	// period
                        result = '.';
                        break;
                    case "1011011011":  // plus
                        result = '+';
                        break;
                    // The letters A to D are all typed StartCharacter, whether they open or close
                    // the symbol.
                    case "1011001001":				// A, T and N start or stop
                        result = 'A';
                        type = (int)CharacterTypes.StartCharacter;
                        break;
                    case "1001001011":     //  B, *, E
                        result = 'B';
                        type = (int)CharacterTypes.StartCharacter;
                        break;
                    case "1010010011":     //  C
                        result = 'C';
                        type = (int)CharacterTypes.StartCharacter;
                        break;
                    case "1010011001":     //  D
                        result = 'D';
                        type = (int)CharacterTypes.StartCharacter;
                        break;
                    default:
                        CH.StatusCode     = (int) StatusCodes.Unable_To_Translate;
                        CH.StatusMessage  = "Invalid character";
                        break;
                }

                // Reached on every path, including the default, so an untranslated character shows
                // mErrorCharacter as its value.
                CH.CharacterValue = result.ToString();
                CH.CharacterType = type;

                return (CH.StatusCode);
            }
            catch (Exception e)
            {
                // The character is marked failed before the rethrow, so it keeps that status after
                // Process_Codabar's handler deletes the row.
                CH.StatusCode     = (int) StatusCodes.Unable_To_Translate;
                CH.StatusMessage  = "Invalid character";
                throw (new Errors.GF_Exception(e.Message));
            }
        }
        #endregion
        #region Code93
        /// <summary>
        /// Decodes each row as Code 93 and returns the status that GetBarcodeValue_Code93 reported
        /// for the last row that got that far, or 0. Each row loses its first and last item and is
        /// cut into characters of six items. Every width becomes 1 to 4 bits measured against the
        /// row's narrowest item. The characters are then looked up, checked for start and stop,
        /// optionally checksummed, and joined with full-ASCII pairs resolved.
        /// </summary>
        public int Process_Code93()
        {
            // x keeps counting across rows, so character Sequence values are unique over the whole
            // list.
            int x   =   0;
            int y   =   0;
            int minWidth    =   -1;
            int result      =   0;
            string  bits    =   "";

            try
            {
                RowStatisticBar.Character           CH  =   new RowStatisticBar.Character();

                SG.BarList.Sort();
                // start with item sequence 1
                for (int r = 0; r < SG.BarList.Count; r++)
                {
                    RowStatisticBar RS  =   (RowStatisticBar)SG.BarList[r];
                    // Drops the trailing and then the leading item before validation and grouping.
                    // A row with fewer than two items throws here, outside the per-row handler,
                    // which ends the whole call with a GF_Exception.
                    RS.Items.RemoveAt(RS.Items.Count-1);
                    RS.Items.RemoveAt(0);
                  
                    // A rejected row is flagged deleted and skipped, with its first and last items
                    // already removed.
                    if (!IsValid_Code93(RS))
                    {
                        RS.Deleted          =   true;
                        RS.StatusCode       =   (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage    =   "Barcode is not Code93";
                        continue;
                    }
                    try
                    {
                        minWidth = -1;
                        // Six items per character, three bars and three spaces. minWidth becomes
                        // the narrowest item of the whole row and serves as one module for every
                        // character below.
                        for (int i = 0; i < RS.Items.Count; i++)
                        {
                            RowStatisticBar.Item ITEM = (RowStatisticBar.Item)RS.Items[i];
                            if ((i % 6) == 0)
                            {
                                CH = new RowStatisticBar.Character();
                                CH.Sequence = x++;
                                y = 0;
                                RS.Characters.Add(CH);
                            }
                            
                            ITEM = (RowStatisticBar.Item)RS.Items[i];
                            RowStatisticBar.CharacterItem SEG1 = new RowStatisticBar.CharacterItem();

                            SEG1.Sequence = y++;
                            SEG1.Width = ITEM.Width;
                            SEG1.Black = ITEM.Black;
                            CH.CharacterItems.Add(SEG1);

                            if (minWidth < 0 || minWidth > SEG1.Width)
                            {
                                minWidth = SEG1.Width;
                            }

                    
                        }

                        bits = "";
                        int t = RS.Characters.Count;
                        for (int i = 0; i < t; i++)
                        {
                            CH = (RowStatisticBar.Character)RS.Characters[i];
                            CH.BinaryValues = "";
                            int j = CH.CharacterItems.Count;
                            for (int n = 0; n < j; n++)
                            {
                                RowStatisticBar.CharacterItem SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[n];

                                // GetBinary divides the width by minWidth, adds one module only
                                // for a remainder over 5, and caps the count at 4. Example: with
                                // minWidth 3, a bar of 6 gives 11 and a space of 9 gives 000; a
                                // whole Code 93 character comes to nine bits.
                                bits = GetBinary(minWidth,SEG1.Black,SEG1.Width);
                                CH.BinaryValues = (CH.BinaryValues + bits).Trim();
                   
                            }
                            // The returned status is not kept here; GetCharacter_Code93 records
                            // its outcome on the character itself.
                            result = GetCharacter_Code93(ref CH);
                        }

                        // Order matters: start and stop are retyped first, then the checksum step
                        // retypes the two check characters, so GetBarcodeValue_Code93, which keeps
                        // only DataCharacter, leaves all four out. Without CheckSum the two check
                        // characters stay DataCharacter and appear in the value.
                        result = CheckStartStop_Code93(RS);
                        if (mCheckSum)
                        {
                            result = CalculateCheckSum_Code93(RS);
                        }
                        result = GetBarcodeValue_Code93(RS);
                        // Code 93 full-ASCII pairs use the same shift characters as Code 39
                        // extended, so the Code 39 mapping turns a pair such as +A into a. Only the
                        // shift symbols, values 43 to 46, start a pair: a plain $, /, + or % (39
                        // to 42) stays as it is.
                        string pair = "";
                        RS.BarcodeValue = "";
                        for (int i = 0; i < RS.Characters.Count; i++)
                        {
                            CH = (RowStatisticBar.Character)RS.Characters[i];
                            // Start, stop and check characters are skipped, and so are
                            // untranslated ones, so error characters never enter the paired value.
                            if (CH.CharacterType != (int)CharacterTypes.DataCharacter || CH.StatusCode == (int) StatusCodes.Unable_To_Translate) continue;
                            pair = pair + CH.CharacterUnit;
                            // Example: symbols 43 then 12 form the pair $C, which maps to ETX,
                            // while symbols 39 then 12 append $ and C unchanged, because 39 is the
                            // plain dollar.
                            if (pair.Length == 1 && CH.CheckSum >= 43) continue;
                            RS.BarcodeValue = RS.BarcodeValue + (pair.Length == 1 ? pair : InterpretExtended_Code39(pair));
                            pair = "";
                        }
                        // A shift symbol with no partner at the end of the row is appended as its
                        // plain character.
                        RS.BarcodeValue = RS.BarcodeValue + pair;
                    
                    }
                    catch (Exception e)
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = e.Message;
                        continue;
                    }
                    
                }

                // Unlike Process_Codabar, this decoder dumps its output once, after all rows are
                // done.
                if (mDebug)
                {
                    PrintRS();
                    PrintBarcodeCodeDetail();
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
            return (result);
        }

        /// <summary>
        /// Verifies the two Code 93 check characters that sit before the stop: C at Count-3 and K
        /// at Count-2. C is the sum mod 47 of the characters before it, weighted 1 to 20 from the
        /// right and then repeating. K does the same over C and everything before it with weights 1
        /// to 15. Example: *, A(10), B(11), C, K, *: C = (11·1 + 10·2) mod 47 = 31 and K = (31·1 +
        /// 11·2 + 10·3) mod 47 = 36. The start symbol is included, but its value is 0.
        /// </summary>
        private int CalculateCheckSum_Code93(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;
            RowStatisticBar.Character CH1;
            RowStatisticBar.Character CH2;
            RowStatisticBar.Character CH;

            int total = RS.Characters.Count;
            int counter = 1;

            CH1 = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count-3];
            CH2 = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count-2];

            // Both check characters are retyped before the comparison, so even on a mismatch they
            // stay out of the decoded value.
            CH1.CharacterType = (int)CharacterTypes.CheckSumCharacter;
            CH2.CharacterType = (int)CharacterTypes.CheckSumCharacter;

            for (int t = total-4;t>=0;t--)
            {
                CH = (RowStatisticBar.Character)RS.Characters[t];
                // The sum builds up directly in RS.CheckSum, so the result depends on the row
                // arriving with RS.CheckSum at 0; the same holds for CheckSum2 below.
                RS.CheckSum = RS.CheckSum + (CH.CheckSum * counter);
                counter++;
                if (counter > 20)
                {
                    counter = 1;
                }
            }
            RS.CheckSum = RS.CheckSum % 47;

            counter = 1;
            for (int t = total-3;t>=0;t--)
            {
                CH = (RowStatisticBar.Character)RS.Characters[t];
                RS.CheckSum2 = RS.CheckSum2 + (CH.CheckSum * counter);
                counter++;
                if (counter > 15)
                {
                    counter = 1;
                }
            }
            RS.CheckSum2 = RS.CheckSum2 % 47;


            // Only the first mismatch is reported: a wrong C returns before K is compared, and the
            // row keeps Invalid_CheckSum_Value.
            if (CH1.CheckSum != RS.CheckSum)
            {
                RS.StatusCode       =   (int) StatusCodes.Invalid_CheckSum_Value;
                RS.StatusMessage    =   "Invalid checksum value " + CH1.CheckSum.ToString() + ". Expected " + RS.CheckSum.ToString();
                return (RS.StatusCode);
            }
            if (CH2.CheckSum != RS.CheckSum2)
            {
                RS.StatusCode       =   (int) StatusCodes.Invalid_CheckSum_Value;
                RS.StatusMessage    =   "Invalid checksum value " + CH2.CheckSum.ToString() + ". Expected " + RS.CheckSum2.ToString();
                return (RS.StatusCode);
            }
            return (0);
        }

        /// <summary>
        /// Requires the first and last characters to be the Code 93 start/stop symbol and retypes
        /// them Start and Stop. A failure is recorded on that character only and RS.StatusCode is
        /// left as it was. When the start fails, the stop is not examined.
        /// </summary>
        private int CheckStartStop_Code93(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;
            RowStatisticBar.Character CH = (RowStatisticBar.Character)RS.Characters[0];
            
            if (CH.CharacterType == (int)CharacterTypes.StartStopCharacter)
            {
                CH.CharacterType = (int)CharacterTypes.StartCharacter;
            }
            else
            {
                CH.StatusCode = (int) StatusCodes.Invalid_Start_Character;
                CH.StatusMessage = "Invalid Start Character";
                return (CH.StatusCode);
            }

            CH = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count-1];
            if (CH.CharacterType == (int)CharacterTypes.StartStopCharacter)
            {
                CH.CharacterType = (int)CharacterTypes.StopCharacter;
            }
            else
            {
                CH.StatusCode = (int) StatusCodes.Invalid_Stop_Character;
                CH.StatusMessage = "Invalid Stop Character";
                return (CH.StatusCode);
            }

            return (0);
        }

        /// <summary>
        /// Accepts bar counts of at least 16 that are one more than a multiple of three, such as
        /// 16, 19 and 22; 17 and 18 fail.
        /// </summary>
        private bool IsValid_Code93(RowStatisticBar pRS)
        {
            try
            {
                if (((pRS.BarCount - 1) % 3) == 0 &&
                     pRS.BarCount >= 16)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }

            }
            catch (Exception )
            {
                return (false);
            }
        }

        /// <summary>
        /// Appends the CharacterUnit of each translated data character to whatever RS.BarcodeValue
        /// already holds, then copies the result into BarcodeRawValue. Untranslated data characters
        /// only get mErrorCharacter as their CharacterValue and add nothing. Returns the row's
        /// current status.
        /// </summary>
        private int GetBarcodeValue_Code93(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;
            RowStatisticBar.Character CH;

            int total = RS.Characters.Count;
            for (int t=0;t<total;t++)
            {
                CH = (RowStatisticBar.Character)RS.Characters[t];
                
                if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                {

                    if (CH.StatusCode == (int) StatusCodes.Unable_To_Translate)
                    {

                        if (mErrorCharacter.ToString().Trim().Length > 0)
                        {
                            CH.CharacterValue = mErrorCharacter.ToString().Trim();
                        }

                    }
                    else
                    {
                        CH.CharacterValue = CH.CharacterUnit.ToString();
                        RS.BarcodeValue = RS.BarcodeValue + CH.CharacterUnit.ToString();
                    }

                }
            }

            RS.BarcodeRawValue = RS.BarcodeValue;
            return (RS.StatusCode);
        }

        /// <summary>
        /// Maps a 9-bit string to a symbol and its Code 93 value, 0 to 46, which the checksum uses.
        /// Values 43 to 46 are the shift symbols, shown as $, %, / and +, the same glyphs as the
        /// plain values 39, 42, 40 and 41, so only CheckSum tells them apart. The start/stop
        /// pattern gets an asterisk and type StartStopCharacter.
        /// </summary>
        private int GetCharacter_Code93(ref RowStatisticBar.Character pCH)
        {
            RowStatisticBar.Character CH = pCH;

            // Every lookup starts from an untranslated data character with check value 0, so no
            // result from an earlier lookup can carry over.
            CH.CharacterUnit    =   mErrorCharacter;
            CH.CheckSum         =   0;
            CH.CharacterType    =   (int)CharacterTypes.DataCharacter;
            CH.StatusCode = (int) StatusCodes.No_Error;
            try
            {
                switch (CH.BinaryValues)
                {
                    case "100010100":
                        CH.CharacterUnit  = '0';
                        CH.CheckSum = 0;
                        break;
                    case "101001000":
                        CH.CharacterUnit  = '1';
                        CH.CheckSum = 1;
                        break;
                    case "101000100":
                        CH.CharacterUnit  = '2';
                        CH.CheckSum = 2;
                        break;
                    case "101000010":
                        CH.CharacterUnit  = '3';
                        CH.CheckSum = 3;
                        break;
                    case "100101000":
                        CH.CharacterUnit  = '4';
                        CH.CheckSum = 4;
                        break;
                    case "100100100":
                        CH.CharacterUnit  = '5';
                        CH.CheckSum = 5;
                        break;
                    case "100100010":
                        CH.CharacterUnit  = '6';
                        CH.CheckSum = 6;
                        break;
                    case "101010000":
                        CH.CharacterUnit  = '7';
                        CH.CheckSum = 7;
                        break;
                    case "100010010":
                        CH.CharacterUnit  = '8';
                        CH.CheckSum = 8;
                        break;
                    case "100001010":
                        CH.CharacterUnit  = '9';
                        CH.CheckSum = 9;
                        break;
                    case "110101000":
                        CH.CharacterUnit  = 'A';
                        CH.CheckSum = 10;
                        break;
                    case "110100100":
                        CH.CharacterUnit  = 'B';
                        CH.CheckSum = 11;
                        break;
                    case "110100010":
                        CH.CharacterUnit  = 'C';
                        CH.CheckSum = 12;
                        break;
                    case "110010100":
                        CH.CharacterUnit  = 'D';
                        CH.CheckSum = 13;
                        break;
                    case "110010010":
                        CH.CharacterUnit  = 'E';
                        CH.CheckSum = 14;
                        break;
                    case "110001010":
                        CH.CharacterUnit  = 'F';
                        CH.CheckSum = 15;
                        break;
                    case "101101000":
                        CH.CharacterUnit  = 'G';
                        CH.CheckSum = 16;
                        break;
                    case "101100100":
                        CH.CharacterUnit  = 'H';
                        CH.CheckSum = 17;
                        break;
                    case "101100010":
                        CH.CharacterUnit  = 'I';
                        CH.CheckSum = 18;
                        break;
                    case "100110100":
                        CH.CharacterUnit  = 'J';
                        CH.CheckSum = 19;
                        break;
                    case "100011010":
                        CH.CharacterUnit  = 'K';
                        CH.CheckSum = 20;
                        break;
                    case "101011000":
                        CH.CharacterUnit  = 'L';
                        CH.CheckSum = 21;
                        break;
                    case "101001100":
                        CH.CharacterUnit  = 'M';
                        CH.CheckSum = 22;
                        break;
                    case "101000110":
                        CH.CharacterUnit  = 'N';
                        CH.CheckSum = 23;
                        break;
                    case "100101100":
                        CH.CharacterUnit  = 'O';
                        CH.CheckSum = 24;
                        break;
                    case "100010110":
                        CH.CharacterUnit  = 'P';
                        CH.CheckSum = 25;
                        break;
                    case "110110100":
                        CH.CharacterUnit  = 'Q';
                        CH.CheckSum = 26;
                        break;
                    case "110110010":
                        CH.CharacterUnit  = 'R';
                        CH.CheckSum = 27;
                        break;
                    case "110101100":
                        CH.CharacterUnit  = 'S';
                        CH.CheckSum = 28;
                        break;
                    case "110100110":
                        CH.CharacterUnit  = 'T';
                        CH.CheckSum = 29;
                        break;
                    case "110010110":
                        CH.CharacterUnit  = 'U';
                        CH.CheckSum = 30;
                        break;
                    case "110011010":
                        CH.CharacterUnit  = 'V';
                        CH.CheckSum = 31;
                        break;
                    case "101101100":
                        CH.CharacterUnit  = 'W';
                        CH.CheckSum = 32;
                        break;
                    case "101100110":
                        CH.CharacterUnit  = 'X';
                        CH.CheckSum = 33;
                        break;
                    case "100110110":
                        CH.CharacterUnit  = 'Y';
                        CH.CheckSum = 34;
                        break;
                    case "100111010":
                        CH.CharacterUnit  = 'Z';
                        CH.CheckSum = 35;
                        break;

                    case "100101110":
                        CH.CharacterUnit = '-';
                        CH.CheckSum = 36;
                        break;
                    case "111010100":
                        CH.CharacterUnit = '.';
                        CH.CheckSum = 37;
                        break;
                    case "111010010":
                        CH.CharacterUnit = ' ';
                        CH.CheckSum = 38;
                        break;
                    case "111001010":
                        CH.CharacterUnit = '$';
                        CH.CheckSum = 39;
                        break;
                    case "101101110":
                        CH.CharacterUnit = '/';
                        CH.CheckSum = 40;
                        break;
                    case "101110110":
                        CH.CharacterUnit = '+';
                        CH.CheckSum = 41;
                        break;
                    case "110101110":
                        CH.CharacterUnit = '%';
                        CH.CheckSum = 42;
                        break;
                    case "100100110":
                        CH.CharacterUnit  = '$';
                        CH.CheckSum = 43;
                        break;
                    case "111011010":
                        CH.CharacterUnit  = '%';
                        CH.CheckSum = 44;
                        break;
                    case "111010110":
                        CH.CharacterUnit  = '/';
                        CH.CheckSum = 45;
                        break;
                    case "100110010":
                        CH.CharacterUnit  = '+';
                        CH.CheckSum = 46;
                        break;

                    case "101011110":
                       CH.CharacterUnit = '*';
                        CH.CharacterType    =   (int)CharacterTypes.StartStopCharacter;
                        CH.CheckSum = 0;
                        break;
                    // No match leaves CharacterUnit as mErrorCharacter and puts the unmatched bit
                    // string in the message.
                    default:
                        CH.StatusCode     = (int) StatusCodes.Unable_To_Translate;
                        CH.StatusMessage  = "Invalid character string: " + CH.BinaryValues;
                        break;
                }
                return (CH.StatusCode);
            }
            catch (Exception e)
            {
                CH.StatusCode     = (int) StatusCodes.Unable_To_Translate;
                CH.StatusMessage  = "Unable to Translate Character: " + e.Message;
                throw (new Errors.GF_Exception(e.Message));
            }
        }
        #endregion

        #region EAN13
        /// <summary>
        /// Decodes each row as EAN-13 and returns the last status from CalculateCheckSum_EAN13, or
        /// 0. After the first item is dropped, a row must have exactly 30 bars. Its items are cut
        /// into start guard, six left digits, middle guard, six right digits and end guard, then
        /// turned into module strings measured against the narrowest item of the symbol.
        /// </summary>
        public int Process_EAN13()
        {
            int result      =   0;
            string  bits    =   "";
            try
            {
                RowStatisticBar.Character           CH  =   new RowStatisticBar.Character();


                SG.BarList.Sort();

                for (int r = 0; r < SG.BarList.Count; r++)
                {
                    RowStatisticBar RS  =   (RowStatisticBar)SG.BarList[r];
                    // The first item is removed only when there is one, so an empty row reaches
                    // validation without an exception and fails there.
                    if (RS.Items.Count > 0)
                    {
                        RS.Items.RemoveAt(0);
                    }
                    if (!IsValid_EAN13(RS))
                    {
                        RS.Deleted          =   true;
                        RS.StatusCode       =   (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage    =   "Barcode is not EAN13";
                        continue;
                    }
                    try
                    {
                        // Item ranges, inclusive: 0 to 2 are the start guard, one character; 3 to
                        // 26 are six left digits of four items; 27 to 31 are the middle guard; 32
                        // to 58 are six right digits plus a three-item end guard. 30 bars and 29
                        // spaces fill items 0 to 58 exactly. That gives 15 characters: 0 start, 1
                        // to 6 left, 7 middle, 8 to 13 right, 14 end.
                        int guardBars = 3;
                        int sentinalBars = 5;

                        // Four items per digit: two bars and two spaces.
                        int modulo = 4;

                        int from1 = 0;
                        int until1 = guardBars - 1;
                        // The last argument is the size of each character in that range. Each
                        // call's return value is overwritten by the next and never checked.
                        result = Parse_EAN13(RS, from1, until1, 3);

                        from1 = until1 + 1;
                        until1 = from1 + (6 * modulo) - 1;
                        result = Parse_EAN13(RS, from1, until1, 4);

                        from1 = until1 + 1;
                        until1 = from1 + sentinalBars - 1;
                        result = Parse_EAN13(RS, from1, until1, 5);

                        from1 = until1 + 1;
                        until1 = from1 + (6 * modulo) + guardBars - 1;

                        result = Parse_EAN13(RS, from1, until1, 4);

                        bits = "";
                        int t = RS.Characters.Count;

                        for (int i = 0; i < t; i++)
                        {
                            CH = (RowStatisticBar.Character)RS.Characters[i];
                            CH.BinaryValues = "";
                            int j = CH.CharacterItems.Count;

                            for (int n = 0; n < j; n++)
                            {
                                RowStatisticBar.CharacterItem SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[n];


                                // RS.NarrowWidth, lowered by every Parse_EAN13 call, is the
                                // narrowest item of the whole symbol and counts as one module.
                                // Example: with a narrow width of 2, space 6, bar 4, space 2 and
                                // bar 2 give 000, 11, 0 and 1, so 0001101, the odd-parity 0.
                                bits = GetBinary(RS.NarrowWidth, SEG1.Black, SEG1.Width);

                                CH.BinaryValues = (CH.BinaryValues + bits).Trim();
                            }

                            // GetCharacter_EAN13 sets type, digit and parity, and turns guards
                            // into StartStopCharacter or SentinalCharacter.
                            result = GetCharacter_EAN13(CH);
                        }

                        // Value first, checksum second: GetBarcodeValue_EAN13 retypes index 13 as
                        // CheckSumCharacter and stores its digit in RS.CheckSum, which
                        // CalculateCheckSum_EAN13 then compares against.
                        result = GetBarcodeValue_EAN13(RS);
                        result = CalculateCheckSum_EAN13(RS);

                    }
                    catch (Exception e)
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = e.Message;
                        continue;
                    }
                }

                // Dumps the characters once, after every row has been decoded.
                if (mDebug)
                {
                    PrintBarcodeCodeDetail();
                }

            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
            return (result);
        }

        /// <summary>
        /// Recovers the leading digit, which EAN-13 stores only in the parities of the six left
        /// digits. Each data or second character adds 1 for odd parity and 0 for even; right-hand
        /// digits have the third parity and add nothing, so a well-formed row yields six bits.
        /// Example: odd, even, odd, even, even, odd gives 101001, which maps to 8. An unlisted
        /// pattern returns -1.
        /// </summary>
        private int GetSystemDigit_EAN13(  RowStatisticBar pRS )
        {
            RowStatisticBar RS = pRS;

            RowStatisticBar.Character CH;

            int total = RS.Characters.Count;
            string bits     =   "";
            int parity1     =   (int)EncodingType_EAN13.OddParity; 
            int parity2     =   (int)EncodingType_EAN13.EvenParity;
            int digit       =   0;
            int x = 0;
            // Stops before the last character, the end guard.
            for (x=0;x<total-1;x++)
            {
                CH = (RowStatisticBar.Character)RS.Characters[x];
                if (CH.CharacterType == (int)CharacterTypes.DataCharacter ||
                    CH.CharacterType == (int)CharacterTypes.SecondCharacter)
                {
                    if (CH.Parity == parity2)
                    {
                        bits = bits + "0";
                    }
                    if (CH.Parity == parity1)
                    {
                        bits = bits + "1";
                    }
                }
            }


            // The same ten patterns as in GetParity_EAN13, listed in the same digit order.
            switch (bits)
            {
                case "111111":
                    digit = 0;
                    break;
                case "110100":
                    digit = 1;
                    break;
                case "110010":
                    digit = 2;
                    break;
                case "110001":
                    digit = 3;
                    break;
                case "101100":
                    digit = 4;
                    break;
                case "100110":
                    digit = 5;
                    break;
                case "100011":
                    digit = 6;
                    break;
                case "101010":
                    digit = 7;
                    break;
                case "101001":
                    digit = 8;
                    break;
                case "100101":
                    digit = 9;
                    break;
                default:
                    digit = -1;
                    break;
            }

            return (digit);

        }

        /// <summary>
        /// Computes the EAN-13 check digit and sets Invalid_CheckSum_Value when it differs from
        /// RS.CheckSum. The first pass walks back from the end, alternating Even false, true and so
        /// on over the digits. The second pass adds the Even digits once and the others three
        /// times, and the system digit is then added once. Example for 0 123456 78901:
        /// 3+2+9+4+15+6+21+8+27+0+3 = 98, so the check digit is (10 − 8) mod 10 = 2.
        /// </summary>
        private int CalculateCheckSum_EAN13(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;
            RowStatisticBar.Character CH;

            int total = RS.Characters.Count;
            bool even = false;

            int odd_total   =   0;
            int even_total  =   0;
            int x = 0;

            x = total-1;
            while (x >= 0) {
                CH = (RowStatisticBar.Character)RS.Characters[x];

                if (CH.CharacterType == (int)CharacterTypes.DataCharacter ||
                    CH.CharacterType == (int)CharacterTypes.SecondCharacter)
                {
                    // Only data and second characters take part, so the guards, the middle guard
                    // and the check character, already retyped by GetBarcodeValue_EAN13, neither
                    // take an Even value nor shift the alternation.
                    CH.Even = even;
                    even = !even;
                }
                x--;
            }
            x = 0;
            while (x < total-1) {

                CH = (RowStatisticBar.Character)RS.Characters[x];
               
                if (CH.CharacterType == (int)CharacterTypes.DataCharacter ||
                    CH.CharacterType == (int)CharacterTypes.SecondCharacter)
                {
                    if (CH.Even)
                    {
                        odd_total = odd_total + CH.CheckSum;
                    }
                    else
                    {
                        even_total = even_total + (CH.CheckSum * 3);
                    }
                }
                x++;
            }

            // The system digit has no character of its own, so it joins the sum here with weight
            // one.
            int y1 = GetSystemDigit_EAN13(RS);
            // The outer mod 10 turns a sum ending in 0 into check digit 0 instead of 10.
            int z1 = (10 - ((odd_total + even_total + y1) % 10)) % 10;
            if (RS.CheckSum != z1)
            {
                RS.StatusCode       =   (int) StatusCodes.Invalid_CheckSum_Value;
                RS.StatusMessage    =   "Invalid Checksum value " + z1.ToString() + ". Expected " + RS.CheckSum.ToString();
            }
            return (RS.StatusCode);
        }

        /// <summary>
        /// Checks the 15-character layout and builds the digits. The first and last characters must
        /// be guards and are retyped Start and Stop. Characters 1 to 6 and 8 to 12 must be data and
        /// add their digits, 7 must be the middle guard, and 13 becomes the check character whose
        /// digit goes into RS.CheckSum. A bad data or middle character sets a status and decoding
        /// goes on; a bad count or guard returns at once.
        /// </summary>
        private int GetBarcodeValue_EAN13(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;

            // Any other character count returns Undefined_Barcode before a single character is
            // read.
            if (RS.Characters.Count != 15)
            {
                RS.StatusCode   =   (int) StatusCodes.Undefined_Barcode;
                RS.StatusMessage    =   "Undefined";
                return (RS.StatusCode);
            }
            RowStatisticBar.Character CH = (RowStatisticBar.Character)RS.Characters[0];
            if (CH.CharacterType != (int)CharacterTypes.StartStopCharacter)
            {
                RS.StatusCode       = (int) StatusCodes.Invalid_Start_Character;
                RS.StatusMessage    = "Invalid Start Character";
                return (RS.StatusCode);
            }
            CH.CharacterType = (int)CharacterTypes.StartCharacter;
            CH = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count-1];
            if (CH.CharacterType != (int)CharacterTypes.StartStopCharacter)
            {
                RS.StatusCode       = (int) StatusCodes.Invalid_Stop_Character;
                RS.StatusMessage    = "Invalid Stop Character";
                return (RS.StatusCode);
            }
            CH.CharacterType = (int)CharacterTypes.StopCharacter;
            // Characters 1 to 6 are the left-hand digits; the system digit is worked out at the
            // first of them so that it lands in front of the value.
            for (int x = 1; x <= 6; x++)
            {
                CH = (RowStatisticBar.Character)RS.Characters[x];
                if (CH.CharacterType != (int)CharacterTypes.DataCharacter )
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_Data_Character;
                    RS.StatusMessage = "Invalid Data Character";
                }
                else
                {
                    if (x == 1)
                    {
                        // Retyped before GetSystemDigit_EAN13 runs; that method counts
                        // SecondCharacter as well as DataCharacter, so this digit still adds its
                        // parity bit.
                        CH.CharacterType = (int)CharacterTypes.SecondCharacter;
                        int y = GetSystemDigit_EAN13(RS);
                        if (y >= 0)
                        {
                            // Only the EAN_13 type puts the system digit in front. The check digit
                            // is never appended, so the value has twelve digits for EAN_13 and
                            // eleven otherwise.
                            if (mBarcodeType == BarcodeTypes.EAN_13)
                            {
                                RS.BarcodeValue = RS.BarcodeValue + y.ToString();
                            }
                            RS.BarcodeValue = RS.BarcodeValue + CH.NumberValue.ToString();
                        }
                        else
                        {
                            // When the parity pattern is unknown, the error character takes the
                            // place of both the system digit and this first digit.
                            RS.BarcodeValue = RS.BarcodeValue + mErrorCharacter;
                            RS.StatusCode = (int) StatusCodes.Invalid_Data_Character;
                            RS.StatusMessage = "Invalid System Digit";
                        }
                    }
                    else
                    {
                        RS.BarcodeValue = RS.BarcodeValue + CH.NumberValue.ToString();
                    }

                }
            }
            // Index 7 must be the middle guard; a mismatch sets a status but does not stop
            // decoding.
            CH = (RowStatisticBar.Character)RS.Characters[7];
            if (CH.CharacterType != (int)CharacterTypes.SentinalCharacter )
            {
                RS.StatusCode = (int) StatusCodes.Invalid_Data_Character;
                RS.StatusMessage = "Invalid Sentinal Value";
            }
            // Indices 8 to 12 are the first five right-hand digits; index 13 is the check digit
            // and is handled separately below.
            for (int x = 8; x <= 12; x++)
            {
                CH = (RowStatisticBar.Character)RS.Characters[x];
                if (CH.CharacterType != (int)CharacterTypes.DataCharacter )
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_Data_Character;
                    RS.StatusMessage = "Invalid Data Character";
                }
                else
                {
                    RS.BarcodeValue = RS.BarcodeValue + CH.NumberValue.ToString();
                }
            }
            // Count-2 is index 13, the last right-hand digit, read as the check digit.
            CH = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count-2];
            CH.CharacterType = (int)CharacterTypes.CheckSumCharacter;
            RS.CheckSum = CH.NumberValue;
            return (RS.StatusCode);
        }

        /// <summary>
        /// Groups items pFrom to pUntil, inclusive, into characters of pModulo items and appends
        /// them to RS.Characters; a range that is not a multiple of pModulo leaves a short last
        /// character. It also lowers RS.NarrowWidth to the narrowest item seen, so after the four
        /// calls that holds the narrowest of the whole symbol. Character Sequence numbers restart
        /// at 0 on each call.
        /// </summary>
        private int Parse_EAN13(RowStatisticBar pRS, int pFrom, int pUntil, int pModulo)
        {
            int x = 0;
            int y = 0;
            RowStatisticBar RS=pRS;
            RowStatisticBar.Character CH = new RowStatisticBar.Character();
            RowStatisticBar.CharacterItem segment;
            RowStatisticBar.Item ITEM;
            int counter = 0;

            for (int i = pFrom; i <= pUntil; i++)
            {
                ITEM = (RowStatisticBar.Item)RS.Items[i];

                if ((counter % pModulo) == 0)
                {
                    counter = 0;
                    CH = new RowStatisticBar.Character();
                    CH.Sequence = x++;
                    y = 0;
                    RS.Characters.Add(CH);
                }

                ITEM = (RowStatisticBar.Item)RS.Items[i];
                segment = new RowStatisticBar.CharacterItem();

                segment.Sequence = y++;
                segment.Width = ITEM.Width;
                segment.Black = ITEM.Black;
                CH.CharacterItems.Add(segment);

                if (RS.NarrowWidth < 0 || RS.NarrowWidth> segment.Width)
                {
                    RS.NarrowWidth = segment.Width;
                }
                counter++;
            }
            return (RS.StatusCode);
        }

        /// <summary>
        /// Maps a module string to an EAN-13 element: 101 is an outer guard, 01010 the middle
        /// guard, and the 7-module strings are digits in three sets. Odd and even parity belong to
        /// the left half and AllCharacters to the right half. GetSystemDigit_EAN13 later reads the
        /// parity recorded here. CheckSum is copied from NumberValue for every element.
        /// </summary>
        private int GetCharacter_EAN13(RowStatisticBar.Character pCH)
        {
            
            RowStatisticBar.Character   CH=   pCH;
            int                         parity1 = (int)EncodingType_EAN13.OddParity;
            int                         parity2 = (int)EncodingType_EAN13.EvenParity;
            int                         parity3 = (int)EncodingType_EAN13.AllCharacters;
            CH.CharacterType = (int)CharacterTypes.DataCharacter;
            switch (CH.BinaryValues)
            {
                case "101":
                    CH.CharacterType = (int)CharacterTypes.StartStopCharacter;
                    break;
                case "01010":
                    CH.CharacterType = (int)CharacterTypes.SentinalCharacter;
                    break;
                case "0001101":
                    CH.NumberValue = 0;
                    CH.Parity =     parity1;
                    break;
                case "0011001":
                    CH.NumberValue = 1;
                    CH.Parity = parity1;
                    break;
                case "0010011":
                    CH.NumberValue = 2;
                    CH.Parity = parity1;
                    break;
                case "0111101":
                    CH.NumberValue =  3;
                    CH.Parity = parity1;
                    break;
                case "0100011":
                    CH.NumberValue = 4;
                    CH.Parity = parity1;
                    break;
                case "0110001":
                    CH.NumberValue =  5;
                    CH.Parity = parity1;
                    break;
                case "0101111":
                    CH.NumberValue = 6;
                    CH.Parity = parity1;
                    break;
                case "0111011":
                    CH.NumberValue = 7;
                    CH.Parity = parity1;
                    break;
                case "0110111":
                    CH.NumberValue = 8;
                    CH.Parity = parity1;
                    break;
                case "0001011":
                    CH.NumberValue  =   9;
                    CH.Parity = parity1;
                    break;
                case "0100111":
                    CH.NumberValue = 0;
                    CH.Parity = parity2;
                    break;
                case "0110011":
                    CH.NumberValue =  1;
                    CH.Parity = parity2;
                    break;
                case "0011011":
                    CH.NumberValue = 2;
                    CH.Parity = parity2;
                    break;
                case "0100001":
                    CH.NumberValue = 3;
                    CH.Parity = parity2;
                    break;
                case "0011101":
                    CH.NumberValue = 4;
                    CH.Parity = parity2;
                    break;
                case "0111001":
                    CH.NumberValue =  5;
                    CH.Parity = parity2;
                    break;
                case "0000101":
                    CH.NumberValue =  6;
                    CH.Parity = parity2;
                    break;
                case "0010001":
                    CH.NumberValue = 7;
                    CH.Parity = parity2;
                    break;
                case "0001001":
                    CH.NumberValue = 8;
                    CH.Parity = parity2;
                    break;
                case "0010111":
                    CH.NumberValue  =   9;
                    CH.Parity = parity2;
                    break;
                case "1110010":
                    CH.NumberValue = 0;
                    CH.Parity = parity3;
                    break;
                case "1100110":
                    CH.NumberValue = 1;
                    CH.Parity = parity3;
                    break;
                case "1101100":
                    CH.NumberValue   = 2;
                    CH.Parity = parity3;
                    break;
                case "1000010":
                    CH.NumberValue = 3;
                    CH.Parity = parity3;
                    break;
                case "1011100":
                    CH.NumberValue = 4;
                    CH.Parity = parity3;
                    break;
                case "1001110":
                    CH.NumberValue  = 5;
                    CH.Parity = parity3;
                    break;
                case "1010000":
                    CH.NumberValue = 6;
                    CH.Parity = parity3;
                    break;
                case "1000100":
                    CH.NumberValue = 7;
                    CH.Parity = parity3;
                    break;
                case "1001000":
                    CH.NumberValue = 8;
                    CH.Parity = parity3;
                    break;
                case "1110100":
                    CH.NumberValue  = 9;
                    CH.Parity = parity3;
                    break;
                // An unknown string keeps type DataCharacter along with an Unable_To_Translate
                // status, so GetBarcodeValue_EAN13 still reads it as a digit.
                default:
                    CH.StatusCode = (int) StatusCodes.Unable_To_Translate;
                    CH.StatusMessage = "Unable to Translate Character";
                    break;
            }

            // Runs after every branch, guards included, so even guard characters carry a
            // CharacterValue and a CheckSum.
            CH.CharacterValue = CH.NumberValue.ToString();
            CH.CheckSum = CH.NumberValue;

            return (CH.StatusCode);
        }

        /// <summary>
        /// The reverse of the table in GetSystemDigit_EAN13: gives the six-letter parity pattern, 1
        /// for odd and 0 for even, for a leading digit 0 to 9, and an empty string for any other
        /// number.
        /// </summary>
        private string GetParity_EAN13  (   int pFirstNumber)
        {
            string result = "";
            switch (pFirstNumber)
            {
                case 0:
                    result ="111111";
                    break;
                case 1:
                    result ="110100";
                    break;
                case 2:
                    result ="110010";
                    break;
                case 3:
                    result ="110001";
                    break;
                case 4:
                    result ="101100";
                    break;
                case 5:
                    result ="100110";
                    break;
                case 6:
                    result ="100011";
                    break;
                case 7:
                    result ="101010";
                    break;
                case 8:
                    result ="101001";
                    break;
                case 9:
                    result ="100101";
                    break;

            }
            return (result);
        }

        /// <summary>
        /// EAN-13 has exactly 30 bars: two in each of the three guards and two in each of the
        /// twelve encoded digits.
        /// </summary>
        private bool IsValid_EAN13(RowStatisticBar pRS)
        {
            try
            {
                if (pRS.BarCount == 30)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }

            }
            catch (Exception )
            {
                return (false);
            }
        }
        /// <summary>
        /// Maps a numeric prefix to a region or use. The keys mix two- and three-digit prefixes, so
        /// the caller must pass the matching length: 49 gives Japan, while 490 matches nothing and
        /// returns an empty string. In C# leading zeros do not change a literal's value, so case
        /// 010 means ten.
        /// </summary>
        private string GetCountry_EAN13(int pCode)
        {
            string result = "";

            try
            {
                switch (pCode)
                {
                    case 000:
                    case 001:
                    case 002:
                    case 003:
                    case 004:
                    case 005:
                    case 006:
                    case 007:
                    case 008:
                    case 009:
                    case 010:
                    case 011:
                    case 012:
                    case 013:
                        result = "USA & Canada";
                        break;
                    case 020:
                    case 021:
                    case 022:
                    case 023:
                    case 024:
                    case 025:
                    case 026:
                    case 027:
                    case 028:
                    case 029:
                        result = "In-Store Functions";
                        break;
                    case 030:
                    case 031:
                    case 032:
                    case 033:
                    case 034:
                    case 035:
                    case 036:
                    case 037:
                        result = "France";
                        break;
                    case 040:
                    case 041:
                    case 042:
                    case 043:
                    case 044:
                        result = "Germany";
                        break;
                    case 045:
                        result = "Japan";
                        break;
                    case 046:
                        result = "Russian Federation";
                        break;
                    case 471:
                        result = "Taiwan";
                        break;
                    case 474:
                        result = "Estonia";
                        break;
                    case 475:
                        result = "Latvia";
                        break;
                    case 477:
                        result = "Lithuania";
                        break;
                    case 479:
                        result = "Sri Lanka";
                        break;
                    case 480:
                        result = "Philippines";
                        break;
                    case 482:
                        result = "Ukraine";
                        break;
                    case 484:
                        result = "Moldova";
                        break;
                    case 485:
                        result = "Armenia";
                        break;
                    case 486:
                        result = "Georgia";
                        break;
                    case 487:
                        result = "Kazakhstan";
                        break;
                    case 489:
                        result = "Hong Kong";
                        break;
                    case 49:
                        result = "Japan";
                        break;
                    case 50:
                        result = "United Kingdom";
                        break;
                    case 520:
                        result = "Greece";
                        break;
                    case 528:
                        result = "Lebanon";
                        break;
                    case 529:
                        result = "Cyprus";
                        break;
                    case 531:
                        result = "Macedonia";
                        break;
                    case 535:
                        result = "Malta";
                        break;
                    case 539:
                        result = "Ireland";
                        break;
                    case 54:
                        result = "Belgium & Luxembourg";
                        break;
                    case 560:
                        result = "Portugal";
                        break;
                    case 57:
                        result = "Denmark";
                        break;
                    case 569:
                        result = "Iceland";
                        break;
                    case 590:
                        result = "Poland";
                        break;
                    case 594:
                        result = "Romania";
                        break;
                    case 599:
                        result = "Hungary";
                        break;
                    case 600:
                    case 601:
                        result = "South Africa";
                        break;
                    case 609:
                        result = "Mauritius";
                        break;
                    case 611:
                        result = "Morocco";
                        break;
                    case 613:
                        result = "Algeria";
                        break;
                    case 619:
                        result = "Tunisia";
                        break;
                    case 622:
                        result = "Egypt";
                        break;
                    case 625:
                        result = "Jordan";
                        break;
                    case 626:
                        result = "Iran";
                        break;
                    case 64:
                        result = "Finland";
                        break;
                    case 690:
                    case 691:
                    case 692:
                        result = "China";
                        break;
                    case 70:
                        result = "Norway";
                        break;
                    case 729:
                        result = "Israel";
                        break;
                    case 73:
                        result = "Sweden";
                        break;
                    case 740:
                        result = "Guatemala";
                        break;
                    case 741:
                        result = "El Salvador";
                        break;
                    case 742:
                        result = "Honduras";
                        break;
                    case 743:
                        result = "Nicaragua";
                        break;
                    case 744:
                        result = "Costa Rica";
                        break;
                    case 746:
                        result = "Dominican Republic";
                        break;
                    case 750:
                        result = "Mexico";
                        break;
                    case 759:
                        result = "Venezuela";
                        break;
                    case 76:
                        result = "Switzerland";
                        break;
                    case 770:
                        result = "Colombia";
                        break;
                    case 773:
                        result = "Uruguay";
                        break;
                    case 775:
                        result = "Peru";
                        break;
                    case 777:
                        result = "Bolivia";
                        break;
                    case 779:
                        result = "Argentina";
                        break;
                    case 780:
                        result = "Chile";
                        break;
                    case 784:
                        result = "Paraguay";
                        break;
                    case 785:
                        result = "Peru";
                        break;
                    case 786:
                        result = "Ecuador";
                        break;
                    case 789:
                        result = "Brazil";
                        break;
                    case 80:
                    case 81:
                    case 82:
                    case 83:
                        result = "Italy";
                        break;
                    case 84:
                        result = "Spain";
                        break;
                    case 850:
                        result = "Cuba";
                        break;
                    case 858:
                        result = "Slovenia";
                        break;
                    case 859:
                        result = "Czech Republic";
                        break;
                    case 860:
                        result = "Yugoslavia";
                        break;
                    case 869:
                        result = "Turkey";
                        break;
                    case 87:
                        result = "Netherlands";
                        break;
                    case 880:
                        result = "South Korea";
                        break;
                    case 885:
                        result = "Thailand";
                        break;
                    case 888:
                        result = "Singapore";
                        break;
                    case 890:
                        result = "India";
                        break;
                    case 893:
                        result = "Vietnam";
                        break;
                    case 899:
                        result = "Indonesia";
                        break;
                    case 90:
                    case 91:
                        result = "Austria";
                        break;
                    case 93:
                        result = "Australia";
                        break;
                    case 94:
                        result = "New Zealand";
                        break;
                    case 955:
                        result = "Malaysia";
                        break;
                    case 977:
                        result = "International Standard Serial Number for Periodicals (ISSN)";
                        break;
                    case 978:
                        result = "International Standard Book Numbering (ISBN)";
                        break;
                    case 979:
                        result = "International Standard Music Number (ISMN)";
                        break;
                    case 980:
                        result = "Refund receipts";
                        break;
                    case 981:
                    case 982:
                        result = "Common Currency Coupons";
                        break;
                    case 99:
                        result = "Coupons";
                        break;
                }

            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
            return (result);
        }
        #endregion

        #region UPCA
        public int Process_UPCA()
        {

            return (0);
        }

        /// <summary>
        /// Same bar-count rule as IsValid_Code93: at least 16 bars, one more than a multiple of
        /// three.
        /// </summary>
        private bool IsValid_UPCA(RowStatisticBar pRS)
        {
            try
            {
                if (((pRS.BarCount - 1) % 3) == 0 &&
                     pRS.BarCount >= 16)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }

            }
            catch (Exception )
            {
                return (false);
            }
        }
        #endregion

        #region Merge Barcodes
        /// <summary>
        /// Joins row fragments that lie side by side into one row, first along X for Zero-oriented
        /// rows and then along Y for Ninety-oriented rows. It then removes every row marked deleted
        /// from BarList. A fragment is appended to a row that ends on a bar when their cross ranges
        /// overlap and the gap between them is under five narrow widths. The absorbed fragment is
        /// emptied and marked deleted.
        /// </summary>
        public void MergeBarcodes()
        {
            // Rows earlier in the sorted order get the first chance to absorb the others.
            SG.BarList.Sort();

            RowStatisticBar RS;
            RowStatisticBar RS1;
            RowStatisticBar.Item ITEM;
            RowStatisticBar.Item FITEM;
            RowStatisticBar.Item AITEM;
            RowStatisticBar.Item MITEM;
            int gap1;
            int count;
            int counter;
            int counter1;
            int i;
            int j;
            int maxWidth;
            int minWidth;

            for (i = 0; i < SG.BarList.Count; i++)
            {
                RS = (RowStatisticBar)SG.BarList[i];
                // AITEM is the last item of the row that is growing; a merge happens only while it
                // is a bar.
                AITEM = (RowStatisticBar.Item)RS.Items[RS.Items.Count-1];

                // minWidth is the narrowest item of RS, or -1 when it has none.
                minWidth = FindNarrow(RS);

                if (RS.Orientation == (int)Segment.Orientation.Zero&&
                    !RS.Deleted )
                {
                    // j runs over every row, RS included; the Sequence comparison below keeps a
                    // row from merging with itself.
                    for (j = 0; j < SG.BarList.Count; j++)
                    {
                        RS1 = (RowStatisticBar)SG.BarList[j];
                        FITEM = (RowStatisticBar.Item)RS1.Items[0];
                        MITEM = (RowStatisticBar.Item)RS1.Items[1];
                        // A Zero-oriented row must start with a space followed by a bar. Any such
                        // row that does not is emptied and deleted here, before it is ever weighed
                        // as a candidate.
                        if (FITEM.Black==true || 
                            MITEM.Black == false )
                        {
                            if (RS1.Orientation == (int)Segment.Orientation.Zero)
                            {
                                RS1.Count = 0;
                                RS1.BarCount = 0;
                                RS1.Deleted = true;
                                continue;
                            }
                        }
                        if (AITEM.Black &&
                            RS1.Orientation == (int)Segment.Orientation.Zero &&
                            RS1.Deleted == false)		
                        {
                            counter1 = FindNarrow(RS1);
                            // maxWidth ends up holding the smaller of the two narrowest widths,
                            // which is the unit for the gap limit.
                            if (minWidth < counter1)
                            {
                                maxWidth = minWidth;
                            }
                            else
                            {
                                maxWidth = counter1;
                            }

                            // gap1 is the distance between RS's right edge and the candidate's
                            // left edge, plus one, taken as a positive number either way, so
                            // overlapping fragments count as close too.
                            if (RS1.X1 > RS.X2)
                            {
                                gap1 = RS1.X1 - RS.X2 + 1;
                            }
                            else
                            {
                                gap1 = RS.X2 - RS1.X1 + 1;
                            }
                            // Merge rule: a different row, overlapping vertical ranges, and a gap
                            // under five narrow widths. Example: narrowest widths 2 and 3 give a
                            // unit of 2, so the gap must be under 10; RS.X2 = 100 and RS1.X1 = 107
                            // give a gap of 8, so the rows merge.
                            if ((RS.Sequence != RS1.Sequence) &&
                                RS1.Deleted == false &&
                                (RS.Y2 > RS1.Y1) &&
                                (RS.Y1 < RS1.Y2) &&
                                (gap1 < maxWidth * 5))
    						{
                                // RS's bounding box grows to cover the candidate in both
                                // directions.
                                if (RS1.X1 < RS.X1)
                                {
                                    RS.X1 = RS1.X1;
                                }
                                if (RS1.X2 > RS.X2)
                                {
                                    RS.X2 = RS1.X2;
                                }
                                if (RS1.Y1 < RS.Y1)
                                {
                                    RS.Y1 = RS1.Y1;
                                }
                                if (RS1.Y2 > RS.Y2)
                                {
                                    RS.Y2 = RS1.Y2;
                                }

                                count = RS1.Items.Count;
                                // Appended items are numbered from RS's item count plus 100000,
                                // far above the numbers RS's own items carry.
                                counter = RS.Items.Count + 100000;
                                FITEM.Sequence = counter++;
                                // The candidate's first item, its leading space, is reused as the
                                // space that bridges the two fragments. Its width becomes the
                                // distance, inclusive, from the right edge of RS's last bar to the
                                // left edge of the candidate's first bar.
                                FITEM.Width = MITEM.TrueLeft - AITEM.TrueRight + 1;
                                RS.Items.Add(FITEM);
                                RS.Count = RS.Count + 1;
                                // The candidate's remaining items follow in order; bars are added
                                // to BarCount so later validation sees the joined total.
                                for (counter1 = 1; counter1 < count; counter1++)
                                {
                                    RowStatisticBar.Item SITEM = (RowStatisticBar.Item)RS1.Items[counter1];
                                    SITEM.Sequence = counter++;
                                    RS.Items.Add(SITEM);
                                    if (SITEM.Black)
                                    {
                                        RS.BarCount++;
                                    }
                                    RS.Count++;
                                }
                                // RS now ends where the candidate ended.
                                AITEM = (RowStatisticBar.Item)RS.Items[RS.Items.Count - 1];
                                // The candidate is emptied and marked deleted, so later passes
                                // skip it and the final sweep removes it.
                                RS1.BarCount = 0;
                                RS1.Count = 0;
                                RS1.Deleted = true;
                            }
                        }
                    }
                }
            }
            
            // Sorted again because merging changed the bounding boxes of the surviving rows.
            SG.BarList.Sort();

            //
            // Vertical
            //
            for (i = 0; i < SG.BarList.Count; i++)
            {
                RS = (RowStatisticBar)SG.BarList[i];
                // Same procedure as the pass above with X and Y swapped, for Ninety-oriented rows.
                AITEM = (RowStatisticBar.Item)RS.Items[RS.Items.Count - 1];

                minWidth = FindNarrow(RS);

                if (RS.Orientation == (int)Segment.Orientation.Ninety &&
                    !RS.Deleted )
                {
                    for (j = 0; j < SG.BarList.Count; j++)
                    {
                        RS1 = (RowStatisticBar)SG.BarList[j];
                        FITEM = (RowStatisticBar.Item)RS1.Items[0];
                        MITEM = (RowStatisticBar.Item)RS1.Items[1];

                        if ((FITEM.Black==true) || (MITEM.Black == false))
                        {
                            if (RS1.Orientation == (int)Segment.Orientation.Ninety)
                            {
                                RS1.Count = 0;
                                RS1.BarCount = 0;
                                RS1.Deleted = true;
                                continue;
                            }
                        }


                        if (AITEM.Black == true &&
                            RS1.Orientation == (int)Segment.Orientation.Ninety &&
                            RS1.Deleted == false )
                        {
                            counter1 = FindNarrow(RS1);
                            if (minWidth < counter1)
                            {
                                maxWidth = minWidth;
                            }
                            else
                            {
                                maxWidth = counter1;
                            }

                            if (RS1.Y1 > RS.Y2)
                            {
                                gap1 = RS1.Y1 - RS.Y2 + 1;
                            }
                            else
                            {
                                gap1 = RS.Y2 - RS1.Y1 + 1;
                            }

                            if ((RS.Sequence != RS1.Sequence) &&
                                RS1.Deleted == false &&
                                (RS.X2 > RS1.X1) &&
                                (RS.X1 < RS1.X2) &&
                                (gap1 < (maxWidth * 5)))
                            {
                                if (RS1.Y1 < RS.Y1)
                                {
                                    RS.Y1 = RS1.Y1;
                                }
                                if (RS1.Y2 > RS.Y2)
                                {
                                    RS.Y2 = RS1.Y2;
                                }
                                if (RS1.X1 < RS.X1)
                                {
                                    RS.X1 = RS1.X1;
                                }
                                if (RS1.X2 > RS.X2)
                                {
                                    RS.X2 = RS1.X2;
                                }
                                count = RS1.Items.Count;
                                // In this pass appended items are numbered from RS's item count
                                // plus 10000.
                                counter = RS.Items.Count + 10000;
                                FITEM.Sequence = counter++;
                                FITEM.Width = MITEM.TrueLeft - AITEM.TrueRight + 1;
                                RS.Items.Add(FITEM);
                                RS.Count = RS.Count + 1;
                                for (counter1 = 1; counter1 < count; counter1++)
                                {
                                    RowStatisticBar.Item SITEM = (RowStatisticBar.Item)RS1.Items[counter1];
                                    SITEM.Sequence = counter++;
                                    RS.Items.Add(SITEM);
                                    if (SITEM.Black)
                                    {
                                        RS.BarCount++;
                                    }
                                    RS.Count++;
                                }
                                AITEM = (RowStatisticBar.Item)RS.Items[RS.Items.Count - 1];
                                RS1.BarCount = 0;
                                RS1.Count = 0;
                                RS1.Deleted = true;
                            }
                        }
                    }
                }
            }
            // remove any deleted items from collection
            bool found = true;
            // Each pass removes the first deleted row it finds and restarts from index 0; a pass
            // that finds none clears found and ends the loop. Example: three deleted rows take
            // four passes. With an empty list the scan never runs, so the flag test ends the loop
            // on the second pass.
            int flag = 0;
            while (found)
            {

                if (flag > SG.BarList.Count)
                {
                    found = false;
                }
                flag++;
                for (int y = 0; y < SG.BarList.Count; y++)
                {
                    found = false;
                    if (y < SG.BarList.Count)
                    {
                        RS = (RowStatisticBar)SG.BarList[y];
                        if (RS.Deleted)
                        {
                            SG.BarList.RemoveAt(y);
                            found = true;
                            break;
                        }
                    }
                }
            }
            
        }
        #endregion

        #region Find Narrow
        /// <summary>
        /// Returns the smallest item width in the row, or -1 when the row has no items.
        /// </summary>
        private int FindNarrow(RowStatisticBar pRS)
        {
            RowStatisticBar             RS      = pRS;
            RowStatisticBar.Item        SEG1    = new RowStatisticBar.Item();

            int result      = -1;

            for (int i=0;i<RS.Items.Count;i++)
			{	
				SEG1 = (RowStatisticBar.Item)RS.Items[i];
                if ((result < 0) ||
					 result > SEG1.Width)
					{
					result = SEG1.Width;
					}
			}

            return (result);
        }

        #endregion


        #region 2of5
        /// <summary>
        /// Decodes each row as 2 of 5. Characters start at items 0 and 7, at Count − 6, and at
        /// every tenth item from 16 up to before Count − 6. Example: with 32 items they start at 0,
        /// 7, 16 and 26. Only bars carry data: the first two bars of each character in
        /// WidthDesc order read as W, the others as N.
        /// </summary>
        public void Process_2of5()
        {
            // x keeps counting across rows, so character Sequence values are unique over the whole
            // list.
            int x   =   0;
            int y   =   0;

            try
            {
                RowStatisticBar.Character CH = new RowStatisticBar.Character();


                // start with item sequence 1
                SG.BarList.Sort();
                for (int r = 0; r < SG.BarList.Count; r++)
                {
                    RowStatisticBar RS = (RowStatisticBar)SG.BarList[r];
                    // A failed row is flagged deleted with a status but, unlike the other
                    // decoders, is given no status message.
                    if (!IsValid_2of5(RS))
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        continue;
                    }
                    try
                    {
                        for (int i = 0; i < RS.Count; i++)
                        {
                            if (i == 0 || i == 7 ||
                                i == RS.Count - 6 ||
                                ((i - 6) % 10) == 0 && i > 6 && i < RS.Count - 6)
                            {
                                CH = new RowStatisticBar.Character();
                                CH.Sequence = x++;
                                y = 0;
                                RS.Characters.Add(CH);
                            }

                            RowStatisticBar.Item ITEM = (RowStatisticBar.Item)RS.Items[i];
                            RowStatisticBar.CharacterItem SEG1 = new RowStatisticBar.CharacterItem();

                            SEG1.Sequence = y++;
                            SEG1.Width = ITEM.Width;
                            SEG1.Black = ITEM.Black;
                            CH.CharacterItems.Add(SEG1);
                        }

                        // These steps must run in this order: wide marks, then W/N strings and
                        // lookup, then the value, and last the checksum, which rebuilds the value
                        // without the check digit.
                        AssignBarWidth_2of5(RS, true);
                        AssignCharacter_2of5(RS, true);
                        AssignBarcodeValue_2of5(RS);

                        CalculateCheckSum_2of5(RS);
                    }
                    catch (Exception e)
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = e.Message;
                        continue;
                    }

                    if (mDebug)
                    {
                        PrintRS();
                        PrintBarcodeCodeDetail();
                    }
                }

            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// In each character, marks the first two items of the given colour in WidthDesc
        /// order as wide. It then restores SequenceAsc order so the items are read back in
        /// sequence. Flags are only ever set, never cleared.
        /// </summary>
        private void AssignBarWidth_2of5     (   RowStatisticBar pRS,
                                                bool pBlack)
        {
            try
            {
                RowStatisticBar RS = pRS;

                RowStatisticBar.Character CH;
                RowStatisticBar.CharacterItem SEG1;

                bool black = pBlack;

                int total;
                int counter = 0;

                total = RS.Characters.Count;

                for (int x = 0; x < total; x++)
                {

                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    CH.CharacterItems.Sort(new CharacterItemSort((int)CharacterItemSort.SortOrder.WidthDesc));

                    // counter resets for each character, so each character gets at most two wide
                    // items of the given colour, and fewer when it has fewer items of that colour.
                    counter = 0;
                    for (int y = 0; y < CH.CharacterItems.Count; y++)
                    {
                        SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[y];
                        if ((SEG1.Black == black) &&
                             counter < 2)
                        {
                            SEG1.Wide = true;
                            counter++;
                        }
                    }
                    CH.CharacterItems.Sort(new CharacterItemSort((int)CharacterItemSort.SortOrder.SequenceAsc));
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Builds a W/N string from each character's items of colour pBlack, in sequence order, and
        /// decodes it with GetCharacter_2of5. A character with no item of that colour is left
        /// untouched. For Interleaved2of5 only characters already typed DataCharacter are decoded,
        /// so the start and stop set by Process_2of5Int keep their types. Example: bars marked
        /// wide, narrow, narrow, narrow, wide give WNNNW, the digit 1.
        /// </summary>
        private  void  AssignCharacter_2of5(   RowStatisticBar pRS,
                                                bool pBlack)
        {
            try
            {
                RowStatisticBar RS = pRS;

                RowStatisticBar.Character CH;
                RowStatisticBar.CharacterItem SEG1;

                bool black = pBlack;

                int total;
                string bits = "";
                bool dataCharacterOnly=false;

                total = RS.Characters.Count;

                for (int x=0;x<total;x++)
                {
                    dataCharacterOnly=false;
                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    CH.BinaryValues = "";
                    int total2 = CH.CharacterItems.Count;
                    bits = "";
                    
                    for (int y = 0; y < total2; y++)
                    {
                        SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[y];


                        if (SEG1.Black == black)
                        {
                            dataCharacterOnly = true;
                            if (SEG1.Wide)
                            {

                                bits = "W";
                            }
                            else
                            {
                                bits = "N";
                            }
                            // this will determine distinct data
                            CH.BinaryValues = (CH.BinaryValues + bits).Trim();
                        }
                    }

                    if (dataCharacterOnly)
                    {
                        if (mBarcodeType != BarcodeTypes.Interleaved2of5 ||
                            CH.CharacterType == (int)CharacterTypes.DataCharacter)
                        {
                            string tempCharacter = "";
                            int tempCharacterType = 0;
                            string display = "";
                            // The lookup may retype the character: WWN becomes a start, WNW a
                            // stop, and anything else a data character. StatusMessage stays empty
                            // after a successful lookup.
                            int result = GetCharacter_2of5(CH.BinaryValues, ref tempCharacter, ref tempCharacterType, ref display);
                            CH.CharacterValue = tempCharacter;
                            CH.CharacterType = tempCharacterType;
                            CH.StatusCode = result;
                            CH.StatusMessage = display;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Joins the CharacterValue of every data character in order, so untranslated ones
        /// contribute mErrorCharacter.
        /// </summary>
        private void AssignBarcodeValue_2of5(RowStatisticBar pRS)
        {
            try
            {
                RowStatisticBar RS = pRS;

                RS.BarcodeValue = "";
                RowStatisticBar.Character CH;
                int total = RS.Characters.Count;

                for (int x = 0; x < total; x++)		// eliminate non-data characters
                {

                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                    {
                        RS.BarcodeValue = RS.BarcodeValue + CH.CharacterValue;
                    }
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Maps a W/N string to a 2 of 5 symbol: the three-letter strings are start and stop, and
        /// each five-letter digit string has exactly two W. Returns 0 on a match and 2 otherwise;
        /// the message is written only on failure.
        /// </summary>
        private int GetCharacter_2of5(string pBits, ref string pCharacter, ref int pCharacterType, ref string pReturnMessage)
        {
            char result = mErrorCharacter;
            pCharacterType = (int)CharacterTypes.DataCharacter;          // default to data character
            int resultCode = 0;

            try
            {
                switch (pBits)
                {
                    case "WWN":
                        result = ' ';
                        pCharacterType = (int)CharacterTypes.StartCharacter;
                        break;
                    case "WNW":
                        result = ' ';
                        pCharacterType = (int)CharacterTypes.StopCharacter;
                        break;
                    case "NNWWN":
                        result = '0';
                        break;
                    case "WNNNW":
                        result = '1';
                        break;
                    case "NWNNW":
                        result = '2';
                        break;
                    case "WWNNN":
                        result = '3';
                        break;
                    case "NNWNW":
                        result = '4';
                        break;
                    case "WNWNN":
                        result = '5';
                        break;
                    case "NWWNN":
                        result = '6';
                        break;
                    case "NNNWW":
                        result = '7';
                        break;
                    case "WNNWN":
                        result = '8';
                        break;
                    case "NWNWN":
                        result = '9';
                        break;
                    default:
                        resultCode = 2;
                        pReturnMessage = "Invalid character string: " + pBits;
                        break;
                }

                pCharacter = result.ToString();
                return (resultCode);
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Rejects a row only when its bar count is both below 11 and not a multiple of six: 7
        /// fails, while 6, 11 and 13 pass.
        /// </summary>
        private bool IsValid_2of5(RowStatisticBar pRS)
        {
            try
            {
                if (pRS.BarCount % 6 > 0 && pRS.BarCount < 11)
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }
            catch (Exception)
            {
                return (false);
            }
        }

        /// <summary>
        /// Verifies the mod-10 check digit at Count-2, the last character before the stop. Data
        /// digits are weighted from the right, 3 then 1 in turn, with the check digit left out, and
        /// the expected digit brings the sum up to a multiple of ten. Example: data 1, 2, 3, 4 give
        /// 4·3 + 3 + 2·3 + 1 = 22, so the check digit must be 8. The value is then rebuilt without
        /// the check digit.
        /// </summary>
        private void CalculateCheckSum_2of5  (   RowStatisticBar pRS)
        {
            if (!mCheckSum)
            {
                return;
            }

            RowStatisticBar RS = pRS;

            RowStatisticBar.Character CH;
            RowStatisticBar.Character CH1;

            int x=0;
            int counter=0;
            bool black  =   true;
            int step    =   2;

            try
            {
                // Retyped before the error test. If the method returns early, the value
                // AssignBarcodeValue_2of5 built, which still contains the check digit, is left as
                // it is.
                CH1 = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count - step];
                CH1.CharacterType = (int)CharacterTypes.CheckSumCharacter;
                if (CH1.CharacterValue.ToString() == mErrorCharacter.ToString())
                {
                    return;
                }
                x = RS.Characters.Count-1;
                while (x >= 0)
                {
                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                    {
                        // Any untranslated digit stops verification; the row keeps its current
                        // status and value.
                        if (CH.CharacterValue.ToString() == mErrorCharacter.ToString())
                        {
                            return;
                        }
                        if (black)
                        {
                            // Int32.Parse throws for a value that is not a number; the exception
                            // becomes a GF_Exception and the caller's per-row handler deletes the
                            // row.
                            CH.CheckSum = Int32.Parse(CH.CharacterValue) * 3;
                            black = false;
                        }
                        else
                        {
                            CH.CheckSum = Int32.Parse(CH.CharacterValue);
                            black = true;
                        }
                    }
                    x--;
                }
                for (x = 0; x < RS.Characters.Count; x++)
                {
                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                    {
                        counter = counter + CH.CheckSum;
                    }
                }
                // Takes the sum mod 10, then 10 minus that unless it is zero: 22 gives 2 and then
                // 8, while 30 gives 0.
                RS.CheckSum = counter%10;
                if (RS.CheckSum > 0)
                {
                    RS.CheckSum = 10 - RS.CheckSum;
                }
                if (RS.CheckSum != Int32.Parse(CH1.CharacterValue))
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_CheckSum_Value;
                    RS.StatusMessage = "Invalid CheckSum value. Checksum is " + CH1.CharacterValue + ", but expected " + RS.CheckSum.ToString();
                }
                RS.BarcodeValue = "";
                // Rebuilt from data characters only, so the retyped check digit drops out of the
                // value.
                for (x = 0; x < RS.Characters.Count; x++)
                {
                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                    {
                        RS.BarcodeValue = RS.BarcodeValue + CH.CharacterValue;
                    }
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }
        
        #endregion


        #region 2of5Int

        /// <summary>
        /// Decodes each row as interleaved 2 of 5. After a leading space is dropped, item 0 starts
        /// a four-item start character and item count1-3 starts a three-item stop character. Items
        /// 4, 14, 24 and so on each start a ten-item digit pair, whose bars go to one character and
        /// spaces to the next, giving the two interleaved digits in order. Example: 27 items give
        /// start 0 to 3, pairs 4 to 13 and 14 to 23, and stop 24 to 26.
        /// </summary>
        public void Process_2of5Int()
        {
            int x = 0;
            int y = 0;
            int count1 = 0;
            bool even = false;
            int from = 0;
            
            try
            {
                RowStatisticBar.Character CH = new RowStatisticBar.Character();
                RowStatisticBar.Character CH1 = new RowStatisticBar.Character();

                // start with item sequence 1
                SG.BarList.Sort();
                for (int r = 0; r < SG.BarList.Count; r++)
                {
                    RowStatisticBar RS = (RowStatisticBar)SG.BarList[r];
                    if (!IsValid_2of5(RS))
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = "Barcode is not 2of5";
                        continue;
                    }
                    try
                    {
                        RowStatisticBar.Item firstItem = (RowStatisticBar.Item)RS.Items[0];
                        // Only a leading space is removed, so a row that starts on a bar keeps all
                        // its items.
                        if (!firstItem.Black)
                        {
                            RS.Items.RemoveAt(0);
                        }
                        count1 = RS.Items.Count;

                        for (int i = 0; i < count1; i++)
                        {
                            if (i == 0 ||
                                i == count1 - 3 ||
                                ((i - 4) % 10) == 0 && i > 3 && i < count1 - 3)
                            {
                                // even is true inside a digit pair, where bars and spaces are
                                // split between two characters, and false in the start and stop
                                // characters, which keep both colours.
                                if (i == 0 ||
                                    i == count1 - 3)
                                {
                                    even = false;
                                }
                                else
                                {
                                    even = true;
                                }
                                // New characters start as data; the first and the stop character
                                // are retyped right below, so AssignCharacter_2of5 skips them
                                // later.
                                CH = new RowStatisticBar.Character();
                                CH.Sequence = x++;
                                CH.CharacterType = (int)CharacterTypes.DataCharacter;

                                if (!even && i == 0)
                                {
                                    CH.CharacterType = (int)CharacterTypes.StartCharacter;
                                }
                                if (!even && i == count1 - 3)
                                {
                                    CH.CharacterType = (int)CharacterTypes.StopCharacter;
                                }

                                y = 0;
                                RS.Characters.Add(CH);
                                // CH1 is added straight after CH, so in RS.Characters the bar
                                // digit comes before the space digit; from restarts the numbering
                                // of CH1's items.
                                if (even)
                                {
                                    CH1 = new RowStatisticBar.Character();
                                    CH1.Sequence = x++;
                                    CH1.CharacterType = (int)CharacterTypes.DataCharacter;
                                    from = 0;
                                    RS.Characters.Add(CH1);
                                }
                            }

                            RowStatisticBar.Item ITEM = (RowStatisticBar.Item)RS.Items[i];
                            // Start and stop characters take every item, whatever its colour.
                            if (!even)
                            {
                                RowStatisticBar.CharacterItem SEG1 = new RowStatisticBar.CharacterItem();
                                SEG1.Sequence = y++;
                                SEG1.Width = ITEM.Width;
                                SEG1.Black = ITEM.Black;
                                CH.CharacterItems.Add(SEG1);
                            }
                            if (even)
                            {
                                // Inside a pair, bars feed CH and spaces feed CH1.
                                if (ITEM.Black)
                                {
                                    RowStatisticBar.CharacterItem SEG1 = new RowStatisticBar.CharacterItem();

                                    SEG1.Sequence = y++;
                                    SEG1.Width = ITEM.Width;
                                    SEG1.Black = ITEM.Black;
                                    CH.CharacterItems.Add(SEG1);
                                }
                                else
                                {
                                    RowStatisticBar.CharacterItem SEG1 = new RowStatisticBar.CharacterItem();
                                    SEG1.Sequence = from++;
                                    SEG1.Width = ITEM.Width;
                                    SEG1.Black = ITEM.Black;
                                    CH1.CharacterItems.Add(SEG1);
                                }
                            }
                        }
                        // The row is decoded when either the start or the stop check passes, and a
                        // passing start check skips the stop check. If the start check fails but
                        // the stop check passes, the row still decodes while keeping the status
                        // the start check wrote.
                        if (ValidateStartCode_2of5Int(RS) || ValidateStopCode_2of5Int(RS))
                        {
                            // Both colours get wide marks and lookups because in each pair the bar
                            // character and the space character hold one colour each;
                            // AssignCharacter_2of5 skips a character that lacks the requested
                            // colour.
                            AssignBarWidth_2of5(RS, (true));
                            AssignBarWidth_2of5(RS, (false));
                            AssignCharacter_2of5(RS, (true));
                            AssignCharacter_2of5(RS, (false));
                            AssignBarcodeValue_2of5(RS);


                            CalculateCheckSum_2of5(RS);
                        }
                    }
                    catch (Exception e)
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = e.Message;
                        continue;
                    }
                    if (mDebug)
                    {
                        PrintRS();
                        PrintBarcodeCodeDetail();
                    }
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Checks that the first character has four items, bar, space, bar, space, and that its
        /// first bar is less than twice as wide as the space after it. A failure sets
        /// Invalid_Start_Character on the row and an exception sets Invalid_Barcode; both return
        /// false.
        /// </summary>
        private bool ValidateStartCode_2of5Int(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;

            try
            {
                RowStatisticBar.Character CH = (RowStatisticBar.Character)RS.Characters[0];

                if (CH.CharacterItems.Count != 4)
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_Start_Character;
                    RS.StatusMessage = "Invalid Start Code";
                    return (false);
                }

                RowStatisticBar.CharacterItem SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[0];
                RowStatisticBar.CharacterItem SEG2 = (RowStatisticBar.CharacterItem)CH.CharacterItems[1];
                RowStatisticBar.CharacterItem SEG3 = (RowStatisticBar.CharacterItem)CH.CharacterItems[2];
                RowStatisticBar.CharacterItem SEG4 = (RowStatisticBar.CharacterItem)CH.CharacterItems[3];
                if (!SEG1.Black || SEG2.Black || !SEG3.Black || SEG4.Black)
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_Start_Character;
                    RS.StatusMessage = "Invalid Start Code";
                    return (false);
                }

                for (int x = 0; x < CH.CharacterItems.Count; x++)
                {
                    SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[0];

                    for (int y = 0; y < CH.CharacterItems.Count; y++)
                    {
                        SEG2 = (RowStatisticBar.CharacterItem)CH.CharacterItems[1];

                        if (SEG1.Sequence != SEG2.Sequence)
                        {
                            if (SEG1.Width >= SEG2.Width * 2)
                            {
                                RS.StatusCode = (int) StatusCodes.Invalid_Start_Character;
                                RS.StatusMessage = "Invalid Start Code";
                                return (false);
                            }
                        }
                    }
                }

                return (true);
            }
            catch (Exception)
            {
                RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                RS.StatusMessage = "Error validation start-stop codes";
                return (false);
            }
        }
        
        /// <summary>
        /// Checks that the last character is bar, space, bar and that its first bar is at least
        /// twice as wide as both the space and the final bar. Failures here report the same
        /// Invalid_Start_Character status and message as the start check.
        /// </summary>
        private bool ValidateStopCode_2of5Int(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;

            try
            {
                RowStatisticBar.Character CH = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count - 1];

                if (CH.CharacterItems.Count != 3)
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_Start_Character;
                    RS.StatusMessage = "Invalid Start Code";
                    return (false);
                }
                RowStatisticBar.CharacterItem SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[0];
                RowStatisticBar.CharacterItem SEG2 = (RowStatisticBar.CharacterItem)CH.CharacterItems[1];
                RowStatisticBar.CharacterItem SEG3 = (RowStatisticBar.CharacterItem)CH.CharacterItems[2];
                if (!SEG1.Black || SEG2.Black || !SEG3.Black)
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_Start_Character;
                    RS.StatusMessage = "Invalid Start Code";
                    return (false);
                }


                if (SEG1.Width < SEG2.Width * 2 ||
                    SEG1.Width < SEG3.Width * 2)
                {
                    RS.StatusCode = (int) StatusCodes.Invalid_Start_Character;
                    RS.StatusMessage = "Invalid Start Code";
                    return (false);
                }
                return (true);
            }
            catch (Exception)
            {
                RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                RS.StatusMessage = "Error validation start-stop codes";
                return (false);
            }
        }
        
        /// <summary>
        /// Same bar-count rule as IsValid_2of5.
        /// </summary>
        private bool IsValid_2of5Int(RowStatisticBar pRS)
        {
            try
            {
                if (pRS.BarCount % 6 > 0 && pRS.BarCount < 11)
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }
            catch (Exception)
            {
                return (false);
            }
        }
        #endregion

        #region Code128
        /// <summary>
        /// Decodes each row as Code 128 and returns the result of the last row that passed
        /// validation: 0 for success, -1 otherwise, and 0 when no row passed. Each row loses its
        /// first and last item and must pass the bar-count rule. It is then decoded up to three
        /// times, with 2, 1 and 0 pixels added to every space width, stopping at the first success.
        /// </summary>
        public int Process_Code128()
        {
            int result = 0;
            // Builds the symbol table on the first call only.
            Initialize_Code128();

            try
            {
                // Counts successfully decoded rows for the Status property.
                mStatus = 0;
                // start with item sequence 1
                SG.BarList.Sort();
                for (int r = 0; r < SG.BarList.Count; r++)
                {
                    RowStatisticBar RS = (RowStatisticBar)SG.BarList[r];
                    RS.Items.RemoveAt(RS.Items.Count - 1);
                    RS.Items.RemoveAt(0);       // First One is a space

                    if (!IsValid_Code128(RS))
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = "Barcode is not Code128";
                        continue;
                    }
                    try
                    {
                        int             offSet      =   0;
                        int             maxLength   =   0;

                        // Offsets are tried from 2 down to 0. A failed attempt that produced the
                        // longest value so far is remembered, and on equal lengths the earlier,
                        // larger offset stays. Example: offsets 2 and 1 give 5 and 7 characters
                        // and offset 0 fails with 7, so offset 1 is kept.
                        for (int offsetCounter = 2; offsetCounter >= 0; offsetCounter--)
                        {
                            result = Process_Code128_Iteration(RS, offsetCounter);
                            if (result == 0)
                            {
                                break;
                            }
                            else if (RS.BarcodeValue.Trim().Length > maxLength)
                            {
                                offSet      =   offsetCounter;
                                maxLength   =   RS.BarcodeValue.Trim().Length;
                            }
                        }
                        // Each attempt clears and rebuilds the row, so when none succeeds the best
                        // offset is run again to put its characters and value back on the row. If
                        // every attempt gave an empty value, the row keeps the state from offset
                        // 0.
                        if (result != 0 && maxLength > 0)
                        {
                            result = Process_Code128_Iteration(RS, offSet);
                        }


                        // Only a row whose final attempt succeeded is counted.
                        if (result == 0)
                        {
                            mStatus++;
                        }
                    }
                    catch (Exception e)
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = e.Message;
                        continue;
                    }
                }
                if (mDebug)
                {
                    PrintRS();
                    PrintBarcodeCodeDetail();
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
            return (result);
        }

        /// <summary>
        /// One decoding attempt with pOffset pixels added to every space. Clears the row's
        /// characters, value and status and groups the items into characters of six. Widths are
        /// converted to module strings against the narrowest adjusted width, and each string is
        /// looked up while the active character set is carried forward. Returns 0 when the value is
        /// non-empty and the status is still No_Error after the checksum, and -1 otherwise.
        /// </summary>
        private int Process_Code128_Iteration(RowStatisticBar RS, int pOffset)
        {
            int         x = 0;
            int         y = 0;
            int         code128 = 0;
            int         minWidth = -1;
            int         characterSet = 0;
            string      bits = "";
            Code128     CC = new Code128(0, "", ' ', ' ', 0);

            RowStatisticBar.Character CH = new RowStatisticBar.Character();

            RS.Characters.Clear();              // Used for When we have to reset because a 
            RS.BarcodeValue = "";               // narrow offset did not work out.
            RS.StatusCode = (int) StatusCodes.No_Error;
            RS.StatusMessage = "";

            for (int i = 0; i < RS.Items.Count; i++)
            {
                RowStatisticBar.Item ITEM = (RowStatisticBar.Item)RS.Items[i];
                if ((i % 6) == 0)
                {
                    CH = new RowStatisticBar.Character();
                    CH.Sequence = x++;
                    y = 0;
                    RS.Characters.Add(CH);
                }

                ITEM = (RowStatisticBar.Item)RS.Items[i];
                RowStatisticBar.CharacterItem SEG1 = new RowStatisticBar.CharacterItem();

                SEG1.Sequence = y++;
                if (ITEM.Black == false)
                {
                    // Only spaces are widened; bars keep their measured width.
                    SEG1.Width = ITEM.Width + pOffset;
                }
                else
                {
                    SEG1.Width = ITEM.Width;
                }
                SEG1.Black = ITEM.Black;
                CH.CharacterItems.Add(SEG1);

                // minWidth is taken after the offset, so it is the narrowest of the bars and the
                // widened spaces.
                if (minWidth < 0 || minWidth > SEG1.Width)
                {
                    minWidth = SEG1.Width;
                }

            }

            bits = "";
            int t = RS.Characters.Count;
            characterSet = GetDefaultCharacterSet_Code128();
            for (int i = 0; i < t; i++)
            {
                CH = (RowStatisticBar.Character)RS.Characters[i];
                // Each character starts in the set active after the previous character;
                // CharacterSet2 starts the same and differs only after a shift.
                CH.CharacterSet     =   characterSet;
                CH.CharacterSet2    =   characterSet;
                CH.BinaryValues     =   "";
                int j = CH.CharacterItems.Count;
                for (int n = 0; n < j; n++)
                {
                    RowStatisticBar.CharacterItem SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[n];

                    // Six elements of 1 to 4 modules each make up the 11-module strings in the
                    // table; widths that round differently give strings that match no entry.
                    bits = GetBinary(minWidth,SEG1.Black,SEG1.Width);
                    CH.BinaryValues         =   (CH.BinaryValues + bits).Trim();
                }
                code128     =   GetCharacterCode_Code128(ref CH);
                // Only a translated symbol can change the active set. Start symbols and code
                // switches rewrite CH.CharacterSet, which then applies to the following
                // characters; a shift changes only CharacterSet2, so it affects one character.
                if (code128 == 0)
                {
                    characterSet = CH.CharacterSet;
                }
                
            }

            // Checksum before value: the check character is retyped first so
            // GetBarcodeValue_Code128 leaves it out. Without CheckSum it keeps the type the lookup
            // gave it and can end up in the value.
            CalculateCheckSum_Code128(RS);
            GetBarcodeValue_Code128(RS);
            if (RS.BarcodeValue.Trim().Length == 0 ||                // Did not translate
                RS.StatusCode != (int) StatusCodes.No_Error)                                 // or narrow offset was off
            {
                return (-1);
            }
            return (0);
        }

        /// <summary>
        /// Finds the table entry whose encoding equals the character's module string and classifies
        /// it by value. Values 0 to 95 are data; 96 to 102 are function or switch symbols whose
        /// meaning depends on the current set; 103 to 106 are start and stop. Returns the failure
        /// status for a string that matches no entry, and otherwise 0.
        /// </summary>
        private int GetCharacterCode_Code128(ref RowStatisticBar.Character pCH)
        {
            RowStatisticBar.Character       CH = pCH;
            string                          bits = CH.BinaryValues.Trim();
            int                             resultCode = 0;
            int                             total = mCode128.Count;
            int                             step = 96;
            int                             from = 0;
            int                             until = 95;
            // Placeholder whose CodeValue of -1 means no entry matched.
            Code128                         CC  =   new Code128(-1,"",' ',' ',32);
            for (int i = 0; i < total; i++)
            {
                Code128 candidate = (Code128)mCode128[i];
                if (candidate.Encoding == bits)
                {
                    CC = candidate;
                    break;
                }
            }
            if (CC.CodeValue < 0)
            {
                CH.StatusCode       = (int) StatusCodes.Unable_To_Translate;
                CH.StatusMessage    = "Unable to Translate";
                // CodeIndex 0 keeps later table lookups by CodeIndex within range for an
                // untranslated character.
                CH.CodeIndex        =   0;
                return (CH.StatusCode);
            }
            // CodeIndex holds the symbol value, which is also the symbol's position in mCode128.
            CH.CodeIndex    =   CC.CodeValue;
            // ValidStartOfValueCharacters
            if (CC.CodeValue >= from && CC.CodeValue <= until)
            {
                // Values 0 to 95 are data in every set; which character they stand for is decided
                // by the set when the value is built.
                CH.CharacterType = (int)CharacterTypes.DataCharacter;
                return (resultCode);
            }
            else if (CC.CodeValue >= step)
            {
                switch (CC.CodeValue)
                {
                    // In set C, values 96, 97, 98 and 99 stay data. Outside set C, 96 is function
                    // key 3 and 97 function key 2, with the number kept in ActionValue.
                    case 96:
                        CH.CharacterType    = (int)CharacterTypes.DataCharacter;
                        if (CH.CharacterSet != START_C)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.ActionType = (int)ActionTypes.FunctionKey;
                            CH.ActionValue = 3;
                        }
                        break;
                    case 97:
                        CH.CharacterType = (int)CharacterTypes.DataCharacter;
                        if (CH.CharacterSet != START_C)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.ActionType = (int)ActionTypes.FunctionKey;
                            CH.ActionValue = 2;
                        }
                        break;
                    // Shift: in set A the next data character is read from set B, and in set B
                    // from set A; only CharacterSet2 changes.
                    case 98:
                        CH.CharacterType = (int)CharacterTypes.DataCharacter;
                        if (CH.CharacterSet == START_A)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.CharacterSet2 = START_B;
                            CH.ActionType = (int)ActionTypes.Shift;

                        }
                        if (CH.CharacterSet == START_B)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.CharacterSet2 = START_A;
                            CH.ActionType = (int)ActionTypes.Shift;

                        }
                        break;
                    // Outside set C this switches to set C for this and all following characters.
                    case 99:
                        CH.CharacterType = (int)CharacterTypes.DataCharacter;
                        if (CH.CharacterSet != START_C)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.ActionType = (int)ActionTypes.Code;
                            CH.CharacterSet = START_C;
                        }
                        break;
                    // In set B, value 100 is function key 4; in set A or C it switches to set B.
                    case 100:
                        if (CH.CharacterSet == START_B)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.ActionType = (int)ActionTypes.FunctionKey;
                            CH.ActionValue = 4;
                        }
                        if (CH.CharacterSet == START_A || CH.CharacterSet == START_C)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.ActionType = (int)ActionTypes.Code;
                            CH.CharacterSet = START_B;
                        }
                        break;
                    // Mirror of 100: in set A it is function key 4; in set B or C it switches to
                    // set A.
                    case 101:
                        if (CH.CharacterSet == START_A)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.ActionType = (int)ActionTypes.FunctionKey;
                            CH.ActionValue = 4;
                        }
                        if (CH.CharacterSet == START_B || CH.CharacterSet == START_C)
                        {
                            CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                            CH.ActionType = (int)ActionTypes.Code;
                            CH.CharacterSet = START_A;
                        }
                        
                        break;
                    // 102 is function key 1 in every set.
                    case 102:
                        CH.CharacterType = (int)CharacterTypes.FunctionCharacter;
                        CH.ActionType = (int)ActionTypes.FunctionKey;
                        CH.ActionValue = 1;
                        break;
                    // Start symbols set the active set directly, so the default from
                    // GetDefaultCharacterSet_Code128 applies only until the start symbol has been
                    // read.
                    case START_A:
                        CH.CharacterType = (int)CharacterTypes.StartCharacter;
                        CH.CharacterSet = START_A;
                        break;
                    case START_B:
                        CH.CharacterType = (int)CharacterTypes.StartCharacter;
                        CH.CharacterSet = START_B;
                        break;
                    case START_C:
                        CH.CharacterType = (int)CharacterTypes.StartCharacter;
                        CH.CharacterSet = START_C;
                        break;
                    case STOP_CHARACTER:
                        CH.CharacterType = (int)CharacterTypes.StopCharacter;
                        break;
                    default:
                        CH.StatusCode = (int) StatusCodes.Unable_To_Translate;
                        CH.StatusMessage = "Unable to translate character";
                        resultCode = CH.StatusCode;
                        break;
                }
            }
            return (resultCode);
        }


        /// <summary>
        /// Appends each translated data character to RS.BarcodeValue using the set in force: the
        /// set a preceding shift named, for one character, otherwise the character's own set. Sets
        /// A and B take the table's A and B columns; set C gives two-digit numbers, so value 5
        /// appends 05 and 42 appends 42. Start, stop, check and function characters add nothing.
        /// </summary>
        private int GetBarcodeValue_Code128(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;
            RowStatisticBar.Character CH;
            Code128 CC;
            bool shift          =   false;
            int shiftSet        =   0;
            int resultCode      =   0;
            int characterSet    =   0;

            int total = RS.Characters.Count;
            for (int i = 0; i < total; i++)
            {
                CH = (RowStatisticBar.Character)RS.Characters[i];

                // Indexing directly by CodeIndex works because table position n holds symbol value
                // n.
                CC = (Code128)mCode128[CH.CodeIndex];

                // A Shift symbol is a function character; it reaches the else branch below.
                if (CH.CharacterType == (int)CharacterTypes.DataCharacter || CH.ActionType == (int)ActionTypes.Shift)
                {

                    if (CH.StatusCode == (int) StatusCodes.Unable_To_Translate)
                    {

                        if (mErrorCharacter.ToString().Trim().Length > 0)
                        {
                            CH.CharacterValue = mErrorCharacter.ToString().Trim();
                        }

                    }
                    else if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                    {
                        // A shift applies to exactly one data character and is then cleared.
                        if (shift)
                        {
                            characterSet = shiftSet;
                            shift = false;
                        }
                        else
                        {
                            characterSet = CH.CharacterSet;
                        }
                        switch (characterSet)
                        {
                            case START_A:
                                CH.CharacterUnit = CC.A;
                                break;
                            case START_B:
                                CH.CharacterUnit = CC.B;
                                break;
                            case START_C:
                                // C equals the symbol value in every table entry, so this char
                                // carries that number, which the formatting below turns back into
                                // digits.
                                CH.CharacterUnit = (char)CC.C;
                                break;
                            default:
                                break;
                        }

                        CH.CharacterValue = CH.CharacterUnit.ToString();
                        // The two-digit format depends on the character's own set, not on a
                        // shifted one; shifts only move between A and B, so both agree whenever
                        // set C is in force.
                        if (CH.CharacterSet == START_C)
                        {
                            RS.BarcodeValue = RS.BarcodeValue + ((int)CH.CharacterUnit).ToString("00");
                        }
                        else
                        {
                            RS.BarcodeValue = RS.BarcodeValue + CH.CharacterUnit.ToString();

                        }
                    }
                    else
                    {
                        // Only a shift changes state in this branch; code switches already changed
                        // CharacterSet during lookup.
                        if (CH.ActionType == (int)ActionTypes.Shift)
                        {
                            shift = true;
                            shiftSet = CH.CharacterSet2;
                        }
                    }
                }
            }
            return (resultCode);
        }

        /// <summary>
        /// Starting set from BarcodeType: Code128 and Code128A start in set A, Code128B in set B,
        /// Code128C in set C. Any other type gives 0, which matches no set until a start or switch
        /// symbol is read.
        /// </summary>
        private int GetDefaultCharacterSet_Code128()
        {
            int result = 0;
            if (mBarcodeType == BarcodeTypes.Code128)
            {
                result = START_A;
            }
            if (mBarcodeType == BarcodeTypes.Code128A)
            {
                result = START_A;
            }
            if (mBarcodeType == BarcodeTypes.Code128B)
            {
                result = START_B;
            }
            if (mBarcodeType == BarcodeTypes.Code128C)
            {
                result = START_C;
            }
            return (result);
        }

        /// <summary>
        /// A Code 128 symbol has three bars and the stop has four, so a full row has 3n + 1 bars;
        /// start, one data symbol, check and stop give 13. At least 4 bars are required.
        /// </summary>
        private bool IsValid_Code128(RowStatisticBar pRS)
        {
            if (((pRS.BarCount - 1) % 3) == 0 &&
                 pRS.BarCount >= 4)
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// When CheckSum is on, takes the last character, or the one before it when the last is the
        /// stop, as the check character and verifies the mod-103 sum. The sum is the start symbol's
        /// value plus each following symbol's value times its position 1, 2, 3 and so on, with
        /// function symbols counted like data. Example: start B is 104, then 33 and 34 give 104 +
        /// 33 + 68 = 205, and 205 mod 103 = 102, so the check symbol must be 102.
        /// </summary>
        private void CalculateCheckSum_Code128(   RowStatisticBar   pRS)
        {
            RowStatisticBar          RS = pRS;
            RowStatisticBar.Character CH;
            RowStatisticBar.Character CH1;
            Code128 CC = new Code128(0, "", ' ', ' ', 0);

            int total = RS.Characters.Count;
            int checkSum    =   0;
            int totalChars  =   RS.Characters.Count;
            if (!mCheckSum)
            {
                return;
            }

            // The last character is taken as the check character when it was not typed as a stop.
            CH1 = (RowStatisticBar.Character)pRS.Characters[totalChars-1];
            if (CH1.CharacterType == (int)CharacterTypes.StopCharacter)
            {
                CH1 = (RowStatisticBar.Character)pRS.Characters[totalChars - 2];
            }

            // Zeroed so the check character's own value does not enter the sum below.
            CH1.CheckSum = 0;
            CH1.CharacterType = (int)CharacterTypes.CheckSumCharacter;

            int counter = 1;
            for (int t = 0; t < total; t++)
            {
                CH = (RowStatisticBar.Character)RS.Characters[t];
                CC = (Code128)mCode128[CH.CodeIndex];
                if (CH.CharacterType == (int)CharacterTypes.StartCharacter &&
                    t == 0)
                {
                    // Only the start symbol at index 0 enters unweighted, with its plain symbol
                    // value.
                    CH.CheckSum = CC.C;
                    continue;
                }
                if (CH.CharacterType == (int)CharacterTypes.StopCharacter ||
                     CH.CharacterType == (int)CharacterTypes.CheckSumCharacter)
                {
                    continue;
                }
                // counter moves on only for weighted characters, so stop and check characters do
                // not shift the positions.
                CH.CheckSum = CC.C * (counter++);
                
            }
            for (int t=0;t<total;t++)
            {
                CH = (RowStatisticBar.Character)pRS.Characters[t];
                // Adds the CheckSum field of every character, stop and check included; the check
                // character was set to 0 above.
                checkSum = checkSum + CH.CheckSum;
            }
            // START_A is 103, the Code 128 modulus.
            RS.CheckSum = checkSum % START_A;
            if (mCheckSum &&
                RS.CheckSum != CH1.CodeIndex)
            {
                RS.StatusCode       =   (int) StatusCodes.Invalid_CheckSum_Value;
                RS.StatusMessage    =   "Invalid CheckSum Value";
            }

        }


        #endregion
        #region Debug

        /// <summary>
        /// Writes each row's sequence, bounding box and decoded value to the console.
        /// </summary>
        private void PrintRS()
        {
            try
            {
                RowStatisticBar.Character CH = new RowStatisticBar.Character();
                for (int counter = 0; counter < SG.BarList.Count; counter++)
                {
                    RowStatisticBar RS = (RowStatisticBar )SG.BarList[counter];
                    Console.WriteLine("Bar: " + RS.Sequence);
                    Console.WriteLine("X1:   " + RS.X1);
                    Console.WriteLine("Y1:   " + RS.Y1);
                    Console.WriteLine("X2:   " + RS.X2);
                    Console.WriteLine("Y2:   " + RS.Y2);
                    Console.WriteLine((RS.BarcodeValue));
                    Console.WriteLine("");
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }

        }

        /// <summary>
        /// Writes each row's characters, with their bit strings, values and item widths, to the
        /// console.
        /// </summary>
        private void PrintBarcodeCodeDetail()
        {
            
            RowStatisticBar.Character CH = new RowStatisticBar.Character();
            RowStatisticBar.CharacterItem SEG1;
            for (int counter = 0; counter < SG.BarList.Count; counter++)
            {
                RowStatisticBar RS = (RowStatisticBar)SG.BarList[counter];
                Console.WriteLine("Bar: " + RS.Sequence);
                for (int x = 0; x < RS.Characters.Count; x++)
                {
                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    Console.WriteLine("Character: " + CH.Sequence);
                    Console.WriteLine("Binary: " + CH.BinaryValues);
                    Console.WriteLine("Value:  " + CH.CharacterValue);
                    for (int y = 0; y < CH.CharacterItems.Count; y++)
                    {
                        SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[y];
                        Console.WriteLine(SEG1.Sequence + " : Item: " + SEG1.Width + ":" + SEG1.Black);
                    }
                    Console.WriteLine ("");
                }
                Console.WriteLine ("");
            }
        }



        /// <summary>
        /// Writes each row's raw items, with sequence, colour, width and position, to the console.
        /// </summary>
        private void PrintRSItems()
        {
            for (int counter = 0; counter < SG.BarList.Count; counter++)
            {
                RowStatisticBar RS = (RowStatisticBar )SG.BarList[counter];

                Console.WriteLine(">>>>>>>>>>>>>>>>>> RS.Items: " + RS.Sequence + RS.Items.Count);
                for (int x=0;x<RS.Items.Count;x++)
				{
					RowStatisticBar.Item ITEM = (RowStatisticBar.Item)RS.Items[x];
                    Console.WriteLine((ITEM.Sequence + ":" + ITEM.Black + ":" + ITEM.Width + ":" + ITEM.X1 + ":" + ITEM.Y1 ));
                
				}
                Console.WriteLine ("");
                Console.WriteLine ("");
                Console.WriteLine ("");
            }
            Console.WriteLine("::");
            return;
        }


        #endregion

        #region routines

        /// <summary>
        /// Fills mCode128 with the 107 Code 128 symbols in value order. Each entry holds the value,
        /// its 11-module string, the set A and set B characters, and a number used for set C digits
        /// and checksum weights. Values 0 to 63 have the same character in A and B; 64 to 95 hold
        /// control codes in A and other characters in B; 96 to 106 carry no character. The flag
        /// makes later calls return at once.
        /// </summary>
        private void Initialize_Code128()
        {
            if (mCode128Initialized == true)
            {
                return;
            }
            mCode128.Clear();

            mCode128.Add(new Code128(0, "11011001100", (char)ASCII.Space, (char)ASCII.Space, 0));
            mCode128.Add(new Code128(1, "11001101100", (char)ASCII.ExclamationMark, (char)ASCII.ExclamationMark, 1));
            mCode128.Add(new Code128(2, "11001100110", (char)ASCII.DoubleQuote, (char)ASCII.DoubleQuote, 2));
            mCode128.Add(new Code128(3, "10010011000", (char)ASCII.HashMark, (char)ASCII.HashMark, 3));
            mCode128.Add(new Code128(4, "10010001100", (char)ASCII.DollarSign, (char)ASCII.DollarSign, 4));
            mCode128.Add(new Code128(5, "10001001100", (char)ASCII.PercentSign, (char)ASCII.PercentSign, 5));
            mCode128.Add(new Code128(6, "10011001000", (char)ASCII.Ampersand, (char)ASCII.Ampersand, 6));
            mCode128.Add(new Code128(7, "10011000100", (char)ASCII.SingleQuote, (char)ASCII.SingleQuote, 7));
            mCode128.Add(new Code128(8, "10001100100", (char)ASCII.LeftParenthesis, (char)ASCII.LeftParenthesis, 8));
            mCode128.Add(new Code128(9, "11001001000", (char)ASCII.RightParenthesis, (char)ASCII.RightParenthesis, 9));
            mCode128.Add(new Code128(10, "11001000100", (char)ASCII.Astericks, (char)ASCII.Astericks, 10));
            mCode128.Add(new Code128(11, "11000100100", (char)ASCII.PlusSign, (char)ASCII.PlusSign, 11));
            mCode128.Add(new Code128(12, "10110011100", (char)ASCII.Comma,  (char)ASCII.Comma, 12));
            mCode128.Add(new Code128(13, "10011011100", (char)ASCII.Dash,  (char)ASCII.Dash, 13));
            mCode128.Add(new Code128(14, "10011001110", (char)ASCII.Period,  (char)ASCII.Period, 14));
            mCode128.Add(new Code128(15, "10111001100", (char)ASCII.ForwardSlash,  (char)ASCII.ForwardSlash, 15));
            mCode128.Add(new Code128(16, "10011101100",  (char)ASCII.Number_0, (char)ASCII.Number_0, 16));
            mCode128.Add(new Code128(17, "10011100110",  (char)ASCII.Number_1, (char)ASCII.Number_1, 17));
            mCode128.Add(new Code128(18, "11001110010",  (char)ASCII.Number_2, (char)ASCII.Number_2, 18));
            mCode128.Add(new Code128(19, "11001011100",  (char)ASCII.Number_3, (char)ASCII.Number_3, 19));
            mCode128.Add(new Code128(20, "11001001110",  (char)ASCII.Number_4, (char)ASCII.Number_4, 20));
            mCode128.Add(new Code128(21, "11011100100",  (char)ASCII.Number_5, (char)ASCII.Number_5, 21));
            mCode128.Add(new Code128(22, "11001110100",  (char)ASCII.Number_6, (char)ASCII.Number_6, 22));
            mCode128.Add(new Code128(23, "11101101110",  (char)ASCII.Number_7, (char)ASCII.Number_7, 23));
            mCode128.Add(new Code128(24, "11101001100",  (char)ASCII.Number_8, (char)ASCII.Number_8, 24));
            mCode128.Add(new Code128(25, "11100101100",  (char)ASCII.Number_9, (char)ASCII.Number_9, 25));
            mCode128.Add(new Code128(26, "11100100110",  (char)ASCII.Colon, (char)ASCII.Colon, 26));
            mCode128.Add(new Code128(27, "11101100100",  (char)ASCII.SemiColon, (char)ASCII.SemiColon, 27));
            mCode128.Add(new Code128(28, "11100110100",  (char)ASCII.LessThan, (char)ASCII.LessThan, 28));
            mCode128.Add(new Code128(29, "11100110010",  (char)ASCII.Equal, (char)ASCII.Equal, 29));
            mCode128.Add(new Code128(30, "11011011000",  (char)ASCII.GreaterThan, (char)ASCII.GreaterThan, 30));
            mCode128.Add(new Code128(31, "11011000110",  (char)ASCII.QuestionMark, (char)ASCII.QuestionMark, 31));
            mCode128.Add(new Code128(32, "11000110110",  (char)ASCII.AtSign, (char)ASCII.AtSign, 32));
            mCode128.Add(new Code128(33, "10100011000",  (char)ASCII.Upper_A, (char)ASCII.Upper_A, 33));
            mCode128.Add(new Code128(34, "10001011000",  (char)ASCII.Upper_B, (char)ASCII.Upper_B, 34));
            mCode128.Add(new Code128(35, "10001000110",  (char)ASCII.Upper_C, (char)ASCII.Upper_C, 35));
            mCode128.Add(new Code128(36, "10110001000",  (char)ASCII.Upper_D, (char)ASCII.Upper_D, 36));
            mCode128.Add(new Code128(37, "10001101000",  (char)ASCII.Upper_E, (char)ASCII.Upper_E, 37));
            mCode128.Add(new Code128(38, "10001100010",  (char)ASCII.Upper_F, (char)ASCII.Upper_F, 38));
            mCode128.Add(new Code128(39, "11010001000",  (char)ASCII.Upper_G, (char)ASCII.Upper_G, 39));
            mCode128.Add(new Code128(40, "11000101000",  (char)ASCII.Upper_H, (char)ASCII.Upper_H, 40));
            mCode128.Add(new Code128(41, "11000100010",  (char)ASCII.Upper_I, (char)ASCII.Upper_I, 41));
            mCode128.Add(new Code128(42, "10110111000",  (char)ASCII.Upper_J, (char)ASCII.Upper_J, 42));
            mCode128.Add(new Code128(43, "10110001110",  (char)ASCII.Upper_K, (char)ASCII.Upper_K, 43));
            mCode128.Add(new Code128(44, "10001101110",  (char)ASCII.Upper_L, (char)ASCII.Upper_L, 44));
            mCode128.Add(new Code128(45, "10111011000",  (char)ASCII.Upper_M, (char)ASCII.Upper_M, 45));
            mCode128.Add(new Code128(46, "10111000110",  (char)ASCII.Upper_N, (char)ASCII.Upper_N, 46));
            mCode128.Add(new Code128(47, "10001110110",  (char)ASCII.Upper_O, (char)ASCII.Upper_O, 47));
            mCode128.Add(new Code128(48, "11101110110",  (char)ASCII.Upper_P, (char)ASCII.Upper_P, 48));
            mCode128.Add(new Code128(49, "11010001110",  (char)ASCII.Upper_Q, (char)ASCII.Upper_Q, 49));
            mCode128.Add(new Code128(50, "11000101110",  (char)ASCII.Upper_R, (char)ASCII.Upper_R, 50));
            mCode128.Add(new Code128(51, "11011101000",  (char)ASCII.Upper_S, (char)ASCII.Upper_S, 51));
            mCode128.Add(new Code128(52, "11011100010",  (char)ASCII.Upper_T, (char)ASCII.Upper_T, 52));
            mCode128.Add(new Code128(53, "11011101110",  (char)ASCII.Upper_U, (char)ASCII.Upper_U, 53));
            mCode128.Add(new Code128(54, "11101011000",  (char)ASCII.Upper_V, (char)ASCII.Upper_V, 54));
            mCode128.Add(new Code128(55, "11101000110",  (char)ASCII.Upper_W, (char)ASCII.Upper_W, 55));
            mCode128.Add(new Code128(56, "11100010110",  (char)ASCII.Upper_X, (char)ASCII.Upper_X, 56));
            mCode128.Add(new Code128(57, "11101101000",  (char)ASCII.Upper_Y, (char)ASCII.Upper_Y, 57));
            mCode128.Add(new Code128(58, "11101100010",  (char)ASCII.Upper_Z, (char)ASCII.Upper_Z, 58));
            mCode128.Add(new Code128(59, "11100011010",  (char)ASCII.LeftBracket, (char)ASCII.LeftBracket, 59));
            mCode128.Add(new Code128(60, "11101111010",  (char)ASCII.BackwardSlash, (char)ASCII.BackwardSlash, 60));
            mCode128.Add(new Code128(61, "11001000010",  (char)ASCII.RightBracket, (char)ASCII.RightBracket, 61));
            mCode128.Add(new Code128(62, "11110001010",  (char)ASCII.Carrot, (char)ASCII.Carrot, 62));
            mCode128.Add(new Code128(63, "10100110000",  (char)ASCII.Underscore, (char)ASCII.Underscore, 63));
            mCode128.Add(new Code128(64, "10100001100",  (char)ASCII.NUL, (char)ASCII.Apostrophe, 64));
            mCode128.Add(new Code128(65, "10010110000",  (char)ASCII.SOH, (char)ASCII.Lower_a, 65));
            mCode128.Add(new Code128(66, "10010000110",  (char)ASCII.STX, (char)ASCII.Lower_b, 66));
            mCode128.Add(new Code128(67, "10000101100",  (char)ASCII.ETX, (char)ASCII.Lower_c, 67));
            mCode128.Add(new Code128(68, "10000100110",  (char)ASCII.EOT, (char)ASCII.Lower_d, 68));
            mCode128.Add(new Code128(69, "10110010000",  (char)ASCII.ENQ, (char)ASCII.Lower_e, 69));
            mCode128.Add(new Code128(70, "10110000100",  (char)ASCII.ACK, (char)ASCII.Lower_f, 70));
            mCode128.Add(new Code128(71, "10011010000",  (char)ASCII.BEL, (char)ASCII.Lower_g, 71));
            mCode128.Add(new Code128(72, "10011000010",  (char)ASCII.BS, (char)ASCII.Lower_h, 72));
            mCode128.Add(new Code128(73, "10000110100",  (char)ASCII.HT, (char)ASCII.Lower_i, 73));
            mCode128.Add(new Code128(74, "10000110010",  (char)ASCII.LF, (char)ASCII.Lower_j, 74));
            mCode128.Add(new Code128(75, "11000010010",  (char)ASCII.VT, (char)ASCII.Lower_k, 75));
            mCode128.Add(new Code128(76, "11001010000",  (char)ASCII.FF, (char)ASCII.Lower_l, 76));
            mCode128.Add(new Code128(77, "11110111010",  (char)ASCII.CR, (char)ASCII.Lower_m, 77));
            mCode128.Add(new Code128(78, "11000010100",  (char)ASCII.SO, (char)ASCII.Lower_n, 78));
            mCode128.Add(new Code128(79, "10001111010",  (char)ASCII.SI, (char)ASCII.Lower_o, 79));
            mCode128.Add(new Code128(80, "10100111100",  (char)ASCII.DLE, (char)ASCII.Lower_p, 80));
            mCode128.Add(new Code128(81, "10010111100",  (char)ASCII.DC1, (char)ASCII.Lower_q, 81));
            mCode128.Add(new Code128(82, "10010011110",  (char)ASCII.DC2, (char)ASCII.Lower_r, 82));
            mCode128.Add(new Code128(83, "10111100100",  (char)ASCII.DC3, (char)ASCII.Lower_s, 83));
            mCode128.Add(new Code128(84, "10011110100",  (char)ASCII.DC4, (char)ASCII.Lower_t, 84));
            mCode128.Add(new Code128(85, "10011110010",  (char)ASCII.NAK, (char)ASCII.Lower_u, 85));
            mCode128.Add(new Code128(86, "11110100100",  (char)ASCII.SYN, (char)ASCII.Lower_v, 86));
            mCode128.Add(new Code128(87, "11110010100",  (char)ASCII.ETB, (char)ASCII.Lower_w, 87));
            mCode128.Add(new Code128(88, "11110010010",  (char)ASCII.CAN, (char)ASCII.Lower_x, 88));
            mCode128.Add(new Code128(89, "11011011110",  (char)ASCII.EM, (char)ASCII.Lower_y, 89));
            mCode128.Add(new Code128(90, "11011110110",  (char)ASCII.SUB, (char)ASCII.Lower_z, 90));
            mCode128.Add(new Code128(91, "11110110110",  (char)ASCII.ESC, (char)ASCII.LeftBrace, 91));
            mCode128.Add(new Code128(92, "10101111000",  (char)ASCII.FS, (char)ASCII.Line, 92));
            mCode128.Add(new Code128(93, "10100011110",  (char)ASCII.GS, (char)ASCII.RightBrace, 93));
            mCode128.Add(new Code128(94, "10001011110",  (char)ASCII.RS, (char)ASCII.Tilde, 94));
            mCode128.Add(new Code128(95, "10111101000",  (char)ASCII.NUL, (char)ASCII.DEL, 95));
            mCode128.Add(new Code128(96, "10111100010",  (char)ASCII.NUL, (char)ASCII.NUL, 96));
            mCode128.Add(new Code128(97, "11110101000",  (char)ASCII.NUL, (char)ASCII.NUL, 97));
            mCode128.Add(new Code128(98, "11110100010",  (char)ASCII.NUL, (char)ASCII.NUL, 98));
            mCode128.Add(new Code128(99, "10111011110",  (char)ASCII.NUL, (char)ASCII.NUL, 99));
            mCode128.Add(new Code128(100, "10111101110",  (char)ASCII.NUL, (char)ASCII.NUL, 100));
            mCode128.Add(new Code128(101, "11101011110",  (char)ASCII.NUL, (char)ASCII.NUL, 101));
            mCode128.Add(new Code128(102, "11110101110",  (char)ASCII.NUL, (char)ASCII.NUL, 102));
            mCode128.Add(new Code128(START_A, "11010000100", (char)ASCII.NUL,  (char)ASCII.NUL,  START_A));
            mCode128.Add(new Code128(START_B, "11010010000",  (char)ASCII.NUL, (char)ASCII.NUL,  START_B));
            mCode128.Add(new Code128(START_C, "11010011100",  (char)ASCII.NUL,  (char)ASCII.NUL, START_C));
            mCode128.Add(new Code128(STOP_CHARACTER, "11000111010",  (char)ASCII.NUL,  (char)ASCII.NUL, STOP_CHARACTER));

            mCode128Initialized = true;

        }
		
        /// <summary>
        /// Decodes each row as Code 39. Every tenth item, starting with item 0, opens a character
        /// and is skipped, leaving nine elements per character. The first three items in
        /// WidthDesc order are wide and write two bits each, so a character has 12 bits.
        /// Returns the status of the last character decoded. mText is cleared here and then used
        /// for lookup messages, so SetText must run before Text is read.
        /// </summary>
        public int Process_Code39()
		{
			string			character="";
			int				checkValue=0;
            // x numbers characters across all rows, so Sequence values are unique over the whole
            // list.
            int x = 0;
            int y = 0;
            int i=0;
            int total = 0;
            try
            {
                mText = "";
                RowStatisticBar.Character       CH  =   new RowStatisticBar.Character();
                SG.BarList.Sort();	// start with item sequence 1
                RowStatisticBar.CharacterItem   SEG1;
                RowStatisticBar.Item ITEM;
				for (int r=0;r<SG.BarList.Count;r++)	// organize into characters
				{
					RowStatisticBar RS = (RowStatisticBar)SG.BarList[r];
                    // A row that fails the bar-count rule is flagged deleted with a status and
                    // skipped.
                    if (!IsValid_Code39(RS))
                    {
                        RS.Deleted = true;
                        RS.StatusCode       =   (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage    =   "Barcode is not Code39";
				        continue;
                    }
                    try
                    {
                        // Example: with 29 items, items 0, 10 and 20 are skipped, and 1 to 9, 11
                        // to 19 and 21 to 28 form three characters, the last one with eight items.
                        for (int j = 0; j < RS.Count; j++)
                        {
                            if ((j % 10) == 0)
                            {
                                CH = new RowStatisticBar.Character();
                                CH.Sequence = x++;
                                y = -1;
                                RS.Characters.Add(CH);
                                j++;
                            }
                            ITEM = (RowStatisticBar.Item)RS.Items[j];
                            SEG1 = new RowStatisticBar.CharacterItem();

                            SEG1.Sequence = y++;
                            SEG1.Width = ITEM.Width;
                            SEG1.Black = ITEM.Black;
                            CH.CharacterItems.Add(SEG1);

                        }

                        total = RS.Characters.Count;
                        for (int c = 0; c < total; c++)
                        {
                            CH = (RowStatisticBar.Character)RS.Characters[c];
                            // A character with fewer than three items cannot have three wide
                            // elements. It is marked untranslated, and the break ends wide marking
                            // for it and for every later character of the row.
                            if (CH.CharacterItems.Count < 3)
                            {
                                CH.StatusCode = (int) StatusCodes.Unable_To_Translate;
                                CH.StatusMessage="Invalid Character";
                                break;
                            }
                            CH.CharacterItems.Sort(new CharacterItemSort((int)CharacterItemSort.SortOrder.WidthDesc));	// sort by width
                            for (int x1 = 0; x1 < 3; x1++)
							{
                                SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[x1]; 
								SEG1.Wide=true;
							}
						    CH.CharacterItems.Sort(new CharacterItemSort((int)CharacterItemSort.SortOrder.SequenceAsc));	// sort back by original sequence
						}
						
						string bits = "";
					
						for (int c = 0; c < total; c++)
						{
							CH = (RowStatisticBar.Character)RS.Characters[c];
							CH.BinaryValues = "";
							int j = CH.CharacterItems.Count;
							for (int h=0;h<j;h++)
							{
                                SEG1 = (RowStatisticBar.CharacterItem)CH.CharacterItems[h];

                                if (SEG1.Black == true)
								{
									bits = "1";
								}
								else
								{
									bits = "0";
								}
								if (SEG1.Wide==true)
								{
									bits=bits.Trim()+bits.Trim();	// if wide, we want 2 bits
								}
								CH.BinaryValues = (CH.BinaryValues + bits).Trim();
							}
							character =  "";

                            // GetCharacter_Code39 writes its message only on failure, so
                            // StatusMessage below shows the latest failure message of this call,
                            // or empty before any failure.
                            i = GetCharacter_Code39(CH.BinaryValues, ref character, ref checkValue, ref mText);

							CH.CharacterValue	=	character;
							CH.CheckSum			=	checkValue;
							CH.StatusCode		=	i;
							CH.StatusMessage	=	mText;

							// could be, checksum value, * or data value
							if (character == "*")
							{
								// An asterisk is a start only in first position and a stop only in
								// last; anywhere else it is invalid and drops out of the value.
								if (c == 0)
								{
									CH.CharacterType =	(int)CharacterTypes.StartCharacter;
								}
								else if (c == total-1)
								{
									CH.CharacterType =	(int)CharacterTypes.StopCharacter;
								}
								else
								{
									CH.CharacterType =	(int)CharacterTypes.InvalidCharacter;
								}
							}
							else
							{
								CH.CharacterType =	(int)CharacterTypes.DataCharacter;
							}
							// Adds up every character's check value. An asterisk adds 0, and the
							// check character's own value is included here and taken out again
							// below.
							RS.CheckSum = RS.CheckSum + checkValue;
						}

						// total now counts every character, not only data.
						total = GetCharacterCount_Code39(RS,"ACTUAL");
						
						// Three characters is the minimum for start, one data character and stop;
						// the status is set only when no earlier error was recorded.
						if (total < 3 && RS.StatusCode == (int) StatusCodes.No_Error)
						{
							RS.StatusCode = (int) StatusCodes.Results_Less_Than_Three_Characters;
							RS.StatusMessage = "Invalid length on results, must be at least 1 character";
						}

						// Start and stop are checked first, and the checksum runs only while the
						// row status is still No_Error.
						CheckStartStop_Code39(RS);
						if (mCheckSum == true &&
							RS.StatusCode == (int) StatusCodes.No_Error)
						{
							// The expected value is the sum of all other characters mod 43.
							// Example: *ABL*: A 10 + B 11 + L 21 = 42, minus 21 leaves 21, and 21
							// mod 43 = 21 matches L.
							CH = (RowStatisticBar.Character)RS.Characters[RS.Characters.Count-2];	// second to last character
							CH.CharacterType = (int)CharacterTypes.CheckSumCharacter;
							int expectedCheckSum = GetCheckSum_Code39(RS.CheckSum-CH.CheckSum);
							if (expectedCheckSum != CH.CheckSum)
							{
								RS.StatusCode = (int) StatusCodes.Invalid_CheckSum_Value;
								RS.StatusMessage="Checksum value was " + CH.CheckSum + ", expected " + expectedCheckSum;
							}
						}

                        // The raw value keeps only data characters, so start, stop, check and
                        // stray asterisks drop out, while untranslated characters stay in as
                        // mErrorCharacter.
                        RS.BarcodeRawValue = "";

                        for (int c = 0; c < total; c++)
                        {
                            CH = (RowStatisticBar.Character)RS.Characters[c];
    
                            if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                            {
                                RS.BarcodeRawValue = RS.BarcodeRawValue + CH.CharacterValue;
                            }
                        }
                        RS.BarcodeValue = RS.BarcodeRawValue;
                    }
                    catch (Exception e)
                    {
                        RS.Deleted = true;
                        RS.StatusCode = (int) StatusCodes.Invalid_Barcode;
                        RS.StatusMessage = e.Message;
                        continue;
                    }
                }

                // Runs after all rows are decoded and replaces BarcodeValue with the pair-mapped
                // raw value; a row whose raw value is blank gets an empty value.
                if (mBarcodeType == BarcodeTypes.Code39Extended)
                {
                    for (int r = 0; r < SG.BarList.Count; r++)
                    {
                        RowStatisticBar RS1 = (RowStatisticBar)SG.BarList[r];
                        total = RS1.Characters.Count;
                        RS1.BarcodeValue = "";
                        if (RS1.BarcodeRawValue.Trim().Length > 0)
                        {
                            RS1.BarcodeValue = InterpretExtended_Code39(RS1.BarcodeRawValue);
                        }
                    }
                }


                if (mDebug)
                {
                    PrintRS();
                    PrintBarcodeCodeDetail();
                }
            }
            catch (Exception e)
            {
                throw(new Errors.GF_Exception (e.Message));
            }
			return (i);

		}

        /// <summary>
        /// Rejects a row only when its bar count is both below 8 and not a multiple of five: 7
        /// fails, while 5, 8 and 9 pass.
        /// </summary>
        private bool IsValid_Code39(RowStatisticBar pRS)
        {
            try
            {
                if (pRS.BarCount % 5 > 0 && pRS.BarCount < 8)
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }
            catch (Exception)
            {
                return (false);
            }
        }


        /// <summary>
        /// Requires the first character to be a start and the last a stop, and sets No_Astericks on
        /// that character and on the row when either is missing. Any asterisk in between is retyped
        /// InvalidCharacter. It does not stop at the first failure, so a missing start and a
        /// missing stop both mark their characters.
        /// </summary>
        private void CheckStartStop_Code39(RowStatisticBar pRS)
        {
            RowStatisticBar RS = pRS;

            try
            {
                RowStatisticBar.Character		CH;
                int total = RS.Characters.Count;
                for (int x = 0; x < total; x++)
                {
                    CH = (RowStatisticBar.Character)RS.Characters[x];

                    if (x == 0 && CH.CharacterType != (int)CharacterTypes.StartCharacter)
                    {
                        CH.StatusCode = (int) StatusCodes.No_Astericks;
                        RS.StatusCode = (int) StatusCodes.No_Astericks;
                        RS.StatusMessage="Astericks required before and after barcode";

                    }
                    if (x == total - 1 && CH.CharacterType != (int)CharacterTypes.StopCharacter)
                    {
                        CH.StatusCode = (int) StatusCodes.No_Astericks;
                        RS.StatusCode = (int) StatusCodes.No_Astericks;
                        RS.StatusMessage = "Astericks required before and after barcode";
                    }
                    if (x > 0 && x < total-1 && CH.CharacterValue == "*")
                    {
                        CH.CharacterType = (int)CharacterTypes.InvalidCharacter;
                    }

                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Counts characters: DATA gives only data characters, while ACTUAL or any other string
        /// gives all of them.
        /// </summary>
        private int GetCharacterCount_Code39(RowStatisticBar pRS, string pType)
        {
            RowStatisticBar.Character CH;
            RowStatisticBar				RS=pRS;
            int		total=0;

            int		actual=0;
            int		data=0;
            try
            {
                total = RS.Characters.Count;
                for (int x = 0; x < total; x++)
                {
                    CH = (RowStatisticBar.Character)RS.Characters[x];
                    if (CH.CharacterType == (int)CharacterTypes.DataCharacter)
                    {
                        data++;
                    }
                    actual++;
                }
                if (pType == "DATA")
                {
                    return (data);
                }
                else if (pType == "ACTUAL")
                {
                    return (actual);
                }
                return (actual);
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Rebuilds mText and mResults from the current rows. Each row with No_Error adds its value
        /// to mText and fills its mResults slot. Failed rows add nothing and leave their slot null.
        /// A missing or empty list gives empty text and a single empty result.
        /// </summary>
        public void SetText()
        {
            string s    = "";
            mText       = "";
            try
            {

                if (SG.BarList==null || SG.BarList.Count==0)
                {
                    mText       =   "";
                    mResults    =   new string[1];
                    mResults[0] =   "";
                    return;
                }
                mResults = new string[SG.BarList.Count];
                for (int r = 0; r < SG.BarList.Count; r++)
                {
                    RowStatisticBar RS = (RowStatisticBar)SG.BarList[r];
                    s = (RS.BarcodeValue);
                    if (RS.StatusCode == (int) StatusCodes.No_Error)
                    {
                        mText = mText + s;
                        // A value gets a carriage return and line feed after it only when it is
                        // non-empty and does not start with a space. Example: values AB and then a
                        // space followed by CD give AB, a line break, then the space and CD with
                        // nothing after them.
                        if (s.Length > 0 && s[0] != ' ')
                        {
                            mText = mText + "\r\n";
                        }
                        mResults[r] = RS.BarcodeValue;
                    }
                }
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Trims the value and reads it left to right: a shift character ($, /, + or %) with a
        /// character after it forms a pair, and anything else is read alone. Each piece becomes one
        /// character through GetCharacterExtended_Code39. Example: $MA%U gives CR, A, NUL. A shift
        /// character in the last position is read alone and passes through unchanged.
        /// </summary>
        private string InterpretExtended_Code39(string pValue)
        {
            string result   =   "";
            string temp     =   mErrorCharacter.ToString();
            int            counter  = 0;
            try
            {

                pValue = pValue.Trim();
                if (pValue.Length == 0)
                {
                    return ("");
                }
                while (counter < pValue.Length)
                {
                    temp = pValue[counter].ToString();
                    if (SHIFT_CHARACTERS.IndexOf(pValue[counter]) >= 0 &&
                        counter + 1 < pValue.Length)
                    {
                        counter++;
                        temp = temp + pValue[counter];
                    }
                    temp = GetCharacterExtended_Code39(temp).ToString();
                    result = result + temp;
                    counter++;
                }
                return (result);
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }

        /// <summary>
        /// Maps a pair or a single character to one character. Single characters map to themselves,
        /// either listed or through char.Parse in the default branch; a pair not in the table, such
        /// as /M or +1, gives mErrorCharacter. The pairs %T and %X to %Z all give DEL.
        /// </summary>
        private char GetCharacterExtended_Code39(string pBits)
        {
            char result = mErrorCharacter;
            try
            {
                switch (pBits)
                {
                    case "$A":
                        result = (char)ASCII.SOH;
                        break;
                    case "$B":
                        result = (char)ASCII.STX;
                        break;
                    case "$C":
                        result = (char)ASCII.ETX;
                        break;
                    case "$D":
                        result = (char)ASCII.EOT;
                        break;
                    case "$E":
                        result = (char)ASCII.ENQ;
                        break;
                    case "$F":
                        result = (char)ASCII.ACK;
                        break;
                    case "$G":
                        result = (char)ASCII.BEL;
                        break;
                    case "$H":
                        result = (char)ASCII.BS;
                        break;
                    case "$I":
                        result = (char)ASCII.HT;
                        break;
                    case "$J":
                        result = (char)ASCII.LF;
                        break;
                    case "$K":
                        result = (char)ASCII.VT;
                        break;
                    case "$L":
                        result = (char)ASCII.FF;
                        break;
                    case "$M":
                        result = (char)ASCII.CR;
                        break;
                    case "$N":
                        result = (char)ASCII.SO;
                        break;
                    case "$O":
                        result = (char)ASCII.SI;
                        break;
                    case "$P":
                        result = (char)ASCII.DLE;
                        break;
                    case "$Q":
                        result = (char)ASCII.DC1;
                        break;
                    case "$R":
                        result = (char)ASCII.DC2;
                        break;
                    case "$S":
                        result = (char)ASCII.DC3;
                        break;
                    case "$T":
                        result = (char)ASCII.DC4;
                        break;
                    case "$U":
                        result = (char)ASCII.NAK;
                        break;
                    case "$V":
                        result = (char)ASCII.SYN;
                        break;
                    case "$W":
                        result = (char)ASCII.ETB;
                        break;
                    case "$X":
                        result = (char)ASCII.CAN	;
                        break;
                    case "$Y":
                        result = (char)ASCII.EM;
                        break;
                    case "$Z":
                        result = (char)ASCII.SUB;
                        break;
                    case "0":
                        result = '0';
                        break;
                    case "1":
                        result = '1';
                        break;
                    case "2":
                        result = '2';
                        break;
                    case "3":
                        result = '3';
                        break;
                    case "4":
                        result = '4';
                        break;
                    case "5":
                        result = '5';
                        break;
                    case "6":
                        result = '6';
                        break;
                    case "7":
                        result = '7';
                        break;
                    case "8":
                        result = '8';
                        break;
                    case "9":
                        result = '9';
                        break;
                    case "/A":
                        result = '!';
                        break;
                    case "/B":
                        result = '\"';
                        break;
                    case "/C":
                        result = '#';
                        break;
                    case "/D":
                        result = '$';
                        break;
                    case "/E":
                        result = '%';
                        break;
                    case "/F":
                        result = '&';
                        break;
                    case "/G":
                        result = '\'';
                        break;
                    case "/H":
                        result = '(';
                        break;
                    case "/I":
                        result = ')';
                        break;
                    case "/J":
                        result = '*';
                        break;
                    case "/K":
                        result = '+';
                        break;
                    case "/L":
                        result = ',';
                        break;
                    case "/O":
                        result = '/';
                        break;
                    case "/Z":
                        result = ':';
                        break;

                    case "+A":
                        result = 'a';
                        break;
                    case "+B":
                        result = 'b';
                        break;
                    case "+C":
                        result = 'c';
                        break;
                    case "+D":
                        result = 'd';
                        break;
                    case "+E":
                        result = 'e';
                        break;
                    case "+F":
                        result = 'f';
                        break;
                    case "+G":
                        result = 'g';
                        break;
                    case "+H":
                        result = 'h';
                        break;
                    case "+I":
                        result = 'i';
                        break;
                    case "+J":
                        result = 'j';
                        break;
                    case "+K":
                        result = 'k';
                        break;
                    case "+L":
                        result = 'l';
                        break;
                    case "+M":
                        result = 'm';
                        break;
                    case "+N":
                        result = 'n';
                        break;
                    case "+O":
                        result = 'o';
                        break;
                    case "+P":
                        result = 'p';
                        break;
                    case "+Q":
                        result = 'q';
                        break;
                    case "+R":
                        result = 'r';
                        break;
                    case "+S":
                        result = 's';
                        break;
                    case "+T":
                        result = 't';
                        break;
                    case "+U":
                        result = 'u';
                        break;
                    case "+V":
                        result = 'v';
                        break;
                    case "+W":
                        result = 'w';
                        break;
                    case "+X":
                        result = 'x';
                        break;
                    case "+Y":
                        result = 'y';
                        break;
                    case "+Z":
                        result = 'z';
                        break;
                    case "A":
                        result = 'A';
                        break;
                    case "B":
                        result = 'B';
                        break;
                    case "C":
                        result = 'C';
                        break;
                    case "D":
                        result = 'D';
                        break;
                    case "E":
                        result = 'E';
                        break;
                    case "F":
                        result = 'F';
                        break;
                    case "G":
                        result = 'G';
                        break;
                    case "H":
                        result = 'H';
                        break;
                    case "I":
                        result = 'I';
                        break;
                    case "J":
                        result = 'J';
                        break;
                    case "K":
                        result = 'K';
                        break;
                    case "L":
                        result = 'L';
                        break;
                    case "M":
                        result = 'M';
                        break;
                    case "N":
                        result = 'N';
                        break;
                    case "O":
                        result = 'O';
                        break;
                    case "P":
                        result = 'P';
                        break;
                    case "Q":
                        result = 'Q';
                        break;
                    case "R":
                        result = 'R';
                        break;
                    case "S":
                        result = 'S';
                        break;
                    case "T":
                        result = 'T';
                        break;
                    case "U":
                        result = 'U';
                        break;
                    case "V":
                        result = 'V';
                        break;
                    case "W":
                        result = 'W';
                        break;
                    case "X":
                        result = 'X';
                        break;
                    case "Y":
                        result = 'Y';
                        break;
                    case "Z":
                        result = 'Z';
                        break;
                    case "%A":
                        result = (char)ASCII.ESC;
                        break;
                    case "%B":
                        result = (char)ASCII.FS;
                        break;
                    case "%C":
                        result = (char)ASCII.GS;
                        break;
                    case "%D":
                        result = (char)ASCII.RS;
                        break;
                    case "%E":
                        result = (char)ASCII.US;
                        break;
                    case "%F":
                        result = (char)ASCII.SemiColon;
                        break;
                    case "%G":
                        result = (char)ASCII.LessThan;
                        break;
                    case "%H":
                        result = (char)ASCII.Equal;
                        break;
                    case "%I":
                        result = (char)ASCII.GreaterThan;
                        break;
                    case "%J":
                        result = (char)ASCII.QuestionMark;
                        break;
                    case "%K":
                        result = (char)ASCII.LeftBracket;
                        break;
                    case "%L":
                        result = (char)ASCII.BackwardSlash;
                        break;
                    case "%M":
                        result = (char)ASCII.RightBracket;
                        break;
                    case "%N":
                        result = (char)ASCII.Carrot;
                        break;
                    case "%O":
                        result = (char)ASCII.Underscore;
                        break;
                    case "%P":
                        result = (char)ASCII.LeftBrace;
                        break;
                    case "%Q":
                        result = (char)ASCII.Line;
                        break;
                    case "%R":
                        result = (char)ASCII.RightBrace;
                        break;
                    case "%S":
                        result = (char)ASCII.Tilde;
                        break;
                    case "%T":
                        result = (char)ASCII.DEL;
                        break;
                    case "%U":
                        result = (char)ASCII.NUL;
                        break;
                    case "%V":
                        result = (char)ASCII.AtSign;
                        break;
                    case "%W":
                        result = (char)ASCII.Apostrophe;
                        break;
                    case "%X":
                        result = (char)ASCII.DEL;
                        break;
                    case "%Y":
                        result = (char)ASCII.DEL;
                        break;
                    case "%Z":
                        result = (char)ASCII.DEL;
                        break;
                    default:
                        // A string longer than one character that reaches here is an unlisted
                        // pair; a single character comes back as itself.
                        if (pBits.Length > 1)
                        {
                            result = mErrorCharacter;
                            break;
                        }
                        result = char.Parse(pBits);
                        break;
                }
                return (result);
            }
            catch (Exception e)
            {
                throw (new Errors.GF_Exception(e.Message));
            }
        }
        /// <summary>
        /// Maps a 12-bit string to a Code 39 character and its check value, 0 to 42, with the
        /// asterisk given 0. Returns 0 on a match and 2 otherwise, leaving pCharacter as
        /// mErrorCharacter; pReturnMessage is written only on failure.
        /// </summary>
        private int GetCharacter_Code39(string pBits, ref string pCharacter, ref int pCheckSum, ref string pReturnMessage)
        {
            char result = mErrorCharacter;
            int checkSum = 0;
            int rsCode = 0;
            try
            {
                switch (pBits)
                {
                    case "101001101101":
                        result = '0';
                        checkSum = 0;
                        break;
                    case "110100101011":
                        result = '1';
                        checkSum = 1;
                        break;
                    case "101100101011":
                        result = '2';
                        checkSum = 2;
                        break;
                    case "110110010101":
                        result = '3';
                        checkSum = 3;
                        break;
                    case "101001101011":
                        result = '4';
                        checkSum = 4;
                        break;
                    case "110100110101":
                        result = '5';
                        checkSum = 5;
                        break;
                    case "101100110101":
                        result = '6';
                        checkSum = 6;
                        break;
                    case "101001011011":
                        result = '7';
                        checkSum = 7;
                        break;
                    case "110100101101":
                        result = '8';
                        checkSum = 8;
                        break;
                    case "101100101101":
                        result = '9';
                        checkSum = 9;
                        break;
                    case "110101001011":
                        result = 'A';
                        checkSum = 10;
                        break;
                    case "101101001011":
                        result = 'B';
                        checkSum = 11;
                        break;
                    case "110110100101":
                        result = 'C';
                        checkSum = 12;
                        break;
                    case "101011001011":
                        result = 'D';
                        checkSum = 13;
                        break;
                    case "110101100101":
                        result = 'E';
                        checkSum = 14;
                        break;
                    case "101101100101":
                        result = 'F';
                        checkSum = 15;
                        break;
                    case "101010011011":
                        result = 'G';
                        checkSum = 16;
                        break;
                    case "110101001101":
                        result = 'H';
                        checkSum = 17;
                        break;
                    case "101101001101":
                        result = 'I';
                        checkSum = 18;
                        break;
                    case "101011001101":
                        result = 'J';
                        checkSum = 19;
                        break;
                    case "110101010011":
                        result = 'K';
                        checkSum = 20;
                        break;
                    case "101101010011":
                        result = 'L';
                        checkSum = 21;
                        break;
                    case "110110101001":
                        result = 'M';
                        checkSum = 22;
                        break;
                    case "101011010011":
                        result = 'N';
                        checkSum = 23;
                        break;
                    case "110101101001":
                        result = 'O';
                        checkSum = 24;
                        break;
                    case "101101101001":
                        result = 'P';
                        checkSum = 25;
                        break;
                    case "101010110011":
                        result = 'Q';
                        checkSum = 26;
                        break;
                    case "110101011001":
                        result = 'R';
                        checkSum = 27;
                        break;
                    case "101101011001":
                        result = 'S';
                        checkSum = 28;
                        break;
                    case "101011011001":
                        result = 'T';
                        checkSum = 29;
                        break;
                    case "110010101011":
                        result = 'U';
                        checkSum = 30;
                        break;
                    case "100110101011":
                        result = 'V';
                        checkSum = 31;
                        break;
                    case "110011010101":
                        result = 'W';
                        checkSum = 32;
                        break;
                    case "100101101011":
                        result = 'X';
                        checkSum = 33;
                        break;
                    case "110010110101":
                        result = 'Y';
                        checkSum = 34;
                        break;
                    case "100110110101":
                        result = 'Z';
                        checkSum = 35;
                        break;
                    case "100101011011":
                        result = '-';
                        checkSum = 36;
                        break;
                    case "110010101101":
                        result = '.';
                        checkSum = 37;
                        break;
                    case "100110101101":
                        result = ' ';
                        checkSum = 38;
                        break;
                    case "100100100101":
                        result = '$';
                        checkSum = 39;
                        break;
                    case "100100101001":
                        result = '/';
                        checkSum = 40;
                        break;
                    case "100101001001":
                        result = '+';
                        checkSum = 41;
                        break;
                    case "101001001001":
                        result = '%';
                        checkSum = 42;
                        break;
                    case "100101101101":
                        result = '*';
                        checkSum = 0;
                        break;
                    default:
                        rsCode = 2;
                        pReturnMessage = "Invalid character string: " + pBits;
                        break;
                }
                pCharacter = result.ToString();
                pCheckSum = checkSum;
                return(rsCode);
            }
            catch (Exception e)
            {
                throw(new Errors.GF_Exception (e.Message));
            }
        }

        /// <summary>
        /// Code 39 check value: the sum mod 43, so a total of 50 gives 7.
        /// </summary>
        private int GetCheckSum_Code39(int pTotal)
        {
			return pTotal % 43;
        }
        private void Recalculate(RowStatisticBar pRS)
        {
            try
            {

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns one element width into a run of identical bits, 1 for a bar and 0 for a space, one
        /// bit per module. The module count is the width divided by the narrow width, plus one when
        /// the remainder exceeds 5, capped at 4. Example: narrow 10 and width 27 give 2 remainder
        /// 7, so 3 modules; width 50 is capped at 4. A width below the narrow width with a
        /// remainder of 5 or less gives an empty string.
        /// </summary>
        private string GetBinary(int pNarrowWidth, bool pBlack, int pWidth)
        {
            
            try
            {
                // Inputs of zero or less become 1, so the division below always has a positive
                // divisor.
                if (pNarrowWidth <= 0)
                {
                    pNarrowWidth = 1;
                }
                if (pWidth <= 0)
                {
                    pWidth = 1;
                }
                int appxWidth = 0;
                int remainder = 0;
                string result = "0";
                string returnResult = "";

                appxWidth = pWidth / pNarrowWidth;
                remainder = pWidth % pNarrowWidth;

                if (pBlack)
                {
                    result = "1";
                }
                // The remainder is in pixels, not a fraction of the narrow width, so with a narrow
                // width of 6 or less it never exceeds 5 and widths always round down.
                if (remainder > 5)
                {
                    appxWidth++;
                }
                // The cap keeps any one element at four modules, however wide it was measured.
                if (appxWidth > 4)
                {
                    appxWidth = 4;
                }
                for (int i = 0; i < appxWidth; i++)
                {
                    returnResult = returnResult + result;
                }

                return (returnResult);
            }
            catch (Exception)
            {
                // Any exception yields an empty string, which adds nothing to the character's bit
                // string.
                return ("");
            }
        }

        #endregion

        #region utilities
        /// <summary>
        ///Convert data to a double using the invariant culture.
        /// </summary>
        /// <param name="value">The data to be converted.</param>
        public double ToDouble(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        
        }


        #endregion

        /// <summary>
        /// Named character codes 0 to 127, cast to char by the Code 128 table and by the extended
        /// Code 39 mapping.
        /// </summary>
        private enum ASCII
        {
            NUL = 0,
            SOH = 1,
            STX = 2,
            ETX = 3,
            EOT = 4,
            ENQ = 5,
            ACK = 6,
            BEL = 7,
            BS = 8,
            HT = 9,
            LF = 10,
            VT = 11,
            FF = 12,
            CR = 13,
            SO = 14,
            SI = 15,
            DLE = 16,
            DC1 = 17,
            DC2 = 18,
            DC3 = 19,
            DC4 = 20,
            NAK = 21,
            SYN = 22,
            ETB = 23,
            CAN = 24,
            EM = 25,
            SUB = 26,
            ESC = 27,
            FS = 28,
            GS = 29,
            RS = 30,
            US = 31,
            Space = 32,
            ExclamationMark = 33,
            DoubleQuote = 34,
            HashMark = 35,
            DollarSign = 36,
            PercentSign = 37,
            Ampersand = 38,
            SingleQuote = 39,
            LeftParenthesis = 40,
            RightParenthesis = 41,
            Astericks = 42,
            PlusSign = 43,
            Comma = 44,
            Dash = 45,
            Period = 46,
            ForwardSlash = 47,
            Number_0 = 48,
            Number_1 = 49,
            Number_2 = 50,
            Number_3 = 51,
            Number_4 = 52,
            Number_5 = 53,
            Number_6 = 54,
            Number_7 = 55,
            Number_8 = 56,
            Number_9 = 57,
            Colon = 58,
            SemiColon = 59,
            LessThan = 60,
            Equal = 61,
            GreaterThan = 62,
            QuestionMark = 63,
            AtSign = 64,
            Upper_A = 65,
            Upper_B = 66,
            Upper_C = 67,
            Upper_D = 68,
            Upper_E = 69,
            Upper_F = 70,
            Upper_G = 71,
            Upper_H = 72,
            Upper_I = 73,
            Upper_J = 74,
            Upper_K = 75,
            Upper_L = 76,
            Upper_M = 77,
            Upper_N = 78,
            Upper_O = 79,
            Upper_P = 80,
            Upper_Q = 81,
            Upper_R = 82,
            Upper_S = 83,
            Upper_T = 84,
            Upper_U = 85,
            Upper_V = 86,
            Upper_W = 87,
            Upper_X = 88,
            Upper_Y = 89,
            Upper_Z = 90,
            LeftBracket = 91,
            BackwardSlash = 92,
            RightBracket = 93,
            Carrot = 94,
            Underscore = 95,
            Apostrophe = 96,
            Lower_a = 97,
            Lower_b = 98,
            Lower_c = 99,
            Lower_d = 100,
            Lower_e = 101,
            Lower_f = 102,
            Lower_g = 103,
            Lower_h = 104,
            Lower_i = 105,
            Lower_j = 106,
            Lower_k = 107,
            Lower_l = 108,
            Lower_m = 109,
            Lower_n = 110,
            Lower_o = 111,
            Lower_p = 112,
            Lower_q = 113,
            Lower_r = 114,
            Lower_s = 115,
            Lower_t = 116,
            Lower_u = 117,
            Lower_v = 118,
            Lower_w = 119,
            Lower_x = 120,
            Lower_y = 121,
            Lower_z = 122,
            LeftBrace = 123,
            Line = 124,
            RightBrace = 125,
            Tilde = 126,
            DEL = 127
        }

        /// <summary>
        /// One Code 128 table entry: the symbol value, its module string, the characters it stands
        /// for in sets A and B, and the number C used for set C digits and checksum weights.
        /// </summary>
        private class Code128
        {
            public  int CodeValue   = 0;      
            public  int FunctionType= 0;
            public  bool Action   = false;
            public  string Encoding = "";
            public  char A        = ' ';
            public  char B        = ' ';
            public  int C        =   32;


            public  Code128(int pCodeValue, 
                            string pEncoding,
                            char pA, 
                            char pB, 
                            int pC)
            {
                CodeValue =   pCodeValue;
                Encoding  =   pEncoding;
                A         =   pA;
                B         =   pB;
                C         =   pC;
            }
        }

        /// <summary>
        /// Kinds of action a Code 128 function symbol performs: Code switches the set for following
        /// characters, FunctionKey carries its number in ActionValue, and Shift changes the set for
        /// one character.
        /// </summary>
        private enum ActionTypes
		{
            Code        =   0,
            FunctionKey =   1,
            None        =   2,
            Shift       =   3,
            Start       =   4,
            Stop    =   5
		}


        /// <summary>
        /// Roles given to decoded characters. The value builders keep only DataCharacter.
        /// StartStopCharacter is an interim type that the Code 93 and EAN-13 paths turn into Start
        /// or Stop.
        /// </summary>
        private enum  CharacterTypes
		{
            UndefinedCharacter  =   0, 
            StartCharacter      =   1,
            StopCharacter       =   2, 
            CheckSumCharacter   =   3, 
            DataCharacter       =   4, 
            InvalidCharacter    =   5, 
            TerminatingCharacter=   6, 
            FunctionCharacter   =   7,
            StartStopCharacter  =   8,
            SentinalCharacter   =   9,
            SecondCharacter     =   10,
            ParityCharacter     =   11
		}

        /// <summary>
        /// Which EAN-13 digit set a character came from: the two left-half sets, whose order across
        /// the six left digits encodes the system digit, and the right-half set.
        /// </summary>
        private enum EncodingType_EAN13
		{
            OddParity   = 0,     
            EvenParity  = 1,    
            AllCharacters = 2
		}
    }
        #endregion
}
