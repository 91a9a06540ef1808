/*
 * Makes a spectrum conditions row of this DataSet usable wherever the domain interface is
 * expected. Apart from the bandpass state, every member is a one-line hand-off to the static
 * helpers, with the row itself as the argument. The reading of each column therefore lives in one
 * place, and a change there applies to every row type that uses the helpers.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the spectrum conditions row read as a domain spectrum condition (ISpectrumConditionsRow);
    // the shared readings are in SpectrumConditionsRowDefaults.
    public partial class ColorantSetDS {
        public partial class SpectrumConditionsRow : ISpectrumConditionsRow {
            /// <summary>
            /// Read-only here; the helper decides which column supplies the key.
            /// </summary>
            public System.Guid Oid => SpectrumConditionsRowDefaults.Oid(this);

            /// <summary>
            /// The row is its own DataRow, which lets the shared helpers read columns through the
            /// plain DataRow API.
            /// </summary>
            public System.Data.DataRow DataRow => this;

            public SpectrumType GetSpectrumTypeOfMode() => SpectrumConditionsRowDefaults.GetSpectrumTypeOfMode(this);

            public SpecularGeometryType GetSpecularGeometryType() => SpectrumConditionsRowDefaults.GetSpecularGeometryType(this);

            public SpectrumFormat GetSpectrumFormat() => SpectrumConditionsRowDefaults.GetSpectrumFormat(this);

            public SpectrumOriginType GetSpectrumOriginType() => SpectrumConditionsRowDefaults.GetSpectrumOriginType(this);

            public string GetInstrumentSupplier() => SpectrumConditionsRowDefaults.GetInstrumentSupplier(this);

            /// <summary>
            /// Fully qualified so that InstrumentType names the spectrometer constant type without
            /// ambiguity.
            /// </summary>
            public global::Selratia.Spectrometer.Abstractions.Constants.InstrumentType GetInstrumentType() => SpectrumConditionsRowDefaults.GetInstrumentType(this);

            public string GetInstrumentSerialNumber() => SpectrumConditionsRowDefaults.GetInstrumentSerialNumber(this);

            public string GetAperture() => SpectrumConditionsRowDefaults.GetAperture(this);

            public int? GetCutOff() => SpectrumConditionsRowDefaults.GetCutOff(this);

            public FilterTypeCombined GetFilterTypeCombined() => SpectrumConditionsRowDefaults.GetFilterTypeCombined(this);

            /// <summary>
            /// The stored number read as the state, as SpectrumCondition does; a null column gives
            /// the default (Unknown).
            /// </summary>
            public global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState GetBandpassCorrectedState() =>
                this.IsBandpassCorrectedStateNull()
                    ? default
                    : (global::Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState)this.BandpassCorrectedState;
        }
    }
}
