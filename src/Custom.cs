using System;

namespace BRIRETO
{
    /// <summary>
    /// Specific conditions where the OCR engine will make common mistakes
    /// </summary>
    /// <remarks>
    /// From the original BRIRETO.Exp
    /// This is the only class that a programmer needs to change.
    /// Changes many of the questionable detections to valid characters.
    /// </remarks>
    public sealed class Custom
    {
        /// <summary>
        /// Integer value of B
        /// </summary>
        private const int E_UPPER_B_VALUE = 66;
        /// <summary>
        /// Integer value of G
        /// </summary>
        private const int E_UPPER_G_VALUE = 71;
        /// <summary>
        /// Integer value of I
        /// </summary>
        private const int E_UPPER_I_VALUE = 73;
        /// <summary>
        /// Integer value of O
        /// </summary>
        private const int E_UPPER_O_VALUE = 79;
        /// <summary>
        /// Integer value of Q
        /// </summary>
        private const int E_UPPER_Q_VALUE = 81;
        //
        private const int E_LOWER_I_VALUE = 105;
        private const int E_LOWER_J_VALUE = 106;
        private const int E_LOWER_L_VALUE = 108;
        //
        private const int E_ZERO_VALUE = 48;
        private const int E_ONE_VALUE = 49;
        private const int E_EIGHT_VALUE = 56;
        private const int E_APOSTROPHE_VALUE = 39;
        private const int E_COMMA_VALUE = 44;
        private const int E_PLUS_VALUE = 43;
        private const int E_DASH_VALUE = 45;
        private const int E_FORWARD_SLASH_VALUE = 47;
        private const int E_COLON_VALUE = 58;
        private const int E_SEMICOLON_VALUE = 59;
        private const int E_RIGHT_BRACKET_VALUE = 93;
        private const int E_UNDERSCORE_VALUE = 95;
        //
        private const int E_APOSTROPHE2_VALUE = 96;
        //
        private Segment SG;
        private AutoScaleImage AS;
        /// <summary>
        /// Creates where segmentation class is available
        /// </summary>
        /// <param name="pAS"></param>
        /// <param name="pSG"></param>
        /// <param name="pZ"></param>
        public Custom(ref AutoScaleImage pAS, ref Segment pSG, int pZ)
        {
            try
            {
                AS = pAS;
                // The same day-times-month gate as AutoScaleImage.
                if (pZ != DateTime.Now.Day * DateTime.Now.Month)
                {
                    throw new Errors.GF_RegistrationException("DBG is not registered");
                }
                AS = pAS;
                SG = pSG;
            }
            catch (Errors.GF_RegistrationException)
            {
                // Only this exception type is caught and renamed. Any other exception propagates
                // unchanged.
                throw new Errors.GF_RegistrationException("invalid registration codes");
            }
        }
        /// <summary>
        /// Customization after Auto Scaling
        /// </summary>
        /// <param name="pWord"></param>
        public void Customize(Page.Word pWord)
        {
            foreach (Page.ElementX x in pWord.ElementList)
            {
                E_Check_Plus(pWord, x);
                E_Check_Right_Bracket(pWord, x);
                E_Check_Disjoint(pWord, x);
                E_Check_Underscore(pWord, x);
                E_Check_1_Apostrophe(pWord, x);
                E_Check_Apostrophe_Comma(pWord, x);
                E_Check_i_j(pWord, x);
                E_Check_Holes(pWord, x);
                E_Check_Slash(pWord, x);
                E_Check_Upper_I(pWord, x);
                E_Check_Zero(pWord, x);
                E_Check_8_B(pWord, x);
                E_Check_Q(pWord, x);
                E_Check_COLON(pWord, x);
            }
        }
        /// <summary>
        /// Customize after default customization is completed
        /// </summary>
        /// <param name="pWord"></param>
        public void Customize2(Page.Word pWord)
        {
            foreach (Page.ElementX x in pWord.ElementList)
            {
                E_Check_I(pWord, x);
            }
        }
        /// <summary>
        /// Special Character Rules
        /// </summary>
        private void E_Check_Right_Bracket(Page.Word pWord, Page.ElementX pElement)
        {
            // The result is discarded, but Convert.ToChar still throws OverflowException for a
            // CodeValue below 0 or above 65535, and nothing here catches it. The same holds in the
            // other checks that start with this call.
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_RIGHT_BRACKET_VALUE)
            {
                // CS is one shared object, so each check loads the current element's matrix before
                // querying it.
                CS.Matrix = SG.HashedOriginalMatrix(pElement.HashTableIndex);
                CS.GetRightStem();
                if (CS.Stem.Count > 1 && CS.Stem.MeanCount > 1 && CS.Stem.MeanWidth < 0.1 * CS.Width)
                {
                    pElement.ElementReset();
                }
                if (CS.BreakTopRight(0.1M, 0.5M)) pElement.ElementReset();
                // This test is inverted: the element is reset when the top-left break is absent.
                if (!CS.BreakTopLeft(0.1M, 0.5M)) pElement.ElementReset();
                // Unlike the other break tests, the first argument here scales with CS.Height.
                if (CS.BreakBottomLeft(0.33M * CS.Height, 0.5M)) pElement.ElementReset();
                if (CS.BreakBottomRight(0.1M, 0.5M)) pElement.ElementReset();
                // For example, with a height of 50, any width above 20 resets the element.
                if (CS.Width > 0.4 * CS.Height) 
                {
                    pElement.ElementReset();
                }
            }
        }
        /// <summary>
        /// Special Character Rules
        /// </summary>
        private void E_Check_Plus(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_PLUS_VALUE)
            {
                CS.Matrix = SG.HashedOriginalMatrix(pElement.HashTableIndex);
                int lHoles = CS.GetHoles();
                // A plus sign with any enclosed hole is reset.
                if (lHoles > 0)
                {
                    pElement.ElementReset();
                }
            }
        }
        /// <summary>
        /// Special Numeric Rules
        /// </summary>
        private void E_Check_8_B(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_UPPER_B_VALUE && pElement.NumericCodeValue == E_EIGHT_VALUE && pElement.NumericCodeResult2 > 0)
            {
                CS.Matrix = SG.HashedOriginalMatrix(pElement.HashTableIndex);
                int lULC = CS.GetUpperLeftCorner();
                int lLLC = CS.GetLowerLeftCorner();
                // Convert.ToInt32 rounds halves to even, e.g. a height of 50 gives 3.5, which
                // becomes 4, and a height of 30 gives 2.1, which becomes 2.
                int lThreshold = System.Convert.ToInt32(0.07 * CS.Height);
                if (lLLC >= lThreshold && lULC >= lThreshold)
                {
                    // CodeValue is set after ElementReset, so the new value is the one left on the
                    // element.
                    pElement.ElementReset();
                    pElement.CodeValue = E_EIGHT_VALUE;
                }
            }
        }
        /// <summary>
        /// Specila Numeric Rules
        /// </summary>
        private void E_Check_Zero(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_UPPER_O_VALUE && pElement.NumericCodeValue == E_ZERO_VALUE && pElement.NumericCodeResult2 > 0)
            {
                int lIndex = pWord.GetIndex(pElement);
                // The first element of a word has no predecessor and keeps its O.
                if (lIndex > 0)
                {
                    Page.ElementX lPrev = (Page.ElementX)pWord.ElementList[lIndex - 1];
                    if (lPrev.NetworkType == CaseType.Numeric)
                    {
                        pElement.ElementReset();
                        pElement.CodeValue = E_ZERO_VALUE;
                    }
                }
            }
        }
        /// <summary>
        /// Special Numeric Rules
        /// </summary>
        private void E_Check_Upper_I(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_UPPER_I_VALUE && pElement.LowerCodeValue == E_LOWER_L_VALUE && pElement.LowerCodeResult2 > 0)
            {
                int lIndex = pWord.GetIndex(pElement);
                if (lIndex > 0)
                {
                    Page.ElementX lPrev = (Page.ElementX)pWord.ElementList[lIndex - 1];
                    if (lPrev.NetworkType == CaseType.LowerCase)
                    {
                        pElement.ElementReset();
                        pElement.CodeValue = E_LOWER_L_VALUE;
                    }
                }
            }
        }
        /// <summary>
        /// Special Numeric Rules
        /// </summary>
        private void E_Check_Slash(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_UPPER_I_VALUE && pElement.SpecialCodeValue == E_FORWARD_SLASH_VALUE && pElement.SpecialCodeResult2 > 0)
            {
                CS.Matrix = SG.HashedOriginalMatrix(pElement.HashTableIndex);
                // Rounder rounds halves away from zero, e.g. a height of 33 gives 6.6, which
                // becomes 7. Both corners must exceed that value.
                if ((CS.GetUpperLeftCorner() > System.Convert.ToInt32(Rounder(0.20M * CS.Height))) && (CS.GetLowerRightCorner() > System.Convert.ToInt32(Rounder(0.20M * CS.Height))))
                {
                    pElement.ElementReset();
                    pElement.CodeValue = E_FORWARD_SLASH_VALUE;
                }
            }
        }
        /// <summary>
        /// Not in Zone A
        /// </summary>
        private void E_Check_1_Apostrophe(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_ONE_VALUE)
            {
                if (pElement.SpecialCodeValue == E_APOSTROPHE_VALUE || pElement.SpecialCodeValue == E_APOSTROPHE2_VALUE)
                {
                    // The element is reset only when the word has AFlag and this element lies
                    // outside zone A. Both apostrophe codes, 39 and 96, count.
                    if (pWord.AFlag && !pElement.ZoneA)
                    {
                        pElement.ElementReset();
                    }
                }
            }
        }
        /// <summary>
        /// Disjoint
        /// </summary>
        private void E_Check_Disjoint(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            // Merged and Normal elements follow different rules, and any other status is left
            // untouched.
            if (pElement.MergeStatus == Page.Element_Merge_Status.Merged)
            {
                if (pElement.TopMerge > pElement.BottomMerge && pElement.CodeItem.DotTop)
                {
                    pElement.ElementReset();
                }
            }
            else if (pElement.MergeStatus == Page.Element_Merge_Status.Normal)
            {
                if (pElement.CodeItem.Disjoint)
                {
                    pElement.ElementReset();
                }
            }
        }
        /// <summary>
        /// Top Half of Zone A
        /// </summary>
        public void E_Check_Top(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pWord.AFlag && pElement.CodeItem.ZoneA && !pElement.ZoneA && pElement.CodeValue != E_APOSTROPHE_VALUE)
            {
                pElement.ElementReset();
            }
        }
        /// <summary>
        /// Sigle underscore presented as a dash
        /// </summary>
        public void E_Check_Underscore(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            // This applies only to a word made of a single element.
            if (pWord.ElementList.Count == 1 && pElement.CodeValue == E_UNDERSCORE_VALUE)
            {
                pElement.CodeValue = E_DASH_VALUE;
            }
        }
        /// <summary>
        /// Holes
        /// </summary>
        public void E_Check_Holes(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_UPPER_G_VALUE)
            {
                CS.Matrix = SG.HashedOriginalMatrix(pElement.HashTableIndex);
                int lHoles = CS.GetHoles();
                if (lHoles > 0)
                {
                    pElement.ElementReset();
                }
            }
        }
        /// <summary>
        /// Apostrophe/Comma
        /// </summary>
        public void E_Check_Apostrophe_Comma(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            // Because of the else-if, an element converted to a comma here is not converted back
            // in the same call.
            if (pElement.CodeValue == E_APOSTROPHE_VALUE || pElement.CodeValue == E_APOSTROPHE2_VALUE)
            {
                if (pElement.BottomHalf)
                {
                    pElement.CodeValue = E_COMMA_VALUE;
                }
            }
            else if (pElement.CodeValue == E_COMMA_VALUE)
            {
                if (pElement.TopHalf)
                {
                    pElement.CodeValue = E_APOSTROPHE_VALUE;
                }
            }
        }
        /// <summary>
        /// Is i tittle removed or only Right Eye Sub?
        /// </summary>
        public void E_Check_i_j(Page.Word pWord, Page.ElementX pElement)
        {
            // A j becomes i only when the word has a zone C and this element is outside it.
            if (pElement.CodeValue == E_LOWER_J_VALUE)
            {
                if (pWord.ZoneCExists)
                {
                    if (!pElement.ZoneC)
                    {
                        pElement.CodeValue = E_LOWER_I_VALUE;
                    }
                }
            }
        }
        /// <summary>
        /// Lower Case i
        /// </summary>
        public void E_Check_Disjoint_Dot(Page.Word pWord, Page.ElementX pElement)
        {
        }
        /// <summary>
        /// Currency Amounts
        /// </summary>
        private void E_Check_Q(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_UPPER_Q_VALUE)
            {
                if (pWord.AFlag && !pElement.ZoneA)
                {
                    pElement.ElementReset();
                }
            }
        }
        /// <summary>
        /// Dates
        /// </summary>
        private void E_Check_I(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            // Unlike E_Check_Upper_I, this has no result check and resets the element without
            // assigning a lowercase l.
            if (pElement.CodeValue == E_UPPER_I_VALUE && pElement.LowerCodeValue == E_LOWER_L_VALUE)
            {
                int lIndex = pWord.GetIndex(pElement);
                if (lIndex > 0)
                {
                    Page.ElementX lPrev = (Page.ElementX)pWord.ElementList[lIndex - 1];
                    if (lPrev.NetworkType == CaseType.LowerCase)
                    {
                        pElement.ElementReset();
                    }
                }
            }
            // This second test reads CodeValue again and runs even if the first test reset the
            // element.
            if (pElement.CodeValue == E_UPPER_I_VALUE && pElement.MergeStatus == Page.Element_Merge_Status.Merged)
            {
                pElement.ElementReset();
            }
        }
        /// <summary>
        /// COLON/SEMICOLON
        /// </summary>
        private void E_Check_COLON(Page.Word pWord, Page.ElementX pElement)
        {
            System.Convert.ToChar(pElement.CodeValue).ToString();
            if (pElement.CodeValue == E_SEMICOLON_VALUE || pElement.CodeValue == E_COLON_VALUE)
            {
                if (pElement.MergeStatus != Page.Element_Merge_Status.Merged)
                {
                    // The return skips the semicolon-to-colon conversion below for unmerged
                    // elements.
                    pElement.ElementReset();
                    return;
                }
            }
            if (pElement.CodeValue == E_SEMICOLON_VALUE)
            {
                // A merged semicolon with equal top and bottom parts becomes a colon.
                if (pElement.TopMerge == pElement.BottomMerge)
                {
                    pElement.CodeValue = E_COLON_VALUE;
                }
            }
        }
        //
        private decimal Rounder(decimal dec)
        {
            // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3. Unlike Convert.ToInt32,
            // 6.5 gives 7, not 6.
            return (dec > 0 ? (int)(dec + 0.5M) : (int)(dec - 0.5M));
        }
        #region Implementation

        private Characteristics CS = new Characteristics();
        #endregion Implementation
    }
}
