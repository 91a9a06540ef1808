/*
 * Persisted link from a property type to one user group, stored as two Oids. Deleting it only
 * flags its own tracking state, and its deleted-item hooks are empty.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.CustomProperties;

public class PropertyTypeUserGroup : ModelBase, IDeletable, IDeletableRootEntity, IReadOnlyPropertyTypeUserGroup
{
    private Guid propertyTypeOid;
    private Guid userGroupOid;

    [ModelProperty(PropertyAlias = "PrUsGrOi")]
    public Guid PropertyTypeOid
    {
        get { return propertyTypeOid; }
        set { SetValuePersistent(ref propertyTypeOid, value); }
    }

    [ModelProperty(PropertyAlias = "UsGrOi")]
    public Guid UserGroupOid
    {
        get { return userGroupOid; }
        set { SetValuePersistent(ref userGroupOid, value); }
    }

    public void SetTrackingStateToDeleted()
    {
        // The link has no child items, so nothing else is marked here.
        TrackingState = TrackingState.Deleted;
    }

    public void AddDeletedItems()
    {
    }

    public void ClearAllDeletedItemsAfterSuccessfulSave()
    {
    }
}
