/*
 * The out modifier makes TOid covariant for read-only Oid access.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface IHasReadableOid<out TOid> {
    TOid Oid { get; }
}
