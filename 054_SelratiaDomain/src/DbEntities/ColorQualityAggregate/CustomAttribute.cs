/*
 * Persisted model entity describing a named, formula-based attribute attached to a job limit, with
 * a data type and a kind. Every property is stored through SetValuePersistent. The tracking
 * methods match those of the other deletable entities in this aggregate.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class CustomAttribute : ModelBase, ICustomAttribute, IDeletable
{
    private AbstractJobLimit abstractJobLimit;

    /// <summary>
    /// Name and formula start as null, not as empty strings, until they are assigned.
    /// </summary>
    private string name;
    private string formula;
    private CustomAttributeEnums.CustomAttributeDataTypeEnum dataType;
    private CustomAttributeEnums.CustomAttributeTypeEnum type;

    [ModelProperty(PropertyAlias = "QcLi")]
    public AbstractJobLimit AbstractJobLimit
    {
        get => abstractJobLimit;
        set => SetValuePersistent(ref abstractJobLimit, value);
    }

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value);
    }

    [ModelProperty(PropertyAlias = "Fo")]
    public string Formula
    {
        get => formula;
        set => SetValuePersistent(ref formula, value);
    }

    [ModelProperty(PropertyAlias = "DaTy")]
    public CustomAttributeEnums.CustomAttributeDataTypeEnum DataType
    {
        get => dataType;
        set => SetValuePersistent(ref dataType, value);
    }

    [ModelProperty(PropertyAlias = "Ty")]
    public CustomAttributeEnums.CustomAttributeTypeEnum Type
    {
        get => type;
        set => SetValuePersistent(ref type, value);
    }

    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }

    public void CreateNewGuids(Guid newParentOid, bool setTrackingStateAdded)
    {
        // The passed Guid becomes this entity's own Oid; setTrackingStateAdded decides whether the
        // entity is then marked as added.
        Oid = newParentOid;
        if (setTrackingStateAdded) TrackingState = TrackingState.Added;
    }
}
