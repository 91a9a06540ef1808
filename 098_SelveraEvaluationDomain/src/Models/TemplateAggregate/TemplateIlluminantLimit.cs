/*
 * Groups limit configurations under one illuminant/observer choice; the public constructor takes a
 * caller-supplied list, while the private one takes an explicit id.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public class TemplateIlluminantLimit : DomainEntity<Guid>
{
    public IlluminantObserverEnum IlluminantObserver { get; private set; }
    public List<TemplateIlluminantLimitConfiguration> LimitConfigurations { get; private set; }

    /// <summary>
    /// Passes Guid.Empty as the id rather than generating one.
    /// </summary>
    public TemplateIlluminantLimit(IlluminantObserverEnum illuminantObserver,
        List<TemplateIlluminantLimitConfiguration> limitConfigurations) : base(Guid.Empty)
    {
        IlluminantObserver = illuminantObserver;
        LimitConfigurations = limitConfigurations;
    }

    private TemplateIlluminantLimit(Guid id, IlluminantObserverEnum illuminantObserver) : base(id)
    {
        IlluminantObserver = illuminantObserver;
        // The list starts empty, not null, so callers can add to it directly.
        LimitConfigurations = [];
    }
}
