/*
 * Builds JobMeasurementEvaluation entities in two ways: by duplicating an existing evaluation, or
 * by deriving a new one from a job measurement and an evaluation condition. Both Copy overloads go
 * through CreateInternal, which checks the required descriptors and assigns each stored field on a
 * fresh instance. Create(jobMeasurement, condition) takes facts from the measurement and
 * evaluations from the condition, then settles the specular type by the measurement's
 * SpecularGeometryType. It then picks the spectrum the condition asks for by dispatching on the
 * concrete measurement-data type. Spectra are copied into new arrays, so the result does not share
 * arrays with its source.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    /// <summary>
    /// The parameterless Create() that both construction paths start from is not defined in this
    /// class; it is inherited from the base type.
    /// </summary>
    public class JobMeasurementEvaluationFactory : EntityFactoryBase<JobMeasurementEvaluation>, IJobMeasurementEvaluationFactory
    {
        #region Public Methods

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        public JobMeasurementEvaluation Copy(JobMeasurementEvaluation jobMeasurementEvaluation)
        {
            // Checked before anything else, because every argument passed below reads a member of
            // this object.
            Check.ArgumentNullCheck(jobMeasurementEvaluation, nameof(jobMeasurementEvaluation), nameof(Copy));

            // GeometryType(), InstrumentType() and SpectrumFormat() are method calls, not
            // properties. CreateInternal reduces their results back to the stored Geometry code,
            // InstrumentTypeId and SpectrumFormatEnum. The arguments are positional, so they must
            // stay in the same order as CreateInternal's parameters.
            return CreateInternal(
                jobMeasurementEvaluation.CreationDate,
                jobMeasurementEvaluation.StdIlluminant,
                jobMeasurementEvaluation.StdObserver,
                jobMeasurementEvaluation.SpecularType,
                jobMeasurementEvaluation.GeometryType(),
                jobMeasurementEvaluation.SpectralData,
                jobMeasurementEvaluation.InstrumentType(),
                jobMeasurementEvaluation.InstrumentSerialNumber,
                jobMeasurementEvaluation.AngleSequence,
                jobMeasurementEvaluation.InstrumentFactor,
                jobMeasurementEvaluation.InstrumentOffset,
                jobMeasurementEvaluation.ApplySaunderson,
                jobMeasurementEvaluation.SpectrumAdjustmentMode,
                jobMeasurementEvaluation.SubtractGlossStd,
                jobMeasurementEvaluation.GlossSubtractionStd,
                jobMeasurementEvaluation.SubtractGlossSample,
                jobMeasurementEvaluation.GlossSubtractionSample,
                jobMeasurementEvaluation.ColorQualityFilterType,
                jobMeasurementEvaluation.Aperture,
                jobMeasurementEvaluation.ConditionOid,
                jobMeasurementEvaluation.SpectrumFormat());
        }

        /// <summary>
        /// Copies each element in enumeration order. An empty collection yields an empty list, and
        /// every element goes through the single-item Copy with its own null check.
        /// </summary>
        public List<JobMeasurementEvaluation> Copy(IReadOnlyCollection<JobMeasurementEvaluation> jobMeasurementEvaluations)
        {
            Check.ArgumentNullCheck(jobMeasurementEvaluations, nameof(jobMeasurementEvaluations), nameof(Copy));

            var results = new List<JobMeasurementEvaluation>();
            foreach (var jobMeasurementEvaluation in jobMeasurementEvaluations)
            {
                results.Add(Copy(jobMeasurementEvaluation));
            }

            return results;
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Shared by the Copy path. Adding a stored field to the entity means adding a parameter
        /// here, an assignment below and a matching argument in Copy.
        /// </summary>
        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private JobMeasurementEvaluation CreateInternal(
            System.DateTime creationDate,
            StdIlluminant stdIlluminant,
            StdObserver stdObserver,
            SpecularType specularType,
            GeometryType geometryType,
            double[] spectralData,
            InstrumentType instrumentType,
            string? instrumentSerialNumber,
            int? angleSequence,
            double? instrumentFactor,
            double? instrumentOffset,
            bool? applySaunderson,
            SpectrumAdjustmentMode spectrumAdjustmentMode,
            bool? subtractGlossStd,
            double? glossSubtractionStd,
            bool? subtractGlossSample,
            double? glossSubtractionSample,
            ColorQualityFilterType filterType,
            string? aperture,
            System.Guid conditionOid,
            ColorQualitySpectrumFormat? spectrumFormat)
        {
            // Only these five reference-typed descriptors are checked, because their members are
            // read below. The nullable scalars and strings are stored as given. spectralData is
            // not checked; LINQ's ToArray throws ArgumentNullException for a null source.
            Check.ArgumentNullCheck(stdIlluminant, nameof(stdIlluminant), nameof(CreateInternal));
            Check.ArgumentNullCheck(stdObserver, nameof(stdObserver), nameof(CreateInternal));
            Check.ArgumentNullCheck(specularType, nameof(specularType), nameof(CreateInternal));
            Check.ArgumentNullCheck(geometryType, nameof(geometryType), nameof(CreateInternal));
            Check.ArgumentNullCheck(instrumentType, nameof(instrumentType), nameof(CreateInternal));

            // Every field is assigned after this fresh instance is created, so nothing set by
            // Create() survives for the fields listed here.
            var result = Create();

            result.CreationDate = creationDate;
            result.StdIlluminant = stdIlluminant;
            result.StdObserver = stdObserver;
            result.SpecularType = specularType;
            // The descriptor objects are reduced to their code and identifier, which are what the
            // entity stores.
            result.Geometry = geometryType.Code;
            // ToArray allocates a new array, so later edits to the source evaluation's spectrum do
            // not reach the copy.
            result.SpectralData = spectralData.ToArray();
            result.InstrumentTypeId = instrumentType.InstrumentId;
            result.InstrumentSerialNumber = instrumentSerialNumber;
            result.AngleSequence = angleSequence;
            result.InstrumentFactor = instrumentFactor;
            result.InstrumentOffset = instrumentOffset;
            result.ApplySaunderson = applySaunderson;
            result.SpectrumAdjustmentMode = spectrumAdjustmentMode;
            result.SubtractGlossStd = subtractGlossStd;
            result.GlossSubtractionStd = glossSubtractionStd;
            result.SubtractGlossSample = subtractGlossSample;
            result.GlossSubtractionSample = glossSubtractionSample;
            result.ColorQualityFilterType = filterType;
            result.Aperture = aperture;
            // A null spectrumFormat leaves SpectrumFormatEnum null instead of dereferencing it.
            result.SpectrumFormatEnum = spectrumFormat?.Enum;
            result.ConditionOid = conditionOid;

            return result;
        }

        /// <summary>
        /// Derives a new evaluation from a measurement and the condition it is evaluated under. The
        /// condition is not null-checked here, and its members are read further down.
        /// </summary>
        [SuppressMessage("ReSharper", "IdentifierTypo")]
        public JobMeasurementEvaluation Create(JobMeasurement jobMeasurement, IEvaluationConditionWithConditionOidAndName condition)
        {
            Check.ArgumentNullCheck(jobMeasurement, nameof(jobMeasurement), nameof(Create));

            // A null result is treated as missing measurement data and stops creation with a
            // general Exception that names the measurement and its Oid.
            var measurementData = jobMeasurement.GetDataAs<AbstractJobMeasurementData>();

            if (measurementData == null)
            {
                throw new System.Exception($"JobMeasurement '{jobMeasurement.Name}' ({jobMeasurement.Oid}) does not have measurement data!");
            }

            // The order matters. The specular decision below runs after TakeOverFacts, so the
            // specular type it sets is the one the result keeps.
            var result = Create();

            // Facts from measurement
            result.SetJobMeasurement(jobMeasurement);

            // Evaluations from condition
            result.TakeOverEvaluations(condition);

            // Facts from Measurement -> MeasurementData -> Evaluation
            result.TakeOverFacts(measurementData);

            // Three outcomes. D8SciSce takes its specular condition from the evaluation condition,
            // D8Sci and D8Sce take it from the measurement data, and every other geometry gets
            // Wildcard.
            if (measurementData.SpecularGeometryType == ColorQualitySpecularGeometryType.D8SciSce)
            {
                // Only for legacy D8SciSce measurements is already a distinction between Sci and Sce stored.
                result.TakeOverSpecularCondition(condition);
            }
            else if (measurementData.SpecularGeometryType == ColorQualitySpecularGeometryType.D8Sci || measurementData.SpecularGeometryType == ColorQualitySpecularGeometryType.D8Sce)
            {
                // Only for D8Sci and D8Sce measurements is the SpecularGeometryType stored directly, it needs to be converted
                result.TakeOverSpecularCondition(measurementData);
            }
            else
            {
                // Wildcard is assigned for any geometry not matched above, including values added
                // to the enumeration later.
                result.SpecularType = SpecularType.Wildcard;
            }

            // Put the relevant spectrum for the evaluation into a generic "result.SpectralData" field. The for the evaluation relevant spectrum
            // is determined by the evaluation condition (indicated by the spectrumFormat, SpecularType, AngleSequence, ...).
            // This way it is safe and easy to iterate the JobMeasurementEvaluationItems and refer to the result.SpectralData field as the
            // (i) relevant spectrum of the ith JobMeasurementEvaluationItem.
            GetRelevantSpectrum(measurementData, condition, out var spectralData, out var spectralDataOverBlack);
            // Copied element by element into a new array, so the evaluation never holds the
            // measurement data's own array. For example, a 31-value spectrum becomes a separate
            // 31-value array.
            result.SpectralData = new double[spectralData.Length];
            for (var i = 0; i < spectralData.Length; i++)
            {
                result.SpectralData[i] = spectralData[i];
            }

            // Only the Overblack data types supply this spectrum. For the others,
            // OverblackSpectralData keeps whatever the fresh instance held.
            if (spectralDataOverBlack != null)
            {
                result.OverblackSpectralData = new double[spectralDataOverBlack.Length];
                for (var i = 0; i < spectralDataOverBlack.Length; i++)
                {
                    result.OverblackSpectralData[i] = spectralDataOverBlack[i];
                }
            }

            // Assigned last, tying the evaluation to the condition it was built for.
            result.ConditionOid = condition.ConditionOid;

            return result;
        }

        /// <summary>
        /// Type dispatch. Each Overblack variant is tested inside its parent's case, so the parent
        /// case also handles it. Type patterns never match null, so a null argument falls to the
        /// default branch, whose message then shows an empty type.
        /// </summary>
        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static void GetRelevantSpectrum(AbstractJobMeasurementData jobMeasurementData, IEvaluationCondition evaluationCondition, out double[] spectralData,
            out double[]? spectralDataOverBlack)
        {
            switch (jobMeasurementData)
            {
                case JobMeasurementDataSingle jobMeasurementDataSingle:
                    spectralData = GetRelevantSpectrum(jobMeasurementDataSingle);
                    if (jobMeasurementDataSingle is JobMeasurementDataOverblack jobMeasurementDataOverblack)
                    {
                        spectralDataOverBlack = GetRelevantSpectrumOverBlack(jobMeasurementDataOverblack);
                    }
                    else
                    {
                        spectralDataOverBlack = null;
                    }

                    break;

                case JobMeasurementDataSciSce jobMeasurementDataSciSce:
                    // Read once and used for both the normal and the over-black selection, so the
                    // two spectra always refer to the same specular component.
                    var specularType = evaluationCondition.GetSpecularType();
                    spectralData = GetRelevantSpectrum(jobMeasurementDataSciSce, specularType);
                    if (jobMeasurementDataSciSce is JobMeasurementDataSciSceOverblack jobMeasurementDataSciSceOverblack)
                    {
                        spectralDataOverBlack = GetRelevantSpectrumOverBlack(jobMeasurementDataSciSceOverblack, specularType);
                    }
                    else
                    {
                        spectralDataOverBlack = null;
                    }

                    break;

                case JobMeasurementDataMultiangle jobMeasurementDataMultiangle:
                    // The condition's AngleSequence chooses the angle; the same sequence selects
                    // the over-black spectrum below.
                    spectralData = GetRelevantSpectrum(jobMeasurementDataMultiangle, evaluationCondition);
                    if (jobMeasurementDataMultiangle is JobMeasurementDataMultiangleOverblack jobMeasurementDataMultiangleOverblack)
                    {
                        spectralDataOverBlack = GetRelevantSpectrumOverBlack(jobMeasurementDataMultiangleOverblack, evaluationCondition);
                    }
                    else
                    {
                        spectralDataOverBlack = null;
                    }

                    break;

                // Empty data still supplies its SpectralData as the relevant spectrum, but never
                // an over-black spectrum.
                case JobMeasurementDataEmpty jobMeasurementDataEmpty:
                    spectralData = GetRelevantSpectrum(jobMeasurementDataEmpty);
                    spectralDataOverBlack = null;
                    break;

                default:
                    throw new System.NotImplementedException($"Unhandled type of '{nameof(jobMeasurementData)}', was '{jobMeasurementData?.GetType()}'");
            }
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static double[] GetRelevantSpectrum(JobMeasurementDataSingle jobMeasurementDataSingle)
        {
            // Returns the stored array itself; the caller's copy loop keeps the evaluation from
            // aliasing it.
            return jobMeasurementDataSingle.SpectralData;
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static double[] GetRelevantSpectrumOverBlack(JobMeasurementDataOverblack jobMeasurementDataOverBlack)
        {
            return jobMeasurementDataOverBlack.OverblackSpectralData;
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static double[] GetRelevantSpectrum(JobMeasurementDataSciSce jobMeasurementDataSciSce, SpecularType specularType)
        {
            // A null specular type is passed on as a null enum rather than being dereferenced. The
            // data object then decides which spectrum that means.
            return jobMeasurementDataSciSce.GetSpectralDataBySpecularType(specularType?.ToColorQualitySpecularTypeEnum());
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static double[] GetRelevantSpectrumOverBlack(JobMeasurementDataSciSceOverblack jobMeasurementDataSciSceOverBlack, SpecularType specularType)
        {
            // Uses the same specular type as the normal spectrum, so SCI or SCE selection matches
            // between the two outputs.
            return jobMeasurementDataSciSceOverBlack.GetSpectralDataOverblackBySpecularType(specularType?.ToColorQualitySpecularTypeEnum());
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static double[] GetRelevantSpectrum(JobMeasurementDataMultiangle jobMeasurementDataMultiAngle, IEvaluationCondition evaluationCondition)
        {
            // A null AngleSequence on the condition is passed through unchanged to the data
            // object's lookup.
            return jobMeasurementDataMultiAngle.GetSpectralData(evaluationCondition.AngleSequence);
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static double[] GetRelevantSpectrumOverBlack(JobMeasurementDataMultiangleOverblack jobMeasurementDataMultiAngleOverBlack, IEvaluationCondition evaluationCondition)
        {
            // The same AngleSequence as the normal spectrum, keeping the over-black spectrum at
            // the same angle.
            return jobMeasurementDataMultiAngleOverBlack.GetSpectralDataBySequenceOverblack(evaluationCondition.AngleSequence);
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private static double[] GetRelevantSpectrum(JobMeasurementDataEmpty jobMeasurementDataEmpty)
        {
            // Returns the array held by the empty data object; the caller copies it before
            // storing.
            return jobMeasurementDataEmpty.SpectralData;
        }

        #endregion
    }
}
