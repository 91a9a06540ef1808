namespace Selratia.Domain.DomainMethods.ColorQualityAggregate;

using System;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Architecture;

public static class ColorQualityExtensions
{
    extension(ColorQuality colorQuality)
    {
        /// <summary>
        /// Determines whether the specified <see cref="JobMeasurement"/> should have an associated thickness.
        ///
        /// For an Industrial  (Correction) -> JobMeasurement Needs to have a thickness (the color quality evaluation is thickness dependent).
        ///                                -> Measurement is not thickness dependent and should have a thickness for evaluation for job conditions, that are thickness dependent.
        ///
        /// For Spot Colors -> job does not necessarily have a substrate (correction-only)
        ///                 -> measurement either needs to have a thickness or not, depending on the settings of the color quality. (measurements are classified)
        /// </summary>
        /// <param name="colorQuality">ColorQuality that is checked.</param>
        /// <param name="jobMeasurement">The measurement of the color quality</param>
        /// <returns>True if the measurement should have a thickness, false otherwise.</returns>
        /// <remarks>Based on result one may set or should set the corresponding property of the measurement.</remarks>
        public bool MeasurementShouldHaveThickness(JobMeasurement jobMeasurement)
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(MeasurementShouldHaveThickness));
            Check.ArgumentNullCheck(jobMeasurement, nameof(jobMeasurement), nameof(MeasurementShouldHaveThickness));
            var jobType = colorQuality.JobType;
            var isCorrectionOnlyStrategy = jobType.IsCorrection;
            var thicknessMandatory = colorQuality.Settings.TemplateData.ThicknessMandatory;

            // Non-CMYK job types skip measurement classification, so every measurement gets the
            // same answer from the job-level settings.
            if (jobType.IsCmyk() is false)
            {
                return isCorrectionOnlyStrategy || thicknessMandatory;
            }

            var meta = jobMeasurement.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>();
            if (meta is null)
            {
                // Measurements without CMYK print metadata fall back to the job-level rule, the
                // same as non-CMYK jobs.
                return isCorrectionOnlyStrategy || thicknessMandatory;
            }

            // Only spot-colour measurements can need a thickness here; any other classification,
            // including the default, always yields false.
            var classificationOrDefault = Constants.PrintMeasurementClassificationType.FromEnumOrDefault(meta.Classification);

            // Spot colors need a thickness for evaluation - Cmyk measurements do not have a thickness.
            return classificationOrDefault == Constants.PrintMeasurementClassificationType.SpotColor
                   && (isCorrectionOnlyStrategy || thicknessMandatory);
        }
    }

    extension(ColorQuality colorQuality)
    {
        public bool HasSubstrate()
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(HasSubstrate));

            // Single/multi-colour and industrial jobs keep the substrate on the colour quality
            // itself, while CMYK-and-spot jobs only have one if some target measurement is
            // classified as substrate.
            return colorQuality.JobTypeEnum switch
            {
                Constants.JobTypeEnum.SingleMultiColor
                    or Constants.JobTypeEnum.SingleMultiColorWithCorrection
                    or Constants.JobTypeEnum.Industrial
                    or Constants.JobTypeEnum.IndustrialWithCorrection => colorQuality.Substrate is not null,
                Constants.JobTypeEnum.CmykAndSpot or Constants.JobTypeEnum.CmykAndSpotWithCorrection => colorQuality.Target.Measurements
                    ?.Select(jobMeasurement => jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>())
                    .Any(jobMeasurementMetaDataCmykPrint =>
                        jobMeasurementMetaDataCmykPrint.Classification ==
                        Constants.PrintMeasurementClassification.Substrate) is true,
                Constants.JobTypeEnum.Undefined => throw new UndefinedJobTypeException(),
                Constants.JobTypeEnum.MultiAngle => throw new NotImplementedException(),
                _ => throw new ArgumentOutOfRangeException(nameof(colorQuality.JobTypeEnum),
                    colorQuality.JobTypeEnum, "Unknown job-type.")
            };
        }
    }

    extension(ColorQuality colorQuality)
    {
        // Returns the first match across all sequences in order, or null when no sequence holds
        // the oid; duplicate oids resolve to the earliest sequence.
        public JobMeasurement FindMeasurement(Guid measurementOid)
        {
            foreach (var jobSequence in colorQuality.JobSequences)
            {
                foreach (var jobMeasurement in jobSequence.Measurements)
                {
                    if (jobMeasurement.Oid == measurementOid)
                    {
                        return jobMeasurement;
                    }
                }
            }

            return null;
        }
    }
}
