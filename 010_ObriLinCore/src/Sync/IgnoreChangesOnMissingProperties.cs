/*
 * A class-level marker attribute that carries no data or behaviour of its own.
 */
using System;

namespace ObriLin.Core.Sync;

[AttributeUsage(AttributeTargets.Class)]
public class IgnoreChangesOnMissingProperties : Attribute, IRamphastosAttribute
{
    public IgnoreChangesOnMissingProperties()
    {
    }
}
