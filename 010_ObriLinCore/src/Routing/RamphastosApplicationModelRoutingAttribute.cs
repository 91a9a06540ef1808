/*
 * A class-level attribute that stores a route name; the constructor rejects any name containing
 * '.' or '/', so the name stays a single path segment.
 */
using System;

namespace ObriLin.Core.Routing;

[AttributeUsage(AttributeTargets.Class)]
internal class RamphastosApplicationModelRoutingAttribute : Attribute, IRamphastosAttribute
{
    public string Route { get; set; }

    public RamphastosApplicationModelRoutingAttribute(string route)
    {
        if (route.Contains('.') || route.Contains('/'))
        {
            throw new ArgumentException("route must not contain a '.' or '/' character.");
        }

        Route = route;
    }
}
