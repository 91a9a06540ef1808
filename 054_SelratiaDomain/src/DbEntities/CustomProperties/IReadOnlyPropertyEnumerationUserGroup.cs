/*
 * Pairs a property enumeration with a user group by their Guids.
 */
namespace Selratia.Domain.DbEntities.CustomProperties;

public interface IReadOnlyPropertyEnumerationUserGroup
{
    Guid PropertyEnumerationOid { get; }
    Guid UserGroupOid { get; }
}
