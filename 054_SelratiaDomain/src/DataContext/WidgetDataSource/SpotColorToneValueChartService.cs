/*
 * Builds spot color tone value chart data from job measurements evaluated under one condition.
 * Spot color patches are grouped under the Id of their full-tone measurement, and each group
 * becomes one curve. Full-tone patches contribute a fixed 100% point, while halftones contribute a
 * point read from evaluation attributes and limits. Each group's full-tone measurement supplies
 * the curve's color and name.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Density;
using Selratia.Domain.Attributes.AttributeImplementation.DotGain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class SpotColorToneValueChartService(
	IColibriLoggerSingleton logger,
	IColorCoordinateCalculator colorCoordinateCalculator)
	: ISpotColorToneValueChartService
{
	public SpotColorToneValueChartData CreateChart(IEvaluation evaluationCondition, IList<JobMeasurement> measurements, int jobSequence)
	{
		// Null or empty input returns a chart titled with the no-measurement literal and no
		// curves.
		if (measurements == null || !measurements.Any())
		{
			return new SpotColorToneValueChartData(LiteralsResx.NoMeasurement, new Collection<SpotColorToneValueChartDataCurve>());
		}

		var sctvDict = new Dictionary<int, List<SctvChartDataPoint>>();

		foreach (var measurement in measurements)
		{
			var me = measurement.GetOrCreateEvaluation(evaluationCondition);

			// A missing link anywhere in this null-conditional chain yields null, which the type
			// check below rejects with a warning.
			var metaData = me.AttributeContext.GetOrCreateAttribute<AttrTargetContext>()?.Value?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value;

			if (metaData is not JobMeasurementMetaDataCmykPrint patchCharacter)
			{
				logger.WarnFormat("No '{0}' found. => Not suitable for '{1}'.", nameof(JobMeasurementMetaDataCmykPrint), GetType());
				continue;
			}

			if (!patchCharacter.IsSpotColor())
			{
				continue;
			}

			var isFullTone = patchCharacter.IsFullToneSpotColor();
			// A full tone keys its group by its own measurement Id and a halftone by its
			// FulltoneId, so tints and their full tone share one group.
			var patchCharacterColorId = isFullTone ? measurement.Id : patchCharacter.FulltoneId;

			// The group is created before its data point is known, so a spot color whose points
			// all come back null still produces a curve with no points.
			if (!sctvDict.ContainsKey(patchCharacterColorId))
			{
				sctvDict.Add(patchCharacterColorId, []);
				logger.DebugFormat("Added new sctv-entry for patchCharacterColor {0}.", patchCharacter.Classification);
			}

			var spotColorToneValueChartDataPoint = GetSctvChartDataPoint(me, patchCharacterColorId, isFullTone);

			if (spotColorToneValueChartDataPoint != null)
			{
				sctvDict[patchCharacterColorId].Add(spotColorToneValueChartDataPoint);
			}
		}

		var dataCurves = new List<SpotColorToneValueChartDataCurve>();

		foreach (var keyValuePair in sctvDict)
		{
			// Each key must be the Id of a measurement in the input. Otherwise ThrowIfNull throws,
			// for example when a halftone's FulltoneId matches no listed measurement.
			var fulltoneMeasurement = measurements.FirstOrDefault(i => i.Id == keyValuePair.Key);
			var fulltoneEvaluation = fulltoneMeasurement?.GetOrCreateEvaluation(evaluationCondition);
			ArgumentNullException.ThrowIfNull(fulltoneEvaluation, nameof(fulltoneEvaluation));

			var rgb = colorCoordinateCalculator.GetRGBFromInt(fulltoneEvaluation.RgbColor);
			var fullToneColor = colorCoordinateCalculator.GetHtmlHexadecimalColor(rgb.R, rgb.G, rgb.B);

			// A named full-tone measurement replaces the fallback name, so "Cyan" with jobSequence
			// 3 gives "Cyan [3]".
			var curveName = $"{LiteralsResx.Spot} {keyValuePair.Key}";

			if (fulltoneMeasurement?.Name != null)
			{
				curveName = $"{fulltoneMeasurement.Name} [{jobSequence}]";
			}

			// An empty group gets no 0% point and stays empty.
			if (keyValuePair.Value.Any())
			{
				if (keyValuePair.Value.All(static v => v.BreakdownLevelPercent != 0))
				{
					// If no data point has a 0%-tint, add one.
					keyValuePair.Value.Add(new SctvChartDataPoint(0, keyValuePair.Key, 0, 0, 0, 0, 0, 0, 0));
				}
			}

			dataCurves.Add(new SpotColorToneValueChartDataCurve(keyValuePair.Key, curveName, keyValuePair.Value, fullToneColor));
		}

		// Unlike the no-measurement case, this chart has an empty title.
		return new SpotColorToneValueChartData("", dataCurves);
	}

	private SctvChartDataPoint GetSctvChartDataPoint(JobMeasurementEvaluation evaluation, int spotColorIndex, bool isFullTone)
	{
		if (!isFullTone)
		{
			return GetSctvHalfToneChartDataPoint(evaluation, spotColorIndex);
		}

		return GetSctvFulltoneChartDataPoint(spotColorIndex);
	}

	private static SctvChartDataPoint GetSctvFulltoneChartDataPoint(int spotColorIndex)
	{
		// The fixed full-tone point has 100% breakdown, tone value 100, delta 0, target 100 and
		// all four limits 0.
		return new SctvChartDataPoint(100, spotColorIndex, 100, 0, 100, 0, 0, 0, 0);
	}

	private SctvChartDataPoint GetSctvHalfToneChartDataPoint(JobMeasurementEvaluation evaluation, int spotColorIndex)
	{
		// Without a target tone value, the patch is dropped with a warning, but its group still
		// exists.
		var actualSctv = evaluation.AttributeContext.GetOrCreateAttribute<AttrTargetSctv>()?.Value;

		if (actualSctv == null)
		{
			logger.WarnFormat("Could not get Sctv value from measurement evaluation ({0}).", evaluation.Oid);
			return null;
		}

		// Missing measured, delta or breakdown values become NaN rather than dropping the point.
		var sctvValue = evaluation.AttributeContext.GetOrCreateAttribute<AttrSpotColorToneValue>()?.Value?.Value ?? Double.NaN;
		var deltaSctvValue = evaluation.AttributeContext.GetOrCreateAttribute<AttrDeltaSpotColorToneValue>()?.Value?.Value ?? Double.NaN;

		var breakdownLevelPercentValue = evaluation.AttributeContext.GetOrCreateAttribute<AttrTargetBreakdownLevel>()?.Value ?? Double.NaN;

		// Both limits are read at the settings' passed index. A missing limit gives NaN borders.
		var passedIndex = evaluation.ColorQuality.Settings.PassedIndex;

		var sctvLimit = evaluation.GetLimit(LimitIdentifier.SpotColorToneValue.AttributeTypeOid);
		var sctvLimitUpper = sctvLimit?.GetUpperBorderLimitValue(passedIndex);
		var sctvLimitLower = sctvLimit?.GetLowerBorderLimitValue(passedIndex);

		var deltaSctvLimit = evaluation.GetLimit(LimitIdentifier.DeltaSpotColorToneValue.AttributeTypeOid);
		var deltaSctvLimitUpper = deltaSctvLimit?.GetUpperBorderLimitValue(passedIndex);
		var deltaSctvLimitLower = deltaSctvLimit?.GetLowerBorderLimitValue(passedIndex);

		return new SctvChartDataPoint(breakdownLevelPercentValue, spotColorIndex,
			sctvValue, deltaSctvValue,
			actualSctv.Value,
			sctvLimitUpper ?? double.NaN,
			sctvLimitLower ?? double.NaN,
			deltaSctvLimitUpper ?? double.NaN,
			deltaSctvLimitLower ?? double.NaN);
	}
}
