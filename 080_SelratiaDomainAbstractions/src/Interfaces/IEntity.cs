/*
 * Adds an Oid setter over the read-only IHasReadableOid contract.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface IEntity<TOid> : IHasReadableOid<TOid> {
    TOid Oid { get; set; }
}
