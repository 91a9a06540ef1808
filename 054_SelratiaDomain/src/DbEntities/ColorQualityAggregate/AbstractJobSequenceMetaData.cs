using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public abstract class AbstractJobSequenceMetaData : ModelBase, ICloneableDetailEntity
{
    /// <summary>
    /// Gives the metadata a new sequential Guid; the tracking state is left unchanged unless
    /// setTrackingStateAdded is true.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();

        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    /// <summary>
    /// The metadata holds no links to records outside the job; derived metadata may hide this.
    /// </summary>
    public void UncoupleItemsForExport()
    {
    }
}
