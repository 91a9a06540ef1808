/*
 * Marks a class with a route sequence, which routing nodes split on '/' and scan for {Property}
 * placeholders. The constructor rejects '.' so each placeholder names a direct property and not a
 * property path.
 */
using System;

namespace ObriLin.Core.Routing;

[AttributeUsage(AttributeTargets.Class)]
public class RamphastosRoutingAttribute : Attribute, IRamphastosAttribute
{
    public string RouteSequence { get; private set; }

    public RamphastosRoutingAttribute(string routeSequence)
    {
        if (routeSequence.Contains('.'))
        {
            throw new ArgumentException("routeSequence must not contain a '.' character. Only direct properties are allowed.");
        }
            
        RouteSequence = routeSequence;
    }
}
