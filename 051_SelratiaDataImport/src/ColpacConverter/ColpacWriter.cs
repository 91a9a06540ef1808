using System;
using System.IO;
using Selratia.Biz.Datasets;

namespace Selratia.DataImport.ColpacConverter
{
    /// <summary>
    /// Writer of COLPAC (.dmp) sample files. The COLPAC file layout is not known here (no reader,
    /// writer or sample file of it in the tree), so writing is refused.
    /// </summary>
    public class ColpacWriter
    {
        public void WriteSamples(StreamWriter sw, SampleDS sample, int noSamples)
        {
            throw new NotSupportedException("The COLPAC (.dmp) file format is not available: COLPAC files cannot be written.");
        }
    }
}
