/*
 * Join row pairing a property type with a user group by Guid keys.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class PropertyTypeUserGroup
{
    public Guid Oid { get; set; }

    public Guid PropertyTypeOid { get; set; }

    public Guid UserGroupOid { get; set; }
}
