/*
 * Gives the attribute context type that a visible attribute definition belongs to.
 */
using System;

namespace Selratia.Domain.Attributes;

public interface IVisibleAttributeDefinition
{
    Type AttributeContextType { get; }
}
