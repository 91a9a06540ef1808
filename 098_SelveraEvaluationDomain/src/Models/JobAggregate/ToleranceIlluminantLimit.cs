/*
 * Pairs one illuminant/observer setting with its limit configurations. Both values are set only
 * through the constructors because the setters are private.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Domain.Models.JobAggregate
{
	[Selratia.Framework.Domain.Attributes.DTO]
	public class ToleranceIlluminantLimit
	{
		public IlluminantObserverEnum IlluminantObserver { get; private set; }

		public List<ToleranceIlluminantLimitConfiguration> LimitConfigurations { get; private set; }

		public ToleranceIlluminantLimit(IlluminantObserverEnum illuminantObserver, List<ToleranceIlluminantLimitConfiguration> limitConfigurations)
		{
			IlluminantObserver = illuminantObserver;
			// The caller's list is stored as-is, so later changes to that list show here.
			LimitConfigurations = limitConfigurations;
		}

		private ToleranceIlluminantLimit(IlluminantObserverEnum illuminantObserver)
		{
			IlluminantObserver = illuminantObserver;
			LimitConfigurations = new List<ToleranceIlluminantLimitConfiguration>();
		}
	}
}
