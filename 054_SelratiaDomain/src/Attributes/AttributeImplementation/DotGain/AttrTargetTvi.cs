/*
 * Determines the target tone value increase for a measurement from data held by the target
 * context. The reference setting of the DeltaTvi parameter chooses the source: the target's own
 * AttrTviValue, an ISO 12647-2 nominal curve evaluated at the patch's breakdown level, or the
 * nominal TVI stored in the print metadata. Substrate patches get 0, and missing inputs give NaN
 * together with a log message.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain
{
    public class AttrTargetTvi(IColibriLogger logger) : AttrWithParameters<double, ParameterDeltaTvi>,
        IJobMeasEvalAttr
    {
        private AttrTargetContext attrTargetContext;

        protected override void InitDependencies()
        {
            attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
            WatchDependencyChanges(attrTargetContext);
        }
        
        protected override double CalculateValue()
        {
            // Without a target context none of the later lookups can run, so NaN is returned
            // early.
            if (attrTargetContext.Value == null)
            {
                logger.Debug("There is not target context - cannot calculate Target TVI.");
                return double.NaN;
            }

            // The parameter is read under the id of DeltaToneValueIncrease rather than this
            // attribute's own id.
            var parameterDeltaTvi = GetParameter<ParameterDeltaTvi>(AttributeType.DeltaToneValueIncrease.AttributeOid);
            var statusRepresentativeTvi = attrTargetContext.Value.GetOrCreateAttribute<AttrTviValue>();

            // In Target mode the target's AttrTviValue wins when present; if it is missing,
            // control falls through to the metadata-based paths below.
            if (parameterDeltaTvi.Reference == ParameterDeltaTvi.DeltaReferenceEnum.Target)
            {
                if (statusRepresentativeTvi?.Value != null)
                {
                    return statusRepresentativeTvi.Value.Value;
                }
            }


            var jobMeasurementMetaDataCmykPrint =
                attrTargetContext.Value.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()?.Value;
            var jobSequenceMetaDataPrint = attrTargetContext.Value.GetOrCreateAttribute<AttrJobSequenceMetaDataPrint>()
                ?.Value;
            // Both kinds of print metadata are needed: the measurement metadata for classification
            // and breakdown level, and the sequence metadata for the ISO substrate settings.
            if (jobMeasurementMetaDataCmykPrint == null || jobSequenceMetaDataPrint == null)
            {
                logger.Debug("No print meta data - cannot decide on the classification - cannot calculate target TVI.");
                return double.NaN;
            }

            // Substrate patches get 0 in every mode, except Target mode with a target value, which
            // has already returned above.
            if (jobMeasurementMetaDataCmykPrint.Classification == PrintMeasurementClassification.Substrate)
            {
                return 0;
            }

            // In ISO mode the substrate type maps to a printing condition, and that condition's
            // curve for the periodic setting is evaluated at the patch's breakdown level.
            if (parameterDeltaTvi.Reference == ParameterDeltaTvi.DeltaReferenceEnum.Nominal_ISO12647_2)
            {
                var printSubstrate =
                    PrintSubstrate.TryFromEnum(jobSequenceMetaDataPrint.Iso126472SubstrateType);
                var printingCondition = PrintingCondition.TryGetFromPrintSubstrate(printSubstrate);
                if (printSubstrate == null || printingCondition == null)
                {
                    logger.ErrorFormat(
                        "Could not determine ISO 12647-2 substrate type. Print Substrate is '{0}' and Printing Condition is '{1}'.",
                        printSubstrate,
                        printingCondition);
                    return double.NaN;
                }

                var tviCurve = printingCondition.GetTviCurve(jobSequenceMetaDataPrint.Iso126472Periodic);
                if (tviCurve == null)
                {
                    logger.Error("Could not determine ISO 12647-2 screen printing modulation.");
                    return double.NaN;
                }

                return GetStandardIso126472Tvi(jobMeasurementMetaDataCmykPrint, tviCurve);
            }

            // Any other reference, and Target mode without a target value, uses the nominal TVI
            // from the print metadata, or NaN if it is unset.
            return jobMeasurementMetaDataCmykPrint.NominalTvi ?? double.NaN;
        }

        /// <summary>
        /// Reads the real breakdown level in percent and evaluates the curve at that level; a
        /// missing level gives NaN.
        /// </summary>
        private static double GetStandardIso126472Tvi(JobMeasurementMetaDataCmykPrint metaDataCmykPrint,
            TviCurve tviCurve)
        {
            var realBreakdownLevelPercent = metaDataCmykPrint.GetRealBreakdownLevel();
            return realBreakdownLevelPercent == null ? double.NaN : tviCurve.GetTviValue((double)realBreakdownLevelPercent);
        }
    }
}
