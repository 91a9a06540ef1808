/*
 * Pairs a property type with a user group by their Guids.
 */
namespace Selratia.Domain.DbEntities.CustomProperties;

public interface IReadOnlyPropertyTypeUserGroup
{
    Guid PropertyTypeOid { get; }
    Guid UserGroupOid { get; }
}
