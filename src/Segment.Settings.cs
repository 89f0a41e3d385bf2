/*
 * Holds a Segment's layout settings and owns the Page it works on. The constructor builds the Page
 * with the current day of the month times the month number, which the Page constructor requires or
 * it throws. Initilialize passes through to Page.Initilialize, which clears the page's section and
 * element lists. Margins, minimum element sizes, IgnoreContents and Mapping are write-only
 * properties stored in private fields.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using BRIRETO;
using BRIRETO.Utility;
using static BRIRETO.Errors;

namespace BRIRETO
{
    /// <summary>
    /// Segment Class
    /// </summary>
    public sealed partial class Segment
    {
        #region PUBLIC MEMBERS

        public Page pPage;
        public Mapping mMapping;

        #endregion

        #region PRIVATE MEMBERS

        private bool mDebug;
        private bool mIgnoreContents;
        private int mMarginBottom;
        private int mMarginLeft;
        private int mMarginRight;
        private int mMarginTop;
        private int mElementHeightMinimum;
        private int mElementWidthMinimum;

        #endregion

        #region PROCEDURES

        /// <summary>
        /// Segment class Consturctor: Registers with Page class
        /// </summary>
        public Segment()
        {
            this.pPage = new Page(System.DateTime.Now.Day * System.DateTime.Now.Month);
        }
        /// <summary>
        /// Segment Initialize routine
        /// </summary>
        public void Initilialize()
        {
            this.pPage.Initilialize();
        }

        #endregion

        #region PUBLIC

        public bool IgnoreContents {set {this.mIgnoreContents = value;}}
        /// <summary>
        /// Sets the public mMapping field.
        /// </summary>
        public Mapping Mapping {set {this.mMapping = value;}}
        public int MarginBottom {set {this.mMarginBottom = value;}}
        public int MarginLeft {set {this.mMarginLeft = value;}}
        public int MarginRight {set {this.mMarginRight = value;}}
        public int MarginTop {set {this.mMarginTop = value;}}
        /// <summary>
        /// Minimum element height and width, stored only through these setters.
        /// </summary>
        public int ElementHeightMinimum {set {this.mElementHeightMinimum = value;}}
        public int ElementWidthMinimum {set {this.mElementWidthMinimum = value;}}

        #endregion

    }
}
