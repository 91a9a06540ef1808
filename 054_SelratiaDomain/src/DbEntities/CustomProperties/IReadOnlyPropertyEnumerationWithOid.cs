/*
 * Adds a Guid identifier to a property enumeration entry.
 */
namespace Selratia.Domain.DbEntities.CustomProperties;

public interface IReadOnlyPropertyEnumerationWithOid : IReadOnlyPropertyEnumeration
{
    Guid Oid { get; }
}
