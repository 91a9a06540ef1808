/*
 * Join row pairing a property enumeration with a user group through their Guid keys.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class PropertyEnumerationUserGroup
{
    public Guid Oid { get; set; }

    public Guid PropertyEnumerationOid { get; set; }

    public Guid UserGroupOid { get; set; }
}
