using Selratia.Domain.Constants;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the colour values an export row carries, read by the import
    // (ArtificialSpectrumForImport and CieLabFromExportSampleDsExtractor).
    public partial class ExportSampleDS {
        public partial class SampleRow {
            /// <summary>
            /// L, a, b, C and h of the row; a value the row does not hold reads as NaN.
            /// </summary>
            public void GetLabCh(out double l, out double a, out double b, out double c, out double h) {
                l = IsLNull() ? double.NaN : L;
                a = IsaNull() ? double.NaN : this.a;
                b = IsbNull() ? double.NaN : this.b;
                c = IsCNull() ? double.NaN : C;
                h = IshNull() ? double.NaN : this.h;
            }

            /// <summary>
            /// The illuminant/observer pair the colour values were taken under; null when the row
            /// names no known pair.
            /// </summary>
            public StdIlluminantObserver GetIlluminantObserver() {
                return StdIlluminantObserver.TryFromIllAndObs(
                    IsIlluminantNull() ? null : StdIlluminant.FromString(Illuminant),
                    IsObserverNull() ? null : StdObserver.TryGetFromInt(Observer));
            }

            // ImporterExporter sample export
            /// <summary>
            /// Copies the colour differences the data browser added to the sample table against a
            /// reference colour (SampleDataTable.AddDeltaColumns / AddDeltaContrastColumn: DeltaE, DeltaL,
            /// Deltaa, Deltab, DeltaContrast) and a DeltaC/DeltaH column when present; a column the sample
            /// table lacks, or a null value, leaves the export column null.
            /// </summary>
            public void SetDeltaColumns(SampleDS.SampleRow sampleRow) {
                foreach (var name in new[] { "DeltaE", "DeltaL", "Deltaa", "Deltab", "DeltaC", "DeltaH", "DeltaContrast" }) {
                    this[name] = sampleRow.Table.Columns.Contains(name) && !sampleRow.IsNull(name)
                        ? System.Convert.ToDouble(sampleRow[name], System.Globalization.CultureInfo.InvariantCulture)
                        : (object)System.DBNull.Value;
                }
            }

            // ImporterExporter sample import
            /// <summary>
            /// DoCalculateArtificialSpectrum; a missing value means false.
            /// </summary>
            public bool GetDoCalculateArtificialSpectrum() {
                return !IsDoCalculateArtificialSpectrumNull() && DoCalculateArtificialSpectrum;
            }
        }
    }
}
