/*
 * Decides whether a job's limit template must be replaced, and replaces it.
 * IsLimitTemplateAdjustmentRequired reads the resolved limit preference from the template data and
 * reports true only for OnlyUseTargetLimits. AdjustLimitTemplate performs no check of its own, so
 * callers ask first.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DomainMethods.ColorQualityAggregate.Jobs;

public class TemplateDataAdjuster
{
	private readonly IColibriLoggerSingleton       logger;
	private readonly IJobLimitTemplateFactory      jobLimitTemplateFactory;
	private readonly IJobLimitValueTemplateFactory jobLimitValueTemplateFactory;

	public TemplateDataAdjuster(IColibriLoggerSingleton logger, IJobLimitTemplateFactory jobLimitTemplateFactory, IJobLimitValueTemplateFactory jobLimitValueTemplateFactory)
	{
		this.logger                     = logger;
		this.jobLimitTemplateFactory    = jobLimitTemplateFactory;
		this.jobLimitValueTemplateFactory = jobLimitValueTemplateFactory;
	}

	public bool IsLimitTemplateAdjustmentRequired(JobSettings jobSettings)
	{
		var limitPreference = jobSettings.TemplateData.GetLimitPreference();
		// An unset preference is resolved by GetLimitPreference, so a null in the template data
		// needs no handling here.
		return limitPreference == ColorQualityLimitPreference.OnlyUseTargetLimits;
	}

	public void AdjustLimitTemplate(JobSettings jobSettings, CancellationToken ct = default)
	{
		logger.InfoFormat("We are in the case where we want to override the limit template and use the passed/borderline/failed for standards.");

		// The value factory builds passed/borderline/failed values, the template factory wraps
		// them, and the result replaces any limit template held before.
		jobSettings.LimitTemplate = jobLimitTemplateFactory.Create(jobLimitValueTemplateFactory.CreatePassedBorderlineFailed());

		logger.InfoFormat("Limit template changed.");
	}
}
