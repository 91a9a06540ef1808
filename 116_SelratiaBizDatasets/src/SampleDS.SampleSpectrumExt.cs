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

            // used by 003_KonicaMinoltaCm36xxBase (also 051, 184): a measurement's gloss alone.
            public Sample_Spectrum_ExtRow AddSample_Spectrum_ExtRow(Sample_SpectrumRow parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext, double Gloss) {
                Sample_Spectrum_ExtRow row = ((Sample_Spectrum_ExtRow)(this.NewRow()));
                row.Sample_SpectrumRow = parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext;
                row.Gloss = Gloss;
                this.Rows.Add(row);
                return row;
            }

            // used by 250_GarleVia: a measurement's gloss and, when known, its brilliance index (the
            // table's last two columns); a null brilliance index stays null.
            public Sample_Spectrum_ExtRow AddSample_Spectrum_ExtRow(Sample_SpectrumRow parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext, double Gloss, double? BrillianceIndex) {
                Sample_Spectrum_ExtRow row = ((Sample_Spectrum_ExtRow)(this.NewRow()));
                row.Sample_SpectrumRow = parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext;
                row.Gloss = Gloss;
                if (BrillianceIndex.HasValue) {
                    row.BrillianceIndex = BrillianceIndex.Value;
                }
                this.Rows.Add(row);
                return row;
            }

            // used by 249_KonicaMinoltaCm26xxBase: a measurement's gloss and brilliance index, each
            // when known; a null value stays null.
            public Sample_Spectrum_ExtRow AddSample_Spectrum_ExtRow(Sample_SpectrumRow parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext, double? Gloss, double? BrillianceIndex) {
                Sample_Spectrum_ExtRow row = ((Sample_Spectrum_ExtRow)(this.NewRow()));
                row.Sample_SpectrumRow = parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext;
                if (Gloss.HasValue) {
                    row.Gloss = Gloss.Value;
                }
                if (BrillianceIndex.HasValue) {
                    row.BrillianceIndex = BrillianceIndex.Value;
                }
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
