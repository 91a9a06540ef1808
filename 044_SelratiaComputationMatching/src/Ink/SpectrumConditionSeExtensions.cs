/*
 * Translates a domain spectrum condition into Scientific Engine types. The geometry is derived
 * from the geometry type together with the specular setting, and the UV setting comes from the
 * combined filter type. ToSpectrumConditionDto chains ToContractsGeometry, which calls
 * GetGeometry, so an unsupported geometry makes the whole conversion throw ApplicationException.
 * An unrecognised or missing filter type gives a null UV setting instead of an error. Instrument
 * strings are normalised so that blank text becomes null.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ScientificEngine.WebAPI.Contracts;
using Abstractions = Selratia.ScientificEngine.Abstractions;
using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Ink
{
    public static class SpectrumConditionSeExtensions
    {
        /// <summary>
        /// Gets the Geometry value from the SpectrumCondition.
        /// </summary>
        /// <exception cref="System.ApplicationException"></exception>
        public static Abstractions.Geometry GetGeometry(this SpectrumCondition spectrumCondition)
        {

            // 45/0 is accepted only with specular excluded; 45/0 with SPIN matches no branch and
            // throws.
            if (spectrumCondition.GeometryType == Constants.GeometryType.GEOMETRY_45_0 && spectrumCondition.SpecularType == Constants.SpecularType.SPEX)
            {
                return Abstractions.Geometry.FortyfiveZero;
            }
            // Specular included geometry
            else if ((spectrumCondition.GeometryType == Constants.GeometryType.GEOMETRY_D8 ||
                   spectrumCondition.GeometryType == Constants.GeometryType.GEOMETRY_D0 ||
                   spectrumCondition.GeometryType == Constants.GeometryType.GEOMETRY_D8_SCI_SCE) &&
                   spectrumCondition.SpecularType == Constants.SpecularType.SPIN)
            {
                return Abstractions.Geometry.D8Sci;
            }

            // Specular excluded geometry
            else if ((spectrumCondition.GeometryType == Constants.GeometryType.GEOMETRY_D8 ||
                   spectrumCondition.GeometryType == Constants.GeometryType.GEOMETRY_D0 ||
                   spectrumCondition.GeometryType == Constants.GeometryType.GEOMETRY_D8_SCI_SCE) &&
                   spectrumCondition.SpecularType == Constants.SpecularType.SPEX)
            {
                return Abstractions.Geometry.D8Sce;
            }
            else
            {
                throw new ApplicationException("Invalid geometry in spectrum condition.");
            }
        }

        /// <summary>
        /// Evaluating Geometry in the initializer can throw, so no DTO is produced for an invalid
        /// geometry, even though the UV setting may be null.
        /// </summary>
        public static SpectrumConditionDto ToSpectrumConditionDto(this SpectrumCondition spectrumCondition)
        {
            return new SpectrumConditionDto
            {
                Geometry = spectrumCondition.ToContractsGeometry(),
                UvSetting = spectrumCondition.ToUvSettingDto(),
                Aperture = NullIfEmpty(spectrumCondition.Aperture),
                InstrumentName = NullIfEmpty(spectrumCondition.InstrumentType),
                InstrumentSerialNumber = NullIfEmpty(spectrumCondition.InstrumentSerialNumber)
            };
        }

        /// <summary>
        /// Converts the domain geometry type to the API geometry type.
        /// </summary>
        /// <exception cref="System.ApplicationException"></exception>
        public static Geometry ToContractsGeometry(this SpectrumCondition spectrumCondition)
        {
            var geometry = spectrumCondition.GetGeometry();
            // GetGeometry as written returns only these three values. The throwing arm therefore
            // covers any value added to the abstraction enum later.
            return geometry switch
            {
                Abstractions.Geometry.FortyfiveZero => Geometry.FortyfiveZero,
                Abstractions.Geometry.D8Sci => Geometry.D8Sci,
                Abstractions.Geometry.D8Sce => Geometry.D8Sce,
                _ => throw new NotSupportedException($"Geometry type '{geometry}' is not supported for Scientific Engine API.")
            };
        }

        /// <summary>
        /// Converts the domain UV setting to the API UV setting.
        /// </summary>
        public static UvSettingDto? ToUvSettingDto(this SpectrumCondition spectrumCondition)
        {
            // A null combined filter type turns the code into null, which falls through to the
            // discard arm and yields no UV setting.
            var uvSetting = spectrumCondition.GetFilterTypeCombined()?.Code;
            // The UVA cut levels map to measurement conditions, for example UV_UVA_CUT_60 gives
            // DLow. The M2 levels map to fixed cutoff DTOs, for example M2_420 gives the 420
            // cutoff.
            return uvSetting switch
            {
                Constants.FilterTypeCombinedEnum.UV_UVA_CUT_20 => new MeasurementConditionSettingDto(MeasurementConditionEnum.MeasurementConditionC),
                Constants.FilterTypeCombinedEnum.UV_UVA_CUT_40 => new MeasurementConditionSettingDto(MeasurementConditionEnum.MeasurementConditionD),
                Constants.FilterTypeCombinedEnum.UV_UVA_CUT_60 => new MeasurementConditionSettingDto(MeasurementConditionEnum.MeasurementConditionDLow),
                Constants.FilterTypeCombinedEnum.UV_UVA_CUT_80 => new MeasurementConditionSettingDto(MeasurementConditionEnum.MeasurementConditionDHigh),
                Constants.FilterTypeCombinedEnum.M2_400 => new UvCutoffSettingDto(new Cutoff400Dto()),
                Constants.FilterTypeCombinedEnum.M2_420 => new UvCutoffSettingDto(new Cutoff420Dto()),
                Constants.FilterTypeCombinedEnum.M2_460 => new UvCutoffSettingDto(new Cutoff460Dto()),
                _ => null
            };
        }

        /// <summary>
        /// Whitespace-only text such as "  " becomes null as well as empty strings, so the DTO
        /// carries null rather than blank instrument fields.
        /// </summary>
        private static string? NullIfEmpty(string? value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }
}
