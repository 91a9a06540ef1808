/*
 * Maps measured trend curves onto a common scale defined by limit thresholds, and builds the limit
 * sections that go with such curves. CreateTrend pairs each y curve with the job limit at the same
 * position and builds a LimitBorderRange from that limit's thresholds. It then rewrites a copy of
 * the curve point by point through MapPoint: linearly between two thresholds and through a
 * logistic tail beyond the outer ones. GetSections and GetCommonSections produce section lists,
 * and FillPrognosisIntoLastYData extrapolates the final slot of each curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Computation.Numerics;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;

namespace Selratia.Computation.Trend;

public class TrendService : ITrendService
{
    private readonly IVariousFunctions variousFunctions;
    private readonly ILinAl linAl;
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Passed as the last argument of every LogisticFunction call, so changing it reshapes the
    /// lower and upper tails alike.
    /// </summary>
    private const double ParameterK = 0.3;

    /// <summary>
    /// Initializes a new instance of the <see cref="TrendService"/> class.
    /// </summary>
    /// <param name="variousFunctions">The various functions.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="linAl">The linear algebra functions.</param>
    public TrendService(IVariousFunctions variousFunctions, IColibriLoggerSingleton logger, ILinAl linAl)
    {
        this.variousFunctions = variousFunctions;
        this.logger = logger;
        this.linAl = linAl;
    }

    /// <summary>
    /// Builds the different sections for the common color quality borders. 
    /// </summary>
    /// <param name="jobLimitValueTemplates">The job limit value templates.</param>
    /// <returns>A list of limit value templates, each representing a section of the common color quality borders.</returns>
    /// <exception cref="System.ArgumentNullException">jobLimitValueTemplates</exception>
    public List<LimitInnerSection> GetCommonSections(IList<JobLimitValueTemplate> jobLimitValueTemplates)
    {
        if (jobLimitValueTemplates == null)
        {
            throw new ArgumentNullException(nameof(jobLimitValueTemplates));
        }

        var result = new List<LimitInnerSection>();
        var sortedValues = jobLimitValueTemplates.OrderBy(i => i.Index).ToList();

        // Each index is added at both ends, after sorting by Index, so indices 1, 2, 3 become [3,
        // 2, 1, 1, 2, 3]. The list therefore holds twice as many entries as there are templates.
        var orderingIndices = new List<int>();
        foreach (var limitValue in sortedValues)
        {
            orderingIndices.Add(limitValue.Index);
            orderingIndices.Insert(0, limitValue.Index);
        }

        // One more value than there are mirrored entries is requested between 3 and -3, so
        // consecutive values bound one section per entry.
        var values = linAl.LinSpace(3, -3, orderingIndices.Count + 1);
        // The first section is added here and the loop adds the rest. Each section is tagged with
        // the absolute value of its mirrored index.
        result.Add(new LimitInnerSection(values[0], values[1], 
            Math.Abs(orderingIndices[0])));
        for (var i = 1; i < values.Length - 1; i++)
        {
            result.Add(new LimitInnerSection(values[i], values[i + 1], Math.Abs(orderingIndices[i])));
        }

        return result;
    }

    public List<LimitInnerSection> GetSections(IJobLimit jobLimit)
    {
        if (jobLimit == null)
        {
            throw new ArgumentNullException(nameof(jobLimit));
        }

        var result = new List<LimitInnerSection>();
        // Sections run from the top down, and the first covers everything above the upper limit.
        result.Add(new LimitInnerSection(double.PositiveInfinity, jobLimit.UpperLimitValue,
            jobLimit.AboveUpperLimitIndex));

        // Additional values are used in the order GetAdditionalLimitValues returns them, with no
        // sorting here. Each section runs from one value to the next.
        var sortedValues = jobLimit.GetAdditionalLimitValues().ToList();
        if (sortedValues.Count == 0)
        {
            result.Add(new LimitInnerSection(jobLimit.UpperLimitValue, double.NegativeInfinity,
                jobLimit.BelowUpperLimitIndex));
            return result;
        }

        // For example, upper 5 with additional values 3 (index 1) and 1 (index 2) yields
        // (+infinity, 5, below-index above), (5, 3, BelowUpperLimitIndex), (3, 1, 1) and (1,
        // -infinity, 2). There are always two more sections than additional values.
        var current = sortedValues[0];
        result.Add(new LimitInnerSection(jobLimit.UpperLimitValue, current.Value,
            jobLimit.BelowUpperLimitIndex));
        for (var i = 0; i < sortedValues.Count - 1; i++)
        {
            var first = sortedValues[i];
            var second = sortedValues[i + 1];
            result.Add(new LimitInnerSection(first.Value, second.Value, first.Index));
        }

        var last = sortedValues[^1];
        result.Add(new LimitInnerSection(last.Value, double.NegativeInfinity, last.Index));
        return result;
    }

    /// <summary>
    /// Gets the map jagged values.
    /// </summary>
    /// <param name="xData">The x data.</param>
    /// <param name="yData">The y data.</param>
    /// <param name="limitValueTemplates">The limit value templates.</param>
    /// <param name="jobLimits">The job limit.</param>
    /// <returns>The mapped copy of the y data and the border range of each curve.</returns>
    public Tuple<double[][], LimitBorderRange[]> CreateTrend(double[][] xData, double[][] yData, 
        IEnumerable<ILimitValueTemplate> limitValueTemplates, IEnumerable<IJobLimit> jobLimits)
    {
        // Null template or job limit sequences throw ArgumentNullException from LINQ here, before
        // CheckInput runs. The sorted templates are only handed to CheckInput.
        var sortedLimitValueTemplates = limitValueTemplates.OrderBy(i => i.Index).ToArray();
        var jobLimitsArray = jobLimits.ToArray();
        // xData is only checked for having as many curves as yData and plays no part in the
        // mapping.
        CheckInput(xData, yData, sortedLimitValueTemplates, jobLimitsArray);
        var copy = GenericJaggedArrayHelper.Copy(yData);
        var borders = new LimitBorderRange[jobLimitsArray.Length];

        // A null identifier makes the switch below fall to its default branch.
        var jobLimitsIdentifiers = new LimitIdentifier[jobLimitsArray.Length];
        for (var i = 0; i < jobLimitsArray.Length; i++)
        {
            jobLimitsIdentifiers[i] = LimitIdentifier.FromAttributeType(jobLimitsArray[i].AttributeTypeOid);
        }
        
        // Curves and limits are paired by position. When there are more limits than curves, the
        // remaining border entries stay null, and extra curves are returned as copied.
        for (var i = 0; i < yData.Length && i < jobLimitsArray.Length; i++)
        {
            var thresholds = jobLimitsArray[i].GetAllLimitValues();
            
            var requestedIdentifier = jobLimitsIdentifiers[i];
            // Gloss limits use 0 as the lowest common value and all others use -3. The top is 3 in
            // both cases.
            var commonValueForMinThreshold = requestedIdentifier?.LimitType switch {
                LimitType.GLOSS => 0,
                _ => -3
            };
            var limitBorderRange = new LimitBorderRange(thresholds, commonValueForMinThreshold, 3);
            MapToDefaultLimitInline(limitBorderRange, copy[i]);
            borders[i] = limitBorderRange;
        }       

        return new Tuple<double[][], LimitBorderRange[]>(copy, borders);
    }

    public double[][] FillPrognosisIntoLastYData(double[][] yData)
    {
        // Only the final slot of each curve changes in the result. The input's final slot is never
        // read, because the prognosis replaces it.
        var result = GenericJaggedArrayHelper.Copy(yData);
        for (var i = 0; i < yData.Length; i++)
        {
            // A curve needs at least two values: the final slot to fill and the latest measurement
            // just before it. With two or three values, the latest measurement is copied into the
            // slot unchanged.
            var lastIndex = yData[i].Length - 1;
            // Skipping if the data range is only 1
            if (lastIndex > 0)
            {
                var last = yData[i][lastIndex - 1];
                var prognosis = last;
                if (lastIndex >= 3)
                {
                    var lastNegativePrognosis = yData[i][lastIndex - 2];
                    var lastPositivePrognosis = yData[i][lastIndex - 3];

                    // The base is 0.8 times whichever of lastNegativePrognosis and
                    // lastPositivePrognosis lies strictly between the other one and last, checked
                    // in that order. Otherwise it is 0.8 times last.
                    if ((lastNegativePrognosis > lastPositivePrognosis && lastNegativePrognosis < last) ||
                        (lastNegativePrognosis < lastPositivePrognosis && lastNegativePrognosis > last))
                    {
                        prognosis = 0.8 * lastNegativePrognosis;
                    }
                    else if ((lastPositivePrognosis > lastNegativePrognosis && lastPositivePrognosis < last) ||
                             (lastPositivePrognosis < lastNegativePrognosis && lastPositivePrognosis > last))
                    {
                        prognosis = 0.8 * lastPositivePrognosis;
                    }
                    else
                    {
                        prognosis = 0.8 * last;
                    }

                    // For example, measurements 1, 2, 3 before the slot give a base of 0.8 × 2 =
                    // 1.6, because 2 lies between 1 and 3. Adding 0.6 and 0.15 × (3 − 2) gives a
                    // prognosis of 2.35.
                    prognosis += 0.2 * last; //add a fifth of the last measurement value
                    prognosis += 0.15 * (last - lastNegativePrognosis);

                    logger.DebugFormat("FillPrognosisIntoLastYData >=3 {0}", prognosis);
                }

                result[i][lastIndex] = prognosis;
                logger.DebugFormat("FillPrognosisIntoLastYData: {0}", prognosis);
            }
            else
            {
                // Curves with zero or one value keep their copied contents and only produce a
                // warning, which logs lastIndex (-1 or 0).
                logger.WarnFormat("FillPrognosisIntoLastYData no data for prognosis! curve index: {0}; value count: {1}", i,
                    lastIndex);
            }
        }

        return result;
    }

    private static void CheckInput(IReadOnlyCollection<double[]> xData, IReadOnlyCollection<double[]> yData,
                                   ILimitValueTemplate[] limitValueTemplates,
                                   IJobLimit[] jobLimits)
    {
        // Every check throws ArgumentException, including the null check. The curves are compared
        // only by count, not by their inner lengths.
        if (xData == null || yData == null || limitValueTemplates == null || jobLimits == null)
        {
            throw new ArgumentException("xData and/or yData and/or limits and/or jobLimit are null.");
        }

        if (xData.Count != yData.Count)
        {
            throw new ArgumentException("xData and yData and limits do not contain the matching number of data sets: " + xData.Count + " vs. " + yData.Count);
        }

        if (limitValueTemplates.Length < 1)
        {
            throw new ArgumentException("limitValueTemplates.Length < 1" + limitValueTemplates.Length);
        }

        if (jobLimits.Length < 1)
        {
            throw new ArgumentException("jobLimits.Length < 1" + jobLimits.Length);
        }
    }

    private void MapToDefaultLimitInline(LimitBorderRange limitBorderRange, double[] data)
    {
        // Each point is replaced on its own. If MapPoint throws partway through, the earlier
        // points are already rewritten.
        for (var pointIndex = 0; pointIndex < data.Length; pointIndex++)
        {
            var dataPoint = data[pointIndex];
            var replacementValue = MapPoint(limitBorderRange, dataPoint);
            data[pointIndex] = replacementValue;
        }
    }

    private double MapPoint(LimitBorderRange limitBorderRange, double dataPoint)
    {
        // The checks below treat the first border item as holding the lowest threshold and the
        // last item as holding the highest. An empty range makes First throw
        // InvalidOperationException.
        var linBorderItems = limitBorderRange.ToArray();
        var firstLimitBorderItem = linBorderItems.First();
        var lastLimitBorderItem = linBorderItems.Last();

        // A point exactly on the first threshold is not below it, so it moves on to the upper
        // check or the linear search.
        if (dataPoint < firstLimitBorderItem.LimitThreshold)
        {
            return MapLogisticLower(limitBorderRange.CommonMin, firstLimitBorderItem.CommonThreshold,
                firstLimitBorderItem.LimitThreshold, dataPoint);
        }

        // The upper tail includes the last threshold itself, so a point equal to it goes through
        // the logistic function rather than MapLinear.
        if (dataPoint >= lastLimitBorderItem.LimitThreshold)
        {
            return MapLogisticUpper(limitBorderRange.CommonMax, lastLimitBorderItem.CommonThreshold,
                lastLimitBorderItem.LimitThreshold, dataPoint);
        }

        for (var borderIndex = 0; borderIndex < linBorderItems.Length - 1; borderIndex++)
        {
            var thisLimitBorderItem = linBorderItems[borderIndex];
            var thisLimitThreshold = thisLimitBorderItem.LimitThreshold;
            var nextLimitBorderItem = linBorderItems[borderIndex + 1];
            var nextLimitThreshold = nextLimitBorderItem.LimitThreshold;

            // Each bracket is half-open, [this, next), so a point on a threshold belongs to the
            // bracket that starts there. NaN fails every comparison, skips all brackets and is
            // returned below.
            if (dataPoint < thisLimitThreshold || !(dataPoint < nextLimitThreshold))
            {
                continue;
            }

            // For example, thresholds 10 and 20 with common values 0 and 1 map 15 to 0.5.
            return MapLinear(thisLimitBorderItem.CommonThreshold, nextLimitBorderItem.CommonThreshold,
                thisLimitThreshold, nextLimitThreshold, dataPoint);
        }

        if (double.IsNaN(dataPoint))
        {
            return double.NaN;
        }

        // Reached only when no bracket holds a non-NaN point, as happens with thresholds that are
        // not ascending.
        throw new ArgumentOutOfRangeException(
            $"Could not find data point '{dataPoint}' inside limitBorderRange '{limitBorderRange}'.");
    }

    private static double MapLinear(double commonLower, double commonUpper, double specificLower,
                                    double specificUpper, double value)
    {
        // The position within the specific bounds is rescaled between the common bounds. When both
        // specific bounds are equal, the raw difference is used instead of dividing by zero.
        var specificDelta = !specificUpper.Equals(specificLower)
            ? (value - specificLower) / (specificUpper - specificLower) : (value - specificLower);
        return commonLower + specificDelta * (commonUpper - commonLower);
    }

    private double MapLogisticUpper(double lowerInner, double upper, double x0, double value)
    {
        // The result is lowerInner moved by (f − 0.5) × (upper − lowerInner), where f is
        // LogisticFunction at value with x0 as its second argument, so an f of 0.5 returns
        // lowerInner exactly. MapPoint passes CommonMax as lowerInner and the last item's common
        // value as upper.
        return lowerInner + (variousFunctions.LogisticFunction(value, x0, 1, ParameterK) - 0.5) * (upper - lowerInner);
    }

    private double MapLogisticLower(double lower, double upperInner, double x0, double value)
    {
        // Anchored at upperInner, so an f of 0.5 returns upperInner, and the step is scaled by
        // (upperInner − lower), with CommonMin passed as lower.
        return upperInner + (variousFunctions.LogisticFunction(value, x0, 1, ParameterK) - 0.5) * (upperInner - lower);
    }

    /// <summary>
    /// Class InternaILimitValueTemplate.
    /// Implements the <see cref="ILimitValueTemplate" />
    /// </summary>
    /// <seealso cref="ILimitValueTemplate" />
    internal class InternaILimitValueTemplate : ILimitValueTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternaILimitValueTemplate" /> class.
        /// </summary>
        /// <param name="limitValueTemplate">The limit value template.</param>
        /// <param name="commonValue">The common value.</param>
        public InternaILimitValueTemplate(ILimitValueTemplate limitValueTemplate, double commonValue) : this(
            limitValueTemplate.Name,
            limitValueTemplate.Color, limitValueTemplate.Index, commonValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternaILimitValueTemplate" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="color">The color.</param>
        /// <param name="index">The index.</param>
        /// <param name="commonValue">The common value.</param>
        public InternaILimitValueTemplate(string name, string color, int index, double commonValue)
        {
            Name = name;
            Color = color;
            Index = index;
            CommonValue = commonValue;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <value>The color.</value>
        public string Color { get; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public double CommonValue { get; }
    }

}
