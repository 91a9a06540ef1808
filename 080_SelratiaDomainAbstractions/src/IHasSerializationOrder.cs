/*
 * Settable order that the implementing attributes here all default to -1.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

public interface IHasSerializationOrder {
    [ModelProperty(PropertyAlias = "Or")]
    int SerializationOrder { get; set; }
}
