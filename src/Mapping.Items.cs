using System.Collections;
using System.Windows.Forms;
using BRIRETO;
using BRIRETO.Utility;
using static BRIRETO.Errors;

namespace BRIRETO
{
    /// <summary>
    /// This class implements the mapping algorithm used to convert a letter's vertex matrix (~Sample Matrix) into an
    /// output Layer (target) currently 60 (digits, upper case letters, lower case letters, special characters, spaces)
    /// it uses a list of mapitems that are user defined via GUI interface (shared across all neural networks)
    /// </summary>
    public sealed partial class MapItem
    {
        /// <summary>
        /// Where a piece of the character sits in its cell: top, bottom, or neither.
        /// </summary>
        public enum MapLocation {Top, Bottom, None};

        public bool MyZone;

        public int MyIndex;
        public int Val;
        public int Tar;
        public int Val2;
        public char CVal;
        public char CVal2;
        public MapLocation Location;

        public int Left;
        public int Right;
        public int TopLeft;
        public int Top;
        public int TopRight;
        public int BottRight;
        public int Bottom;
        public int BottLeft;
    }
    /// <summary>
    /// Mapping class - Like the Brain of a person that has a mapping of your arm, etc...
    /// Used in conjunction with a list of Finite State Machines (FSMs) (or Mapitems)
    /// For any letter that has a twin like: w and W or 2 and z, it uses the mapping routines
    /// to properly identify the 2 characters and pass the character onto the parent before
    /// it is turned into an ASCII character.
    /// </summary>
    public sealed partial class Mapping
    {
        public bool mDebug = true;
        /// <summary>
        /// The shared list of map items used to settle look-alike characters.
        /// </summary>
        public ArrayList MapItemList = new ArrayList();
    }
}
