/*
 * Builds a JobLimit from a limit template's indices and a tolerance's upper and lower value for
 * each index. CreateLimit uses a one-sided build for Target limits and a two-sided build for all
 * others. Both builds walk the sorted indices from highest to lowest. The top two indices create
 * the limit, and each further index adds an upper value forced strictly below the previous one.
 * The two-sided build then walks again over the lower values, forces them strictly upward, and
 * appends them in reverse order with their indices shifted by one.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Domain.Constants;
using System.Linq;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
	public class JobLimitCreationService
	{
		private readonly IJobLimitFactory jobLimitFactory;
		private readonly IJobLimitValueFactory jobLimitValueFactory;
		private readonly IColibriLoggerSingleton logger;

		public JobLimitCreationService(IJobLimitFactory jobLimitFactory, IJobLimitValueFactory jobLimitValueFactory, IColibriLoggerSingleton logger)
		{
			this.jobLimitFactory = jobLimitFactory;
			this.jobLimitValueFactory = jobLimitValueFactory;
			this.logger = logger;
		}

		/// <summary>
		/// Finite bounds of ±1000 used in place of infinite or missing tolerance values.
		/// </summary>
		private const double PositiveInfinity = 1000;

		private const double NegativeInfinity = -1000;

		public JobLimit CreateLimit(JobLimitTemplate settingsLimitTemplate, LimitIdentifier limitIdentifier, int sortOrderCounter, IAssessmentTolerance assessmentTolerance)
		{
			if (limitIdentifier.LimitType == LimitType.Target)
			{
				return CreateOnlyPositiveLimit(settingsLimitTemplate, limitIdentifier, sortOrderCounter, assessmentTolerance);
			}

			return CreatePositiveAndNegativeLimit(settingsLimitTemplate, limitIdentifier, sortOrderCounter, assessmentTolerance);
		}

		private JobLimit CreatePositiveAndNegativeLimit(JobLimitTemplate settingsLimitTemplate, LimitIdentifier limitIdentifier, int sortOrderCounter, IAssessmentTolerance assessmentTolerance)
		{
			// Template indices are sorted ascending, and the loops below walk them from the end.
			var indices = settingsLimitTemplate.TemplateValues
				.Select(i => i.Index)
				.OrderBy(i => i)
				.ToArray();
			var indexToUpperLower = CreateIndexToUpperLowerMap(assessmentTolerance);

			JobLimit? jobLimit = null;
			double lastValue = double.NaN;
			for (var i = indices.Length - 1; i >= 0; i--)
			{
				var currentIndex = indices[i];

				if (jobLimit == null)
				{
					// First element in iteration
					var queueMiddle = indices.Take(indices.Length - 1).Last() /* SkipLast(1): not on netstandard2.0 */;
					// The second-highest index is consumed together with the highest, so the next
					// pass continues from the third-highest.
					i--;

					// The highest index's upper value, or 1000 when absent, serves only as the
					// fallback for the second-highest index.
					lastValue = indexToUpperLower.TryGetValue(currentIndex, out var minMax) ? minMax.Item1 : PositiveInfinity;
					ReplaceWithInfinity(ref lastValue);
					var queueIndexValue = indexToUpperLower.TryGetValue(queueMiddle, out var tuple) ? tuple.Item1 : lastValue;
					ReplaceWithInfinity(ref queueIndexValue);
					// The limit is created with the second-highest index's upper value and spans
					// the highest and second-highest indices.
					jobLimit = jobLimitFactory.CreateTargetLimit(limitIdentifier, sortOrderCounter, queueIndexValue, currentIndex, queueMiddle, 0, 0, active: true, isAbsolute: false, customAttribute: null, jobLimitExtension: null, targetMeasurementOid: null, additionalLimitValues: null!);
					lastValue = queueIndexValue;
					continue;
				}

				// Next element in iteration

				double currentValue = indexToUpperLower.TryGetValue(currentIndex, out var value) ? value.Item1 : lastValue;

				// Upper values must fall strictly, so a missing, equal, larger, NaN or infinite
				// value becomes the last value minus 1e-7. Example: uppers 3, 3 and 2 for the
				// second, third and fourth highest indices give 3, 3 - 1e-7 and 2.
				if (Math.Abs(currentValue - lastValue) < 1e-7 || double.IsNaN(currentValue) || currentValue > lastValue || double.IsInfinity(currentValue))
				{
					currentValue = lastValue - 1e-7;
				}

				var jobLimitValue = jobLimitValueFactory.Create(currentValue, stepPercentage: i, index: currentIndex, scoringParameter: 0);
				jobLimit.AddAdditionalLimitValue(jobLimitValue);
				lastValue = currentValue;
			}

			if (jobLimit == null)
			{
				throw new Exception("job limit was not created.");
			}

			// Lower values start from the highest index's lower value, or -1000 when absent, and
			// each later value must rise strictly, so a missing, equal, smaller or NaN value
			// becomes the last value plus 1e-7.
			lastValue = indexToUpperLower.TryGetValue(indices.Max(), out var minMaxValue) ? minMaxValue.Item2 : NegativeInfinity;

			// Lower values are collected from the highest index down and then added in reverse, so
			// they follow in ascending index order after the upper values.
			var valueQueue = new Queue<JobLimitValue>();
			// Starts at the second-highest index, because the highest one only supplies the
			// starting value.
			for (var i = indices.Length - 2; i >= 0; i--)
			{
				var index = indices[i];

				double currentValue = indexToUpperLower.TryGetValue(index, out var value) ? value.Item2 : lastValue;

				if (Math.Abs(currentValue - lastValue) < 1e-7 || double.IsNaN(currentValue) || currentValue < lastValue)
				{
					currentValue = lastValue + 1e-7;
				}

				var jobLimitValue = jobLimitValueFactory.Create(currentValue, stepPercentage: index, index: index, scoringParameter: 0);
				valueQueue.Enqueue(jobLimitValue);
				lastValue = currentValue;
			}

			foreach (var jobLimitValue in valueQueue.Reverse())
			{
				jobLimitValue.Index += 1;
				jobLimit.AddAdditionalLimitValue(jobLimitValue);
			}

			var values = jobLimit.GetAllLimitValues();

			logger.DebugFormat("double-sided JobLimit with '{0}' values created, containing '{1}'.", values.Count, string.Concat(values.Select(i => i + ";")));

			return jobLimit;
		}

		private JobLimit CreateOnlyPositiveLimit(JobLimitTemplate settingsLimitTemplate, LimitIdentifier limitIdentifier, int sortOrderCounter, IAssessmentTolerance assessmentTolerance)
		{
			var indexToUpperLower = CreateIndexToUpperLowerMap(assessmentTolerance);
			// Without any tolerance entries, no limit is built: a warning is logged and null is
			// returned.
			if (indexToUpperLower.Count == 0)
			{
				logger.WarnFormat("No tolerance values defined for limit '{0}'.", assessmentTolerance.ToleranceAttributeOid);
				return null;
			}

			var indices = settingsLimitTemplate.TemplateValues
				.Select(i => i.Index)
				.OrderBy(i => i)
				.ToArray();

			double lastValue = double.NaN;
			JobLimit? jobLimit = null;

			for (var i = indices.Length - 1; i >= 0; i--)
			{
				var currentIndex = indices[i];

				if (jobLimit == null)
				{
					// First element in iteration
					var queueMiddle = indices.Take(indices.Length - 1).Last() /* SkipLast(1): not on netstandard2.0 */;
					i--;

					lastValue = indexToUpperLower.TryGetValue(currentIndex, out var minMax) ? minMax.Item1 : PositiveInfinity;
					ReplaceWithInfinity(ref lastValue);
					var queueIndexValue = indexToUpperLower.TryGetValue(queueMiddle, out var tuple) ? tuple.Item1 : lastValue;
					ReplaceWithInfinity(ref queueIndexValue);
					jobLimit = jobLimitFactory.CreateTargetLimit(limitIdentifier, sortOrderCounter, queueIndexValue, currentIndex, queueMiddle, 0, 0, active: true, isAbsolute: false, customAttribute: null, jobLimitExtension: null, targetMeasurementOid: null, additionalLimitValues: null!);
					lastValue = queueIndexValue;
					continue;
				}

				// Next element in iteration
				double currentValue = indexToUpperLower.TryGetValue(currentIndex, out var value) ? value.Item1 : lastValue;

				// Same strictly falling rule as the two-sided build; here the loop position is
				// also passed as the scoring parameter.
				if (Math.Abs(currentValue - lastValue) < 1e-7 || double.IsNaN(currentValue) || currentValue > lastValue || double.IsInfinity(currentValue))
				{
					currentValue = lastValue - 1e-7;
				}

				var jobLimitValue = jobLimitValueFactory.Create(currentValue, stepPercentage: i, index: currentIndex, scoringParameter: i);
				jobLimit!.AddAdditionalLimitValue(jobLimitValue);
				lastValue = currentValue;
			}

			if (jobLimit == null)
			{
				throw new Exception("No job limit created.");
			}

			var values = jobLimit.GetAllLimitValues();

			logger.DebugFormat("only-positive JobLimit with '{0}' values created, containing '{1}'.", values.Count, string.Concat(values.Select(i => i + ";")));

			return jobLimit;
		}

		/// <summary>
		/// Maps each tolerance index to (upper, lower); Dictionary.Add throws if two limits share
		/// an index.
		/// </summary>
		private static Dictionary<int, Tuple<double, double>> CreateIndexToUpperLowerMap(IAssessmentTolerance assessmentTolerance)
		{
			var indexToUpperLower = new Dictionary<int, Tuple<double, double>>();
			foreach (var assessmentToleranceLimit in assessmentTolerance.Limits)
			{
				indexToUpperLower.Add(assessmentToleranceLimit.Index, new Tuple<double, double>(assessmentToleranceLimit.Upper, assessmentToleranceLimit.Lower));
			}
			return indexToUpperLower;
		}

		/// <summary>
		/// Clamps positive and negative infinity to ±1000; NaN and finite values pass through
		/// unchanged.
		/// </summary>
		private void ReplaceWithInfinity(ref double value)
		{
			if (double.IsPositiveInfinity(value))
			{
				value = PositiveInfinity;
			}
			else if (double.IsNegativeInfinity(value))
			{
				value = NegativeInfinity;
			}
		}
	}
}
