using Selratia.CustomProperties.Domain.ValueTypes;
using Selratia.Framework.SequentialGuids;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models;

/// <summary>
/// Project value for groups not granted access to the enumeration.
/// </summary>
public class PropertyEnumerationUserGroup
{
    /// <summary>
    /// Property enumeration user group OID. 
    /// </summary>
    public Guid Oid { get; set; }

    /// <summary>
    /// Property enumeration OID.
    /// </summary>
    public Guid PropertyEnumerationOid { get; set; }

    /// <summary>
    /// User group OID.
    /// </summary>
    public Guid UserGroupOid { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyEnumerationUserGroup" /> class from exist values (Database).
    /// </summary>
    /// <param name="oid">Database OID</param>
    /// <param name="propertyEnumerationOid">Property enumeration type OID.</param>
    /// <param name="userGroupOid">User group OID.</param>
    public PropertyEnumerationUserGroup(Guid oid, Guid propertyEnumerationOid, Guid userGroupOid)
    {
        // Every row holds a group denied access to the enumeration, so adding a row takes access
        // away rather than granting it.
        Oid = oid;
        PropertyEnumerationOid = propertyEnumerationOid;
        // The new-value constructor casts the group through NonEmptyGuid first, so a group taken
        // from the domain object is not the empty GUID. The constructor that takes a raw Guid has
        // no such step.
        UserGroupOid = userGroupOid;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyEnumerationUserGroup" /> class from new values (Database).
    /// </summary>
    /// <param name="propertyEnumerationOid">Property enumeration type OID.</param>
    /// <param name="propertyEnumerationGroup">Property enumeration group.</param>
    public PropertyEnumerationUserGroup(Guid propertyEnumerationOid, PropertyEnumerationGroup propertyEnumerationGroup) :
        this(MsSqlServerSequentialGuidCreator.NewGuid(), propertyEnumerationOid, (Guid)(NonEmptyGuid)propertyEnumerationGroup)
    {
    }
}
