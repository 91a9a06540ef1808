/*
 * Links one enumeration entry to one user group by their two Oids. Deletion only sets the tracking
 * state.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.CustomProperties;

public class PropertyEnumerationUserGroup : ModelBase, IDeletable, IDeletableRootEntity, IReadOnlyPropertyEnumerationUserGroup
{
    [ModelProperty(PropertyAlias = "PrEnOi")]
    public Guid PropertyEnumerationOid
    {
        get => this.propertyEnumerationOid;
        set => this.SetValuePersistent(ref this.propertyEnumerationOid, value);
    }

    [ModelProperty(PropertyAlias = "UsGrOi")]
    public Guid UserGroupOid
    {
        get => this.userGroupOid;
        set => this.SetValuePersistent(ref this.userGroupOid, value);
    }

    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// Both deleted-item hooks do nothing, because this row holds no child items.
    /// </summary>
    public void AddDeletedItems()
    {
    }

    public void ClearAllDeletedItemsAfterSuccessfulSave()
    {
    }

    private Guid propertyEnumerationOid;
    private Guid userGroupOid;
}
