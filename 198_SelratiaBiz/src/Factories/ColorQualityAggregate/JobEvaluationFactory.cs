/*
 * Creates a JobEvaluation for a color quality from a job condition. It takes over that condition's
 * evaluations and facts, records the oids of both parents, and copies the aperture, filter type
 * and bandpass-corrected state.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobEvaluationFactory : IJobEvaluationFactory
{
	public JobEvaluation Create(ColorQuality colorQuality, JobCondition condition)
	{
		ArgumentNullException.ThrowIfNull(colorQuality, "colorQuality");
		ArgumentNullException.ThrowIfNull(condition, "condition");
		JobEvaluation jobEvaluation = new JobEvaluation();
		jobEvaluation.TakeOverEvaluations(condition);
		jobEvaluation.TakeOverFacts(condition);
		// Both the condition oid and the color-quality object with its oid are stored, which links
		// the evaluation to both parents.
		jobEvaluation.ConditionOid = condition.Oid;
		jobEvaluation.ColorQuality = colorQuality;
		jobEvaluation.ColorQualityOid = colorQuality.Oid;
		jobEvaluation.Aperture = condition.Aperture;
		jobEvaluation.ColorQualityFilterType = condition.ColorQualityFilterType;
		jobEvaluation.BandpassCorrectedState = condition.BandpassCorrectedState;
		return jobEvaluation;
	}
}
