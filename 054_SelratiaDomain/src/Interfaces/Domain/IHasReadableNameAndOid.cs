using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Something shown by its readable name and picked by its Guid oid, e.g. an entry of a selection
/// list.
/// </summary>
public interface IHasReadableNameAndOid : IHasReadableName, IHasReadableOid<Guid>
{
}
