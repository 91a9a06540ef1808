/*
 * Models a whitebase sample whose Standards collection is marked as a reverse navigation and is
 * created empty on first access.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public class Whitebase : AbstractSample
{
    [ReverseNavigationProperty(PropertyAlias = "Stds")]
    public virtual ManualTrackingCollection<Standard> Standards => standards ??= [];

    private ManualTrackingCollection<Standard>? standards;
}
