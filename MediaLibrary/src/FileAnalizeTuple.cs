/*
 * One input file for AnalizeFile, which sums the ExpandedOffsetStart values.
 */
using System;

namespace MediaLibrary
{
    public class FileAnalizeTuple
    {
        public String FileName { get; set; }
        
        public Int64 ExpandedOffsetStart { get; set; }
        
        public int DeviceID { get; set; }
    }
}
