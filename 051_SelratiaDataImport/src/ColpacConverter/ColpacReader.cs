using System;
using System.IO;
using Selratia.Biz.Datasets;

namespace Selratia.DataImport.ColpacConverter
{
    /// <summary>
    /// Reader of COLPAC (.dmp) sample files. The COLPAC file layout is not known here (no reader,
    /// writer or sample file of it in the tree), so reading is refused.
    /// </summary>
    public static class ColpacReader
    {
        public static SampleDS ReadSamples(StreamReader sr, SpectrumConditionsDS conditions)
        {
            throw new NotSupportedException("The COLPAC (.dmp) file format is not available: COLPAC files cannot be read.");
        }
    }
}
