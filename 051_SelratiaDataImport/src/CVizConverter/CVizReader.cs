using System;
using System.IO;
using Selratia.Biz.Datasets;

namespace Colibri.CVizConverter
{
    /// <summary>
    /// Reader of Colibri 2 (CViz, *.xml) sample files. Their layout is not known here (no reader,
    /// writer or sample file of it in the tree), so reading is refused.
    /// </summary>
    public class CVizReader
    {
        /// <summary>
        /// Set from the form's over-black check box.
        /// </summary>
        public bool SkipOverBlack { get; set; }

        public SampleDS ReadSamples(StreamReader sr, ref int noSamples)
        {
            throw new NotSupportedException("The Colibri 2 (CViz *.xml) sample file format is not available: these files cannot be read.");
        }
    }
}
