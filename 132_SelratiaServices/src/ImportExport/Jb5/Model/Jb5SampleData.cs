/*
 * Per-sample values: identity, name, spectrum, its measurement conditions, date, an origin flag
 * and three custom group values whose labels live in the descriptor.
 */
using System;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5SampleData
    {
        public string Id;
        public string Name;
        public double[] Spectrum;
        public Jb5SpectrumCondition SpectrumCondition;
        public DateTime Date;
        public bool IsFromPantoneLive;
        public string CustomPropertyGroup1Value;
        public string CustomPropertyGroup2Value;
        public string CustomPropertyGroup3Value;
    }
}
