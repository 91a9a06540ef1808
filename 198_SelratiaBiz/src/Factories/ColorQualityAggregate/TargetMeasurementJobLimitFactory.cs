/*
 * Builds TargetMeasurementJobLimit entities by copying the limit settings of existing job limits
 * and attaching each copy to a given job measurement evaluation. Both public Create overloads cast
 * their input to AbstractJobLimit and hand it to one private overload. That overload reads the
 * shared limit members and passes them to CreateInternal, which makes a fresh entity through the
 * base factory, fills it with AbstractJobLimitFactoryInternal.Copy and builds its additional limit
 * values with the injected job limit value factory. The evaluation is set only after the copy is
 * complete.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
#pragma warning disable CS0618

namespace Selratia.Biz.Factories.ColorQualityAggregate;

[Obsolete("CQP-321 target limits are now stored on the JobCondition")]
public class TargetMeasurementJobLimitFactory : EntityFactoryBase<TargetMeasurementJobLimit>, ITargetMeasurementJobLimitFactory
{
	/// <summary>
	/// Builds the additional limit values collection that is passed into each new limit.
	/// </summary>
	private readonly IJobLimitValueFactory jobLimitValueFactory;

	public TargetMeasurementJobLimitFactory(IJobLimitValueFactory jobLimitValueFactory)
	{
		this.jobLimitValueFactory = jobLimitValueFactory;
	}

	/// <inheritdoc/>
	public List<TargetMeasurementJobLimit> Create(JobMeasurementEvaluation jobMeasurementEvaluation,
		IEnumerable<TargetMeasurementJobLimit> targetMeasurementJobLimits)
	{
		// Both arguments are checked before any work starts; the elements of the sequence are not
		// checked one by one.
		Check.ArgumentNullCheck(jobMeasurementEvaluation, nameof(jobMeasurementEvaluation), nameof(Create));
		Check.ArgumentNullCheck(targetMeasurementJobLimits, nameof(targetMeasurementJobLimits), nameof(Create));

		var jobLimits = new List<TargetMeasurementJobLimit>();

		// One copy is made per input, kept in input order, so an empty sequence gives an empty
		// list.
		foreach (var targetMeasurementJobLimit in targetMeasurementJobLimits)
		{
			// The cast selects the private AbstractJobLimit overload, so every source type goes
			// through the same copy path.
			jobLimits.Add(Create(jobMeasurementEvaluation, (AbstractJobLimit)targetMeasurementJobLimit));
		}

		return jobLimits;
	}
	
	/// <inheritdoc/>
	public TargetMeasurementJobLimit Create(JobMeasurementEvaluation jobMeasurementEvaluation,
		JobLimit jobLimit)
	{
		// This overload has no null check of its own, so a null jobLimit fails only when the
		// private overload reads its properties.
		return Create(jobMeasurementEvaluation, (AbstractJobLimit)jobLimit);
	}

	private TargetMeasurementJobLimit Create(JobMeasurementEvaluation jobMeasurementEvaluation,
		AbstractJobLimit jobLimit)
	{
		var targetMeasurementJobLimit = CreateInternal(jobLimit.AttributeType,
			jobLimit.UpperLimitValue,
			jobLimit.AboveUpperLimitIndex,
			jobLimit.BelowUpperLimitIndex,
			jobLimit.AboveUpperLimitScoringParameter,
			jobLimit.BelowUpperLimitScoringParameter,
			jobLimit.Active,
			jobLimit.IsAbsolute,
			jobLimit.CustomAttribute,
			jobLimit.LimitExtension,
			jobLimit.AdditionalLimitValues);
		// The evaluation is attached after Copy has run, so the new limit points at the given
		// evaluation.
		targetMeasurementJobLimit.SetMeasurementEvaluation(jobMeasurementEvaluation);

		return targetMeasurementJobLimit;
	}

	private TargetMeasurementJobLimit CreateInternal(AttributeType attributeType,
		double upperLimitValue,
		int aboveUpperLimitIndex,
		int belowUpperLimitIndex,
		double aboveUpperLimitScoringParameter,
		double belowUpperLimitScoringParameter,
		bool active,
		bool isAbsolute,
		CustomAttribute customAttribute,
		JobLimitExtension jobLimitExtension,
		IReadOnlyCollection<JobLimitValue> additionalLimitValues
	)
	{
		// The base factory's parameterless Create supplies the empty entity that Copy then fills.
		var limit = Create();

		AbstractJobLimitFactoryInternal.Copy(limit, attributeType, upperLimitValue, aboveUpperLimitIndex, belowUpperLimitIndex,
			aboveUpperLimitScoringParameter,
			belowUpperLimitScoringParameter,
			active, isAbsolute, customAttribute, jobLimitExtension, jobLimitValueFactory.Create(additionalLimitValues));

		return limit;
	}
}
