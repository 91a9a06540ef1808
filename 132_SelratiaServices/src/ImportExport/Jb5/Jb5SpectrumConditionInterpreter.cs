/*
 * Decodes a short character code from a jb5 file into a Jb5SpectrumCondition. Each call starts
 * from a default condition, either a copy of the one given to SetDefaultJb5SpectrumCondition or a
 * built-in simulator setup. It then overwrites the wavelength range and reads seven fixed
 * character positions to set mode, specular geometry, UV filter with cut-off, and aperture. Any
 * unrecognised character is logged and raised as ArgumentOutOfRangeException, so a condition is
 * returned only when all seven positions are valid.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.ImportExport.Jb5.Model;
using Selratia.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using System;

namespace Selratia.Services.ImportExport.Jb5
{
    public class Jb5SpectrumConditionInterpreter : IJb5SpectrumConditionInterpreter
    {
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// Optional template supplied by the caller; null means the built-in fallback below is
        /// used.
        /// </summary>
        private Jb5SpectrumCondition defaultSpectrumCondition;

        /// <summary>
        /// Hands out DeepCopy of the template rather than the stored instance, because
        /// GetSpectrumConditionsFrom writes into whatever it receives.
        /// </summary>
        private Jb5SpectrumCondition CreateDefaultSpectrumCondition()
        {
            if (null != defaultSpectrumCondition)
                return defaultSpectrumCondition.DeepCopy();

            // Fallback used when no template is set; GetSpectrumConditionsFrom always replaces its
            // FirstValue, Step and ValuesCount with the wavelength arguments.
            return new Jb5SpectrumCondition
            {
                Mode = "Reflectance",
                SpecularGeometry = SpecularGeometryType.FourtyFiveZero,
                FirstValue = 380,
                Step = 10,
                ValuesCount = 36,
                Origin = SpectrumOriginType.Simulation,
                OriginInfo = "Simulator (10 nm, 36 values, NA, )",
                Instrument = InstrumentType.SIMULATOR,
                InstrumentSerialNumber = "886133766",
                Filter = FilterType.M0,
                Aperture = ApertureTypeSafe.Undefined,
                CutOff = 0,
                XUnit = "nm",
                YUnit = "absolute"
            };
        }

        /// <summary>
        /// Stores the reference as given; passing null makes later calls use the built-in fallback
        /// again.
        /// </summary>
        public void SetDefaultJb5SpectrumCondition(Jb5SpectrumCondition spectrumCondition)
        {
            defaultSpectrumCondition = spectrumCondition;
        }

        public Jb5SpectrumConditionInterpreter(IColibriLoggerSingleton log)
        {
            this.log = log;
        }

        /// <summary>
        /// Only characters 0 to 6 are interpreted; the length check merely admits strings of 10 to
        /// 13 characters. Example: "RICLMGN000" yields Reflectance, D8Sci, FilterType.M1 with
        /// CutOff 400, and LAV aperture.
        /// </summary>
        public Jb5SpectrumCondition GetSpectrumConditionsFrom(string name, string jb5SpectrumConditionsString, int startWavelength, int endWavelength, int wavelengthIncrement )
        {
            var length = jb5SpectrumConditionsString.Length;
            if (length < 10 || length > 13)
            {
                var msg = name + " Wrong spectrum condition string length " + jb5SpectrumConditionsString;
                log.ErrorFormat(msg);
                throw new ArgumentOutOfRangeException(msg);
            }

            var condition = CreateDefaultSpectrumCondition();
            condition.FirstValue = startWavelength;
            condition.Step = wavelengthIncrement;
            // Inclusive count using integer division: 400 to 700 in steps of 10 gives 300/10+1 =
            // 31 values. A zero increment throws DivideByZeroException.
            condition.ValuesCount = ((endWavelength - startWavelength) / wavelengthIncrement) + 1; 
            var spectralType = jb5SpectrumConditionsString[0];
            var specularComponent = jb5SpectrumConditionsString[1];
            var uvFilter = jb5SpectrumConditionsString[2];
            var areaView = jb5SpectrumConditionsString[3];
            var lensPosition = jb5SpectrumConditionsString[4];
            var glossCorrection = jb5SpectrumConditionsString[5];
            // Characters 4 to 6 are validated below but never stored in the condition.
            var usePhotochromicGlossCorrection = jb5SpectrumConditionsString[6];

            switch (spectralType)
            {
                case 'R':
                    condition.Mode = "Reflectance";
                    switch (specularComponent)
                    {
                        case 'I':
                                condition.SpecularGeometry = SpecularGeometryType.D8Sci;
                                break;
                        case 'X':
                                condition.SpecularGeometry = SpecularGeometryType.D8Sce;
                                break;
                        // Both '0' and '4' map to the same 45/0 geometry.
                        case '0':
                            condition.SpecularGeometry = SpecularGeometryType.FourtyFiveZero;
                            break;
                        case '4':
                            condition.SpecularGeometry = SpecularGeometryType.FourtyFiveZero;
                            break;
                        case 'U':
                            condition.SpecularGeometry = SpecularGeometryType.Wildcard;
                            break;
                        default:
                            var msg = $"{name} Unknown Reflectance specularComponent {specularComponent}";
                            log.ErrorFormat(msg);
                            throw new ArgumentOutOfRangeException(msg);
                    }
                    break;
                // D, H and T are all treated as transmission; for them the specular character is
                // neither checked nor used.
                case 'D':
                case 'H':
                case 'T':
                    condition.Mode = "Transmission";
                    condition.SpecularGeometry = SpecularGeometryType.Transmission;
                    break;
                default:
                    var msg0 = $"{name} Unknown spectralType {spectralType}  specularComponent {specularComponent}";
                    log.ErrorFormat(msg0);
                    throw new ArgumentOutOfRangeException(msg0);
            }

            switch (uvFilter)
            {
                case 'I':
                    condition.CutOff = 0;
                    condition.Filter = FilterType.M0;
                    break;
                case 'C':
                    condition.CutOff = 400;
                    condition.Filter = FilterType.M1;
                    break;
                case 'X':
                    condition.CutOff = 400;
                    condition.Filter = FilterType.M2;
                    break;
                case 'P':
                    condition.CutOff = -2;
                    condition.Filter = FilterType.M3;
                    break;
                default:
                    var msg = $"Unknown uvFilter {uvFilter}";
                    log.ErrorFormat(msg);
                    throw new ArgumentOutOfRangeException(msg);
            }

            switch (areaView)
            {
                case 'L':
                    condition.Aperture= ApertureTypeSafe.LAV ;
                    break;
                case 'M':
                        condition.Aperture = ApertureTypeSafe.MAV;
                    break;
                case 'S':
                    condition.Aperture = ApertureTypeSafe.SAV;
                    break;
                default:
                    var msg = $"Unknown Area View {areaView}";
                    log.ErrorFormat(msg);
                    throw new ArgumentOutOfRangeException(msg);
            }

            // These nested switches only validate. The one successful path is the return in the
            // innermost switch, reached for M or P, then G or N, then N or Y.
            switch (lensPosition)
            {
                case 'M':
                case 'P':
                    switch (glossCorrection)
                    {
                        case 'G':
                        case 'N':
                            switch (usePhotochromicGlossCorrection)
                            {
                                case 'N':
                                case 'Y':
                                    return condition;
                                default:
                                    var msg0 = $"Unknown gloss correction {usePhotochromicGlossCorrection}";
                                    log.ErrorFormat(msg0);
                                    throw new ArgumentOutOfRangeException(msg0);
                            }
                        default:
                            var msg = $"Unknown glass correction {glossCorrection}";
                            log.ErrorFormat(msg);
                            throw new ArgumentOutOfRangeException(msg);
                    }
                default:
                    var msg1 = $"Unknown Lens position {lensPosition}";
                    log.ErrorFormat(msg1);
                    throw new ArgumentOutOfRangeException(msg1);
            }
        }
    }
}
