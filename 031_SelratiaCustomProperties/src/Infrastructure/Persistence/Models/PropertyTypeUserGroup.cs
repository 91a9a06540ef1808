using Selratia.CustomProperties.Domain.ValueTypes;
using Selratia.Framework.SequentialGuids;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models;

/// <summary>
///  Project value for groups not granted access to the property type definition.
/// </summary>
public class PropertyTypeUserGroup
{
    /// <summary>
    /// Property type user group OID. 
    /// </summary>
    public Guid Oid { get; set; }

    /// <summary>
    /// Property type OID.
    /// </summary>
    public Guid PropertyTypeOid { get; set; }

    /// <summary>
    /// User group OID.
    /// </summary>
    public Guid UserGroupOid { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyTypeUserGroup" /> class from exist values (Database).
    /// </summary>
    /// <param name="oid">Database OID</param>
    /// <param name="propertyTypeOid">Property type type OID.</param>
    /// <param name="userGroupOid">User group OID.</param>
    public PropertyTypeUserGroup(Guid oid, Guid propertyTypeOid, Guid userGroupOid)
    {
        // Every row holds a group denied access to the property type, so an empty set means no
        // group is excluded.
        Oid = oid;
        PropertyTypeOid = propertyTypeOid;
        // The constructors that take new values generate the OID, and only the PropertyTypeGroup
        // overload checks the group against NonEmptyGuid.
        UserGroupOid = userGroupOid;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyTypeUserGroup" /> class from new values (Database).
    /// </summary>
    /// <param name="propertyTypeOid">Property type type OID.</param>
    /// <param name="propertyTypeGroup">Property type group.</param>
    public PropertyTypeUserGroup(Guid propertyTypeOid, PropertyTypeGroup propertyTypeGroup) :
        this(MsSqlServerSequentialGuidCreator.NewGuid(), propertyTypeOid, (Guid)(NonEmptyGuid)propertyTypeGroup)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyTypeUserGroup" /> class from new values (Database).
    /// </summary>
    /// <param name="propertyTypeOid">Property type OID.</param>
    /// <param name="userGroupOid">User group OID.</param>
    public PropertyTypeUserGroup(Guid propertyTypeOid, Guid userGroupOid) :
        this(MsSqlServerSequentialGuidCreator.NewGuid(), propertyTypeOid, userGroupOid)
    {
    }
}
