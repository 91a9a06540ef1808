/*
 * Decides whether a CMYK print job measurement is acceptable through three independent public
 * checks: the ink definition, whether values were measured, and the custom properties.
 * IsInkDefinitionValid reads the CMYK metadata and dispatches on its classification to a per-class
 * rule. Each rule bounds the ink percentages with its own limits. The two injected services are
 * used only by the custom-property check, which hands them to the measurement's own
 * invalid-property lookup. The private rules are static and keep no state, so the checks can be
 * called in any order.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions.Domain;
using Selratia.Framework.Architecture;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services.Job;
using System;
using System.Linq;

namespace Selratia.Services.Job
{
    public class CmykJobMeasurementValidationService : ICmykJobMeasurementValidationService
    {
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly ICustomPropertyBizService customPropertyBizService;
        
        public CmykJobMeasurementValidationService(
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
            ICustomPropertyBizService customPropertyBizService
            )
        {
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.customPropertyBizService = customPropertyBizService;
        }

        #region Validate PerBatchMeasurement

        public bool IsInkDefinitionValid(JobMeasurement jobMeasurement)
        {
            Check.ArgumentNullCheck(
                jobMeasurement, nameof(jobMeasurement),
                nameof(IsInkDefinitionValid)
            );
            var jobMeasurementMetaData = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();

            // The classification picks the rule. Process and UserCustomized are accepted without
            // checking any percentage, and a classification not listed here throws
            // ArgumentOutOfRangeException instead of returning false.
            return jobMeasurementMetaData.Classification switch
            {
                PrintMeasurementClassification.Process        => true, // This is the definition of reference for the measurement
                PrintMeasurementClassification.Primary        => IsPrimaryValid(jobMeasurementMetaData),
                PrintMeasurementClassification.Secondary      => IsSecondaryValid(jobMeasurementMetaData),
                PrintMeasurementClassification.SpotColor      => IsSpotColorValid(jobMeasurementMetaData),
                PrintMeasurementClassification.UserCustomized => true,
                PrintMeasurementClassification.Tertiary       => IsTertiaryValid(jobMeasurementMetaData),
                PrintMeasurementClassification.GrayBalance    => IsGrayBalanceValid(jobMeasurementMetaData),
                _ => throw new ArgumentOutOfRangeException(
                    nameof(jobMeasurementMetaData.Classification), jobMeasurementMetaData.Classification,
                    null
                )
            };
        }

        private static bool IsSpotColorValid(JobMeasurementMetaDataPrint jobMeasurementMetaDataCmykPrint)
        {
            // A full-tone spot color passes without looking at BreakdownLevel. Otherwise the
            // breakdown must be set and lie in (0, 100], so a null breakdown fails, 50 passes and
            // 0 fails.
            if (jobMeasurementMetaDataCmykPrint.IsFullTone()) {
                return true;
            }
            
            if (jobMeasurementMetaDataCmykPrint.BreakdownLevel != null) {
                return IsInkInRange((double)jobMeasurementMetaDataCmykPrint.BreakdownLevel);
            }

            return false;
        }

        /// <summary>
        /// The first matching pure-ink test decides, and only that ink's percentage is checked. A
        /// pure cyan patch with Cyan 100 passes and one with Cyan 0 fails, while a primary matching
        /// none of the four inks fails.
        /// </summary>
        private static bool IsPrimaryValid(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
        {
            if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureCyan()) {
                return IsInkInRange(jobMeasurementMetaDataCmykPrint.Cyan);
            }

            if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureMagenta()) {
                return IsInkInRange(jobMeasurementMetaDataCmykPrint.Magenta);
            }
            
            if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureYellow()) {
                return IsInkInRange(jobMeasurementMetaDataCmykPrint.Yellow);
            }
            
            if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureBlack()) {
                return IsInkInRange(jobMeasurementMetaDataCmykPrint.Black);
            }

            return false;
        }

        /// <summary>
        /// The lower bound is exclusive and the upper bound inclusive: 0.01 and 100 pass, while 0
        /// and 100.5 fail.
        /// </summary>
        private static bool IsInkInRange(double composition)
        {
            return composition > 0 && composition <= 100;
        }

        private static bool IsSecondaryValid(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
        {
            return IsOverprintValid(jobMeasurementMetaDataCmykPrint, 2);
        }

        private static bool IsTertiaryValid(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
        {
            return IsOverprintValid(jobMeasurementMetaDataCmykPrint, 3);
        }

        /// <summary>
        /// The ink count must equal exactly the expected number (2 for secondaries, 3 for
        /// tertiaries), and all four channels, unused ones included, must lie in [0, 100]. For
        /// example, C 100, M 100, Y 0, K 0 with two inks passes as a secondary but fails as a
        /// tertiary.
        /// </summary>
        private static bool IsOverprintValid(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint, int numberOfInks)
        {
            return 
                jobMeasurementMetaDataCmykPrint.NumberOfInks() == numberOfInks &&
                IsCompositionInRangeForOverprint(jobMeasurementMetaDataCmykPrint.Cyan) &&
                IsCompositionInRangeForOverprint(jobMeasurementMetaDataCmykPrint.Magenta) &&
                IsCompositionInRangeForOverprint(jobMeasurementMetaDataCmykPrint.Yellow) &&
                IsCompositionInRangeForOverprint(jobMeasurementMetaDataCmykPrint.Black);
        }

        private static bool IsCompositionInRangeForOverprint(double composition)
        {
            // Zero is allowed here, unlike in IsInkInRange, because channels not used by the
            // overprint sit at 0 and are still checked.
            return composition >= 0 && composition <= 100; 
        }

        /// <summary>
        /// The CMY test is tried before the K test, and a measurement matching neither fails.
        /// </summary>
        private static bool IsGrayBalanceValid(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
        {
            if (jobMeasurementMetaDataCmykPrint.IsGrayBalanceCmy())
            {
                return IsGrayBalanceCmyValid(jobMeasurementMetaDataCmykPrint);
            }

            if (jobMeasurementMetaDataCmykPrint.IsGrayBalanceK())
            {
                return IsGrayBalanceKValid(jobMeasurementMetaDataCmykPrint);
            }
            
            return false;
        }

        /// <summary>
        /// Only cyan, magenta and yellow are bounded here. Black is not checked in this form, and
        /// the K form checks black alone.
        /// </summary>
        private static bool IsGrayBalanceCmyValid(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
        {
            return 
                IsCompositionInRangeForGrayBalance(jobMeasurementMetaDataCmykPrint.Cyan) &&
                IsCompositionInRangeForGrayBalance(jobMeasurementMetaDataCmykPrint.Magenta) &&
                IsCompositionInRangeForGrayBalance(jobMeasurementMetaDataCmykPrint.Yellow);
        }

        private static bool IsGrayBalanceKValid(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
        {
            return IsCompositionInRangeForGrayBalance(jobMeasurementMetaDataCmykPrint.Black);
        }

        private static bool IsCompositionInRangeForGrayBalance(double composition)
        {
            // Both ends are inclusive but stop short of 0 and 100: 0.1 and 99.9 pass, while 0.05
            // and 100 fail.
            return composition >= 0.1 && composition <= 99.9;
        }

        public bool HasValidMeasurement(JobMeasurement jobMeasurement)
        {
            Check.ArgumentNullCheck(
                jobMeasurement, nameof(jobMeasurement),
                nameof(HasValidMeasurement)
            );

            // Valid means the measurement is not reported as empty by HasEmptyMeasurement.
            return !jobMeasurement.HasEmptyMeasurement();
        }

        public bool AreCustomPropertiesValid(JobMeasurement jobMeasurement)
        {
            Check.ArgumentNullCheck(
                jobMeasurement, nameof(jobMeasurement),
                nameof(AreCustomPropertiesValid)
            );

            // No Custom Property to validate
            if (!jobMeasurement.DomainCustomProperties.Any())
            {
                return true;
            }
            
            // With at least one property present, the measurement is valid only when the lookup,
            // given the claims and custom-property services, yields no invalid property.
            return !jobMeasurement
                .GetInvalidProperties(colibriClaimsPrincipalProvider, customPropertyBizService)
                .Any();
        }
        
        #endregion
    }
}
