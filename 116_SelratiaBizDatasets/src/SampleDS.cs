namespace Selratia.Biz.Datasets {
    // Hand-kept members of SampleDS that the generator does not produce.
    public partial class SampleDS {
        public partial class SpectrumRow {
            /// <summary>
            /// The Sample_Spectrum row (FK_Sample_Spectrum_Spectrum) that ties this spectrum to its sample.
            /// </summary>
            public Sample_SpectrumRow SampleSpectrumRow => this.Sample_SpectrumRow;

            /// <summary>
            /// The over-black spectrum measured with this over-white one: the first spectrum row whose
            /// OverwhiteSpectrum_Oid points here (FK_Spectrum_Spectrum), or null when there is none.
            /// </summary>
            public SpectrumRow OverBlackSpectrumRow {
                get {
                    var overBlackRows = this.GetSpectrumRows();
                    return overBlackRows.Length > 0 ? overBlackRows[0] : null;
                }
            }

            // ImporterExporter sample export decrypts it like YData
            /// <summary>
            /// The X data, or "" when the column is null (a spectrum stored without explicit wavelengths).
            /// </summary>
            public string GetXDataOrDefault() => this.IsXDataNull() ? "" : this.XData;
        }
    }
}
