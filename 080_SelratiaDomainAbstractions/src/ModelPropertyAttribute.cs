/*
 * Describes a model property or field with an optional short alias and a serialization order. The
 * order is -1 unless set.
 */
using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

/// <summary>
/// Attribute used to describe a model property.
/// </summary>
[AttributeUsage(AttributeTargets.Property|AttributeTargets.Field)]
public class ModelPropertyAttribute : Attribute, IHasPropertyAlias, IHasSerializationOrder {
    public ModelPropertyAttribute() {
        SerializationOrder = -1;
    }

    public string PropertyAlias { get; set; }

    public int SerializationOrder { get; set; }
}
