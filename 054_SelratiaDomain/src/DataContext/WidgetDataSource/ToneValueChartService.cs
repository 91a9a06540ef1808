/*
 * Turns the measurements of one job sequence into tone value increase curves, one per process
 * color, for a chart. CreateChart uses CMYK print metadata to sort evaluations into one substrate
 * evaluation and lists of primary evaluations per color. Each primary becomes a data point through
 * GetTviChartDataPoint, and a substrate point is then appended to every non-empty curve. Some
 * missing inputs yield a chart holding only a message: no sequence, no substrate, or a substrate
 * without a TVI result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.DotGain;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Localization.Abstractions;
using ToneValueChartData = Selratia.Domain.Tuples.ToneValueChartData;

namespace Selratia.Domain.DataContext.WidgetDataSource
{
    public class ToneValueChartService : IToneValueChartService
    {
        private readonly IColibriLoggerSingleton logger;

        public ToneValueChartService(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        public ToneValueChartData CreateChart(IEvaluation evaluationCondition, AbstractJobSequence abstractJobSequence)
        {
            if (abstractJobSequence == null)
            {
                return new ToneValueChartData(LiteralsResx.NoMeasurement);
            }

            var pointsPerColor = new Dictionary<ProcessColorIndexEnum, List<TviChartDataPoint>>();

            JobMeasurementEvaluation substratePatch = null;
            foreach (var measurement in abstractJobSequence.Measurements)
            {
                var evaluation = measurement.GetOrCreateEvaluation(evaluationCondition);

                var metaData = evaluation.AttributeContext.GetOrCreateAttribute<AttrTargetContext>()?.Value?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value;
                // The metadata is read through the evaluation's target context attribute.
                // Measurements without CMYK print metadata are logged and skipped.
                if (!(metaData is JobMeasurementMetaDataCmykPrint metaDataCmykPrint))
                {
                    this.logger.WarnFormat("No '{0}' found. => Not suitable for '{1}'.", nameof(JobMeasurementMetaDataCmykPrint), this.GetType());
                    continue;
                }

                var classification = metaDataCmykPrint.Classification;
                var processColorIndex = metaDataCmykPrint.ProcessColorIndex;

                // If several substrate patches occur, the last one is kept. Primaries whose
                // process color index is the enum's default are ignored.
                if (classification == PrintMeasurementClassification.Substrate)
                {
                    substratePatch = evaluation;
                }
                else if (classification == PrintMeasurementClassification.Primary && processColorIndex != default)
                {
                    if (!pointsPerColor.ContainsKey(processColorIndex))
                    {
                        pointsPerColor.Add(processColorIndex, new List<TviChartDataPoint>());
                        logger.DebugFormat("Added new dot-gain-entry for patchCharacterColor {0}.", classification);
                    }

                    // The point may be null when the TVI result or settings are missing; it is
                    // then left out of the list.
                    var tviChartDataPoint = this.GetTviChartDataPoint(evaluation, processColorIndex);
                    if (tviChartDataPoint != null)
                    {
                        pointsPerColor[processColorIndex].Add(tviChartDataPoint);
                    }
                }
            }

            if (substratePatch == null)
            {
                this.logger.ErrorFormat("substratePatch is null.");
                return new ToneValueChartData(LiteralsResx.MissingSubstrate);
            }

            // A substrate TVI result is required because the substrate's point is appended to
            // every curve below.
            if (substratePatch.AttributeContext.GetOrCreateAttribute<AttrTviResult>().Value == null)
            {
                this.logger.ErrorFormat("substrateDotGainResult is null");
                return new ToneValueChartData(LiteralsResx.ERROR);
            }

            var dataCurveList = new List<ToneValueChartDataCurve>();
            foreach (var (processColorIndexEnum, tviChartDataPointList) in pointsPerColor)
            {
                var processColorIndex = ProcessColorIndex.GetFromEnumOrDefault(processColorIndexEnum);

                var errorString = string.Empty;
                // A color whose points were all dropped still yields a curve, with no points and
                // no error text. The count is taken before the substrate point is added, so one
                // primary point plus the substrate still gets the not-enough-data message.
                if (tviChartDataPointList.Count > 0)
                {
                    if (tviChartDataPointList.Count < 2)
                    {
                        errorString = string.Format(LiteralsResx.NotEnoughDataFor0, processColorIndex);
                        logger.Debug(errorString);
                    }

                    // The paper patch is added under the ink of the curve.
                    tviChartDataPointList.Add(this.GetTviChartDataPoint(substratePatch, processColorIndexEnum));
                }

                dataCurveList.Add(new ToneValueChartDataCurve(processColorIndex, tviChartDataPointList, errorString));
            }

            var returnValue = new ToneValueChartData(dataCurveList);
            return returnValue;
        }

        /// <summary>
        /// Builds one point from an evaluation, or returns null when the evaluation lacks a TVI
        /// result or color quality settings. The increase bounds are the upper and lower limit
        /// borders at the settings' passed index. The spread band is symmetric around zero and
        /// taken from the first tone spread limit value, so a first value of 5 gives -5 to 5. A
        /// missing target or limit becomes NaN, and a NaN TVI becomes 0.
        /// </summary>
        private TviChartDataPoint GetTviChartDataPoint(JobMeasurementEvaluation evaluation, ProcessColorIndexEnum processColorIndex)
        {
            var tviResult = evaluation.AttributeContext.GetOrCreateAttribute<AttrTviResult>()?.Value as TviResult;
            if (tviResult == null)
            {
                this.logger.Warn($"Could not get DotGainResult from measurement evaluation ({evaluation.Oid}).");
                return null;
            }

            if (evaluation.ColorQuality?.Settings == null)
            {
                this.logger.Warn($"Could not get job setting for measurement evaluation ({evaluation.Oid}).");
                return null;
            }

            var passedIndex = evaluation.ColorQuality.Settings.PassedIndex;
            var toneValueIncreaseLimit = evaluation.GetLimit(LimitIdentifier.ToneValueIncrease.AttributeTypeOid);
            var toneValueMax = toneValueIncreaseLimit?.GetUpperBorderLimitValue(passedIndex);
            var toneValueMin = toneValueIncreaseLimit?.GetLowerBorderLimitValue(passedIndex);

            var toneValueSpreadMax = evaluation.GetLimit(LimitIdentifier.ToneSpread.AttributeTypeOid)?.GetAllLimitValues()?.FirstOrDefault();
            var toneValueSpreadMin = -toneValueSpreadMax;

            var targetTvi = evaluation.AttributeContext.GetOrCreateAttribute<AttrTargetTvi>()?.Value;

            var point = new TviChartDataPoint(
                tviResult.Percent,
                processColorIndex,
                double.IsNaN(tviResult.Tvi) ? 0 : tviResult.Tvi,
                targetTvi.GetValueOrDefault(double.NaN),
                toneValueMax.GetValueOrDefault(double.NaN),
                toneValueMin.GetValueOrDefault(double.NaN),
                toneValueSpreadMax.GetValueOrDefault(double.NaN),
                toneValueSpreadMin.GetValueOrDefault(double.NaN));

            return point;
        }
    }
}
