/*
 * Foreign key attribute for properties and fields that also carries a property alias and a
 * serialization order.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.Domain.Abstractions;

[AttributeUsage(AttributeTargets.Property|AttributeTargets.Field)]
public class ForeignKeyPropertyAttribute : ForeignKeyAttribute, IHasPropertyAlias, IHasSerializationOrder{
    /// <summary>
    /// The name goes to ForeignKeyAttribute, and the order starts at -1, as in the other attributes
    /// here.
    /// </summary>
    public ForeignKeyPropertyAttribute(string propertyOfForeignKeyName) : base(propertyOfForeignKeyName) => SerializationOrder = -1;

    [ModelProperty(PropertyAlias = "PrAl")]
    public string PropertyAlias { get; set; }

    [ModelProperty(PropertyAlias = "SeOr")]
    public int SerializationOrder { get; set; }
}
