namespace Selratia.Biz.Datasets {
    // Hand-kept: an extension row for a measurement that holds only the link to it; every measured
    // value starts null until it is set.
    public partial class SampleDS {
        public partial class Sample_Spectrum_ExtDataTable {
            public Sample_Spectrum_ExtRow AddSample_Spectrum_ExtRow(Sample_SpectrumRow parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext) {
                Sample_Spectrum_ExtRow row = ((Sample_Spectrum_ExtRow)(this.NewRow()));
                row.Sample_SpectrumRow = parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext;
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
