/*
 * Gives a SpectrumConditionsDS row the same domain-condition reading as its SampleDS twin, again
 * through SpectrumConditionsRowDefaults. It also adds two readings of its own: the geometry looked
 * up from its stored code, and a text key built from every stored column except the OID. Two rows
 * whose stored values match give the same key whatever their OIDs, so the key can group equal
 * conditions. The key is made by string.Join, which writes DBNull as empty text, so a null column
 * and an empty-text column give the same empty part.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the spectrum conditions row read as a domain spectrum condition (ISpectrumConditionsRow);
    // the shared readings are in SpectrumConditionsRowDefaults.
    public partial class SpectrumConditionsDS {
        public partial class SpectrumConditionsRow : ISpectrumConditionsRow {
            /// <summary>
            /// The OID comes from the shared defaults and is left out of GetSpectrumConditionsKey,
            /// so rows that differ only in OID share a key.
            /// </summary>
            public System.Guid Oid => SpectrumConditionsRowDefaults.Oid(this);

            /// <summary>
            /// This returns the row itself, so edits made through DataRow show up on the typed row
            /// as well.
            /// </summary>
            public System.Data.DataRow DataRow => this;

            public SpectrumType GetSpectrumTypeOfMode() => SpectrumConditionsRowDefaults.GetSpectrumTypeOfMode(this);

            public SpecularGeometryType GetSpecularGeometryType() => SpectrumConditionsRowDefaults.GetSpecularGeometryType(this);

            public SpectrumFormat GetSpectrumFormat() => SpectrumConditionsRowDefaults.GetSpectrumFormat(this);

            public SpectrumOriginType GetSpectrumOriginType() => SpectrumConditionsRowDefaults.GetSpectrumOriginType(this);

            public string GetInstrumentSupplier() => SpectrumConditionsRowDefaults.GetInstrumentSupplier(this);

            public global::Selratia.Spectrometer.Abstractions.Constants.InstrumentType GetInstrumentType() => SpectrumConditionsRowDefaults.GetInstrumentType(this);

            public string GetInstrumentSerialNumber() => SpectrumConditionsRowDefaults.GetInstrumentSerialNumber(this);

            public string GetAperture() => SpectrumConditionsRowDefaults.GetAperture(this);

            /// <summary>
            /// Domain callers get the cut-off through the shared reading, but the key reads the raw
            /// CutOff column.
            /// </summary>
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

            /// <summary>
            /// The stored Geometry code goes to GeometryType.GetGeometryType unchanged, so an empty
            /// or unknown code yields whatever that lookup returns for it.
            /// </summary>
            public global::Selratia.Spectrometer.Abstractions.Constants.GeometryType GetGeometryType() =>
                global::Selratia.Spectrometer.Abstractions.Constants.GeometryType.GetGeometryType(this.Geometry);

            /// <summary>
            /// The values that make two conditions the same (every stored column but the OID, as
            /// SpectrumCondition.ValueObjectEquals compares them), joined with "|"; a null column
            /// gives an empty part.
            /// </summary>
            public string GetSpectrumConditionsKey() =>
                string.Join("|", new object[] {
                    this[this.tableSpectrumConditions.ModeColumn], this[this.tableSpectrumConditions.FirstValueColumn],
                    this[this.tableSpectrumConditions.StepColumn], this[this.tableSpectrumConditions.ValuesCountColumn],
                    this[this.tableSpectrumConditions.CutOffColumn], this[this.tableSpectrumConditions.GeometryColumn],
                    this[this.tableSpectrumConditions.SpecularColumn], this[this.tableSpectrumConditions.XUnitColumn],
                    this[this.tableSpectrumConditions.YUnitColumn], this[this.tableSpectrumConditions.OriginColumn],
                    this[this.tableSpectrumConditions.InstrumentSupplierColumn], this[this.tableSpectrumConditions.InstrumentTypeColumn],
                    this[this.tableSpectrumConditions.InstrumentSerialNumberColumn], this[this.tableSpectrumConditions.OriginInfoColumn],
                    this[this.tableSpectrumConditions.ApertureColumn], this[this.tableSpectrumConditions.BandpassCorrectedStateColumn] });
        }
    }
}
