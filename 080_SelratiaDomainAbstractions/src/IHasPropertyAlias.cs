/*
 * Read-only alias that the model, foreign key and not-mapped attributes implement.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

public interface IHasPropertyAlias {
    string PropertyAlias { get; }
}
