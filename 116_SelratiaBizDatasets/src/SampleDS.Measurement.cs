using System;
using System.Data;
using System.Linq;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Datasets {
    // Hand-kept: a new empty measurement of a sample, and a measurement's over-white spectra by angle
    // (a spectrum is over black when it links to an over-white spectrum).
    public partial class SampleDS {
        public partial class Sample_SpectrumDataTable {
            // An empty measurement of the sample with a new sequential OID, numbered
            // after the sample's other measurements.
            public Sample_SpectrumRow AddSample_SpectrumRow(SampleRow sampleRow) {
                Sample_SpectrumRow row = NewSample_SpectrumRow();
                row.Sample_Spectrum_OID = SequentialGuidCreator.NewGuid();
                row.SampleRow = sampleRow;
                row.Sequence = sampleRow.GetSample_SpectrumRows().Count(r => r.RowState != DataRowState.Deleted) + 1;
                row.MeasurementID = row.Sequence;
                row.CreationDate = DateTime.UtcNow;
                AddSample_SpectrumRow(row);
                return row;
            }
        }

        public partial class Sample_SpectrumRow {
            private SpectrumRow[] OverWhiteSpectrumRows =>
                GetSpectrumRows().Where(s => s.RowState != DataRowState.Deleted
                                             && (s.IsOverwhiteSpectrum_OidNull() || s.OverwhiteSpectrum_Oid == Guid.Empty)).ToArray();

            // The over-white spectra at the default angle of the measurement's
            // geometry; at the first spectrum's angle when that angle was not measured.
            public SpectrumRow[] DefaultAngleSpectrumRows {
                get {
                    SpectrumRow[] white = OverWhiteSpectrumRows;
                    if (white.Length == 0) {
                        return white;
                    }

                    SpectrumConditionsRow conditions = white[0].SpectrumConditionsRow;
                    GeometryType geometryType = conditions == null || conditions.IsGeometryNull() ? null : GeometryType.GetGeometryType(conditions.Geometry);
                    int sequence = geometryType != null && white.Any(s => !s.IsSequenceNull() && s.Sequence == geometryType.DefaultSequence)
                        ? geometryType.DefaultSequence
                        : white[0].IsSequenceNull() ? 1 : white[0].Sequence;
                    return white.Where(s => (s.IsSequenceNull() ? 1 : s.Sequence) == sequence).ToArray();
                }
            }

            // The over-white spectrum of the given angle sequence, null when there is none.
            public SpectrumRow GetWhiteSpectrum(int sequence) {
                return OverWhiteSpectrumRows.FirstOrDefault(s => (s.IsSequenceNull() ? 1 : s.Sequence) == sequence);
            }
        }

        public partial class SampleRow {
            // The sample's live measurement with the given MeasurementID,
            // null when there is none.
            public Sample_SpectrumRow GetSampleSpectrum(int measurementId) {
                return GetSample_SpectrumRows().FirstOrDefault(r => r.RowState != DataRowState.Deleted
                                                                    && !r.IsMeasurementIDNull() && r.MeasurementID == measurementId);
            }
        }
    }
}
