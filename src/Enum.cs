namespace BRIRETO
{
    #region Barcode Enums
    /// <summary>
    /// Barcode Types
    /// </summary>
    public enum BarcodeTypes
    {
        /// <summary>
        /// Each value is numbered explicitly so that existing members keep their numbers if members
        /// are reordered. New kinds should take new numbers.
        /// </summary>
        Codabar = 0,
        Code128 = 1,
        /// <summary>
        /// Code128A
        /// </summary>
        Code128A = 2,
        /// <summary>
        /// Code128B
        /// </summary>
        Code128B = 3,
        /// <summary>
        /// Code128C
        /// </summary>
        Code128C = 4,
        /// <summary>
        /// Code39
        /// </summary>
        Code39 = 5,
        /// <summary>
        /// Code39 Extended
        /// </summary>
        Code39Extended = 6,
        /// <summary>
        /// Code93
        /// </summary>
        Code93 = 7,
        /// <summary>
        /// EAN-13
        /// </summary>
        EAN_13 = 8,
        /// <summary>
        /// Interleaved2of5
        /// </summary>
        Interleaved2of5 = 9,
        /// <summary>
        /// Standard2of5
        /// </summary>
        Standard2of5 = 10,
        /// <summary>
        /// UPC-A
        /// </summary>
        UPC_A = 11,
    }

    /// <summary>
    /// Result codes for barcode recognition. Zero means success and every other value names a
    /// failure.
    /// </summary>
    public enum StatusCodes
    {
        /// <summary>
        /// Results were a success
        /// </summary>
        No_Error = 0,
        /// <summary>
        /// Barcode used was not valid
        /// </summary>
        Invalid_Barcode = 1,
        /// <summary>
        /// Unable to translate the results
        /// </summary>
        Unable_To_Translate = 2,
        /// <summary>
        /// System Error
        /// </summary>
        System_Error = 3,
        /// <summary>
        /// The BarcodeType is undefined
        /// </summary>
        Undefined_Barcode =4,
        /// <summary>
        /// The BarcodeCheckSum value is invalid
        /// </summary>
        Invalid_CheckSum_Value = 5,
        /// <summary>
        /// No Astericks found
        /// </summary>
        No_Astericks = 6,
        /// <summary>
        /// The results were less than three characters
        /// </summary>
        Results_Less_Than_Three_Characters = 7,
        /// <summary>
        /// The start character was incorrect
        /// </summary>
        Invalid_Start_Character = 8,
        /// <summary>
        /// The stop character was incorrect
        /// </summary>
        Invalid_Stop_Character = 9,
        /// <summary>
        /// The datacharacters in the barcode were incorrect
        /// </summary>
        Invalid_Data_Character = 10
    }

    #endregion

    #region OCR Enums

    /// <summary>
    /// Without explicit numbers, Text is 0 and Barcode is 1, so inserting a member before them
    /// renumbers them.
    /// </summary>
    public enum OCRTypes
    {
        Text,
        Barcode
    }
    /// <summary>
    /// Case type of character
    /// </summary>
    public enum CaseType
    {
        UpperCase,
        LowerCase,
        Numeric,
        SpecialCharacters,
        /// <summary>
        /// AllCharacters covers every category listed above it.
        /// </summary>
        AllCharacters
    }
    /// <summary>
    /// Language type
    /// </summary>
    public enum LanguageType
    {
        English
    }

    #endregion

}
