using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the spectrum conditions row read as a domain spectrum condition (ISpectrumConditionsRow);
    // the shared readings are in SpectrumConditionsRowDefaults.
    public partial class SpectrumDS {
        public partial class SpectrumConditionsRow : ISpectrumConditionsRow {
            public System.Guid Oid => SpectrumConditionsRowDefaults.Oid(this);

            public System.Data.DataRow DataRow => this;

            public SpectrumType GetSpectrumTypeOfMode() => SpectrumConditionsRowDefaults.GetSpectrumTypeOfMode(this);

            public SpecularGeometryType GetSpecularGeometryType() => SpectrumConditionsRowDefaults.GetSpecularGeometryType(this);

            public SpectrumFormat GetSpectrumFormat() => SpectrumConditionsRowDefaults.GetSpectrumFormat(this);

            public SpectrumOriginType GetSpectrumOriginType() => SpectrumConditionsRowDefaults.GetSpectrumOriginType(this);

            public string GetInstrumentSupplier() => SpectrumConditionsRowDefaults.GetInstrumentSupplier(this);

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

            // Geometry, specular and instrument type read apart, as
            // SpectrumConditionsRowDefaults reads them together.

            /// <summary>
            /// The geometry of the Geometry code.
            /// </summary>
            public GeometryType GetGeometryType() => GeometryType.GetGeometryType(this.Geometry);

            /// <summary>
            /// The specular component of the Specular code; an unknown or null code counts as the wildcard.
            /// </summary>
            public SpecularType GetSpecularType() =>
                SpecularType.GetSpecularTypeByCode(this.IsSpecularNull() ? null : this.Specular) ?? SpecularType.Wildcard;

            /// <summary>
            /// The stored instrument type id; null when none is stored.
            /// </summary>
            public string GetInstrumentTypeId() => this.IsInstrumentTypeNull() ? null : this.InstrumentType;
        }

        public partial class SpectrumConditionsDataTable {
            /// <summary>
            /// Adds a row holding the given domain condition under its OID, its columns written as
            /// SpectrumConditionFactory writes a new condition: wildcard geometry, specular and origin
            /// as empty text, a wildcard format as zeros with null units, a null aperture as empty
            /// text, an empty origin info.
            /// </summary>
            public SpectrumConditionsRow AddSpectrumConditionsRow(IReadonlyCommonSpectrumConditionWithOid spectrumCondition) {
                var row = this.NewSpectrumConditionsRow();
                var geometry = spectrumCondition.GetSpecularGeometryType().GetGeometryType();
                var specular = spectrumCondition.GetSpecularGeometryType().GetSpecularType();
                var format = spectrumCondition.GetSpectrumFormat();
                var wildcardFormat = ReferenceEquals(format, SpectrumFormat.Wildcard);
                var origin = spectrumCondition.GetSpectrumOriginType();
                row.SpectrumConditions_OID = spectrumCondition.Oid;
                row.Mode = ReferenceEquals(geometry, GeometryType.Wildcard) ? "" : geometry.SpectrumType.Type;
                row.Geometry = ReferenceEquals(geometry, GeometryType.Wildcard) ? "" : geometry.Code;
                row.Specular = ReferenceEquals(specular, SpecularType.Wildcard) ? "" : specular.SpecularTypeCode;
                row.FirstValue = wildcardFormat ? 0 : format.FirstValue;
                row.Step = wildcardFormat ? 0 : format.Step;
                row.ValuesCount = wildcardFormat ? 0 : format.ValuesCount;
                if (wildcardFormat) {
                    row.SetXUnitNull();
                    row.SetYUnitNull();
                } else {
                    row.XUnit = "";
                    row.YUnit = "";
                }
                // A null value leaves the column null.
                row[this.OriginColumn] = (ReferenceEquals(origin, SpectrumOriginType.Wildcard) ? "" : origin?.ToString()) ?? (object)System.DBNull.Value;
                row[this.InstrumentSupplierColumn] = spectrumCondition.GetInstrumentSupplier() ?? (object)System.DBNull.Value;
                row[this.InstrumentTypeColumn] = spectrumCondition.GetInstrumentType()?.InstrumentId ?? (object)System.DBNull.Value;
                row[this.InstrumentSerialNumberColumn] = spectrumCondition.GetInstrumentSerialNumber() ?? (object)System.DBNull.Value;
                row.OriginInfo = "";
                row.Aperture = spectrumCondition.GetAperture() ?? "";
                if (spectrumCondition.GetCutOff() is int cutOff) {
                    row.CutOff = cutOff;
                } else {
                    row.SetCutOffNull();
                }
                row.BandpassCorrectedState = (int)spectrumCondition.GetBandpassCorrectedState();
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
