using System;
using System.IO;
using Selratia.Biz.Datasets;

namespace Colibri.CSVConverter
{
    /// <summary>
    /// Reader of the CSV sample text files offered by the file conversion. Their column layout is
    /// not known here (no reader, writer or sample file of it in the tree), so reading is refused.
    /// </summary>
    public class CSVReader
    {
        public SampleDS ReadSamples(StreamReader sr, ref int noSamples)
        {
            throw new NotSupportedException("The CSV sample file format (Text Files *.csv source) is not available: these files cannot be read.");
        }
    }
}
