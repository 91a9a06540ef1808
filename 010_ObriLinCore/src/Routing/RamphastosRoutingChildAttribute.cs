using System;

namespace ObriLin.Core.Routing;

/// <summary>
/// This attribute marks a property of the ViewModel to contain the child ViewModel which counts as nested part of the
/// active page displayed. This nesting is then reflected in the route as expected.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class RamphastosRoutingChildAttribute : Attribute, IRamphastosAttribute
{
}
