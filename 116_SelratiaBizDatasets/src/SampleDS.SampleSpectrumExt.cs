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

            // used by the Konica Minolta CM-36xx drivers (also the data import and the CM-25cG driver): a measurement's gloss alone.
            public Sample_Spectrum_ExtRow AddSample_Spectrum_ExtRow(Sample_SpectrumRow parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext, double Gloss) {
                Sample_Spectrum_ExtRow row = ((Sample_Spectrum_ExtRow)(this.NewRow()));
                row.Sample_SpectrumRow = parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext;
                row.Gloss = Gloss;
                this.Rows.Add(row);
                return row;
            }

            // A measurement's gloss and, when known, its brilliance index (the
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

            // A measurement's gloss and brilliance index, each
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

            // The appearance values a LORVENEX device gives, without gloss and
            // brilliance index (those stay null).
            public Sample_Spectrum_ExtRow AddSample_Spectrum_ExtRow(Sample_SpectrumRow parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext, double Graininess, double Coarseness, double DiffuseCoarseness, double Flop, double SparkleGrade15, double SparkleGrade45, double SparkleGrade75, double SparkleArea15, double SparkleArea45, double SparkleArea75, double SparkleInt15, double SparkleInt45, double SparkleInt75, double LORVENEX15, double LORVENEX45, double LORVENEX75, double Glint25, double Glint45, double Glint75) {
                Sample_Spectrum_ExtRow row = ((Sample_Spectrum_ExtRow)(this.NewRow()));
                row.Sample_SpectrumRow = parentSample_SpectrumRowByFK_Sample_Spectrum_Sample_Spectrum_Ext;
                row.Graininess = Graininess;
                row.Coarseness = Coarseness;
                row.DiffuseCoarseness = DiffuseCoarseness;
                row.Flop = Flop;
                row.SparkleGrade15 = SparkleGrade15;
                row.SparkleGrade45 = SparkleGrade45;
                row.SparkleGrade75 = SparkleGrade75;
                row.SparkleArea15 = SparkleArea15;
                row.SparkleArea45 = SparkleArea45;
                row.SparkleArea75 = SparkleArea75;
                row.SparkleInt15 = SparkleInt15;
                row.SparkleInt45 = SparkleInt45;
                row.SparkleInt75 = SparkleInt75;
                row.LORVENEX15 = LORVENEX15;
                row.LORVENEX45 = LORVENEX45;
                row.LORVENEX75 = LORVENEX75;
                row.Glint25 = Glint25;
                row.Glint45 = Glint45;
                row.Glint75 = Glint75;
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
