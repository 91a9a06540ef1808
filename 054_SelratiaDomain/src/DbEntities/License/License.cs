/*
 * Holds user data for license counting: the user's id and Oid, plus who created and who deleted
 * the user, and when. Every property setter passes its value and property name to
 * SetValuePersistent. Deletion marks only this entity's tracking state, since the class holds no
 * child entities.
 */
using Selratia.Domain.Abstractions;
namespace Selratia.Domain.DbEntities.License;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;
using System;

/// <summary>
/// Object for license handling, count Users in services module
/// </summary>
public class License : ModelBase, IRoot, IDeletable
{
    [ModelProperty(PropertyAlias = "ui")]
    public string UserId
    {
        get => this.userId;
        set => SetValuePersistent(ref this.userId, value, nameof(UserId));
    }

    [ModelProperty(PropertyAlias = "uo")]
    public Guid? UserOid
    {
        get => this.userOid;
        set => SetValuePersistent(ref this.userOid, value, nameof(UserOid));
    }

    /// <summary>
    /// Nullable, so a user record can exist without a known creation date.
    /// </summary>
    [ModelProperty(PropertyAlias = "ucd")]
    public DateTime? UserCreationDate
    {
        get => this.userCreationDate;
        set => SetValuePersistent(ref this.userCreationDate, value, nameof(UserCreationDate));
    }

    [ModelProperty(PropertyAlias = "ucu")]
    public string UserCreationUserId
    {
        get => this.userCreationUserId;
        set => SetValuePersistent(ref this.userCreationUserId, value, nameof(UserCreationUserId));
    }

    /// <summary>
    /// Stays null until a deletion date is assigned.
    /// </summary>
    [ModelProperty(PropertyAlias = "udd")]
    public DateTime? UserDeletionDate
    {
        get => this.userDeletionDate;
        set => SetValuePersistent(ref this.userDeletionDate, value, nameof(UserDeletionDate));
    }

    [ModelProperty(PropertyAlias = "udu")]
    public string UserDeletionUserId
    {
        get => this.userDeletionUserId;
        set => SetValuePersistent(ref this.userDeletionUserId, value, nameof(UserDeletionUserId));
    }

    /// <summary>
    /// Only sets TrackingState to Deleted; UserDeletionDate and UserDeletionUserId are left
    /// unchanged, so callers must set them separately if needed.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }

    private string userId;
    private Guid? userOid;
    private DateTime? userCreationDate;
    private string userCreationUserId;
    private DateTime? userDeletionDate;
    private string userDeletionUserId;
}
