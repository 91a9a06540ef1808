using System;
using System.Data;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the mends applied to sample data read back from the clipboard, a file or an older
    // export (SampleBO and ExportSamples, the paste commands).
    public partial class SampleDS {
        /// <summary>
        /// Conditions whose bandpass correction was never recorded get the state their instrument
        /// type suggests.
        /// </summary>
        public void GuessBandpassCorrectionStateIfUndefined() {
            foreach (var row in SpectrumConditions.Where(r => r.RowState != DataRowState.Deleted)) {
                if (GetBandpassCorrectedState(row) != BandpassCorrectedState.Unknown) {
                    continue;
                }

                var instrumentType = InstrumentType.FromIdOrDefault(row.IsInstrumentTypeNull() ? null : row.InstrumentType);
                var guess = instrumentType.GuessBandpassCorrectedState();
                if (guess != BandpassCorrectedState.Unknown) {
                    row.BandpassCorrectedState = (int)guess;
                }
            }
        }

        /// <summary>
        /// Mends spectra that are tied to their measurement only the old way (the measurement's
        /// Spectrum_OID): they get the measurement's OID.
        /// </summary>
        public virtual void FixRelations() {
            foreach (var measurement in Sample_Spectrum.Where(m => m.RowState != DataRowState.Deleted && !m.IsSpectrum_OIDNull() && m.Spectrum_OID != Guid.Empty)) {
                var spectrum = Spectrum.FindBySpectrum_OID(measurement.Spectrum_OID);
                if (spectrum != null && spectrum.IsSample_Spectrum_OIDNull() && !IsOverBlack(spectrum)) {
                    spectrum.Sample_Spectrum_OID = measurement.Sample_Spectrum_OID;
                }
            }
        }

        protected static bool IsOverBlack(SpectrumRow row) {
            return !row.IsOverwhiteSpectrum_OidNull() && row.OverwhiteSpectrum_Oid != Guid.Empty;
        }

        protected static BandpassCorrectedState GetBandpassCorrectedState(SpectrumConditionsRow conditions) {
            return conditions == null || conditions.IsBandpassCorrectedStateNull()
                ? BandpassCorrectedState.Unknown
                : (BandpassCorrectedState)conditions.BandpassCorrectedState;
        }
    }
}
