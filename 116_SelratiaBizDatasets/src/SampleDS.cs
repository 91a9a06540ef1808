namespace Selratia.Biz.Datasets {
    // Hand-kept members of SampleDS that the generator does not produce.
    public partial class SampleDS {
        public partial class SpectrumRow {
            /// <summary>
            /// The Sample_Spectrum row (FK_Sample_Spectrum_Spectrum) that ties this spectrum to its sample.
            /// </summary>
            public Sample_SpectrumRow SampleSpectrumRow => this.Sample_SpectrumRow;
        }
    }
}
