/*
 * Abstract base for not-mapped marker attributes that also carry an alias and a serialization
 * order. The order defaults to -1, and the Deblobbed, Transient, InterAggregate and MetaInfo
 * attributes derive from it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.Domain.Abstractions;

[AttributeUsage(AttributeTargets.Property|AttributeTargets.Field)]
public abstract class OurNotMappedAttribute : NotMappedAttribute, IHasPropertyAlias, IHasSerializationOrder {
    protected OurNotMappedAttribute() => SerializationOrder = -1;

    [ModelProperty(PropertyAlias = "PrAl")]
    public string PropertyAlias { get; set; }

    [ModelProperty(PropertyAlias = "SeOr")]
    public int SerializationOrder { get; set; }
}
