/*
 * Declares an enumeration of section sort methods, each by number, start or end, ascending or
 * descending.
 */
using System.Management;
using static BRIRETO.Errors;

namespace BRIRETO.Utility
{
    /// <summary>
    /// Utility Class
    /// </summary>
    public sealed class Utility
    {
        public enum SectionSortMethod: int { SECTION_NUMBER, SECTION_NUMBER_DESC, SECTION_START, SECTION_START_DESC, SECTION_END, SECTION_END_DESC};
    }
}
