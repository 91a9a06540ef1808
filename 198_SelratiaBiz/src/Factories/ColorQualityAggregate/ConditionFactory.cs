/*
 * Copies measurement-condition settings onto an evaluation object in one call. SetConditionValues
 * writes each argument to a property of the given IEvaluation. Along the way it turns the wrapper
 * types for illuminant, observer, spectrum format, geometry and specular type into the enum, id or
 * string forms the evaluation stores.
 */
namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
    using Selratia.Domain.Extensions;
    using Selratia.Domain.Interfaces.Domain;
    using Selratia.Spectrometer.Abstractions;
    using Selratia.Spectrometer.Abstractions.Constants;

    public class ConditionFactory
    {
        #region Methods

        /// <summary>
        /// Nothing is validated. A null colorCondition throws NullReferenceException at the first
        /// assignment. The nullable flags and numbers, serial number and aperture are stored as
        /// given, null included, so a null here clears that property on the evaluation.
        /// </summary>
        internal void SetConditionValues(
            IEvaluation colorCondition,
            StdIlluminant stdIlluminant,
            StdObserver stdObserver,
            GeometryType geometryType,
            SpecularType specularType,
            int? angleSequence,
            bool? applySaunderson,
            bool? subtractGlossStd,
            double? glossSubtractionStd,
            bool? subtractGlossSample,
            double? glossSubtractionSample,
            double? instrumentFactor,
            double? instrumentOffset,
            InstrumentType instrumentType,
            string instrumentSerialNumber,
            SpectrumAdjustmentMode spectrumAdjustmentMode,
            ColorQualitySpectrumFormat spectrumFormat,
            ColorQualityFilterType filterType,
            string aperture)
        {
            colorCondition.StdIlluminantEnum = stdIlluminant.Enum;
            colorCondition.StdObserverEnum = stdObserver.Enum;
            colorCondition.ApplySaunderson = applySaunderson;
            colorCondition.SubtractGlossStd = subtractGlossStd;
            colorCondition.GlossSubtractionStd = glossSubtractionStd;
            colorCondition.SubtractGlossSample = subtractGlossSample;
            colorCondition.GlossSubtractionSample = glossSubtractionSample;
            colorCondition.InstrumentFactor = instrumentFactor;
            colorCondition.InstrumentOffset = instrumentOffset;
            colorCondition.AngleSequence = angleSequence;
            // A null instrumentType leaves InstrumentTypeId null instead of throwing.
            colorCondition.InstrumentTypeId = instrumentType?.InstrumentId;
            colorCondition.InstrumentSerialNumber = instrumentSerialNumber;
            // Geometry is stored as text, produced by GeometryType's own conversion to string.
            colorCondition.Geometry = (string)geometryType;
            // The spectrometer's specular type becomes the colour-quality enum through an
            // extension method, not a direct assignment.
            colorCondition.SpecularTypeEnum = specularType.ToColorQualitySpecularTypeEnum();
            // Spectrum adjustment goes through a method on the evaluation rather than a plain
            // property set, so whatever that method does besides storing the mode runs here.
            colorCondition.SetSpectrumAdjustmentMode(
                spectrumAdjustmentMode);
            colorCondition.SpectrumFormatEnum = spectrumFormat.Enum;
            colorCondition.Aperture = aperture;
            colorCondition.ColorQualityFilterType = filterType;
        }

        #endregion
    }
}
