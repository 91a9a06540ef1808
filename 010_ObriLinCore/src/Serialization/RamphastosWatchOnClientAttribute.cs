using System;

namespace ObriLin.Core.Serialization;

/// <summary>
/// <para>This attribute is just a special case of the <see cref="RamphastosSyncOnlyAttribute"/> and will force all client relevant information
/// <see cref="ClientEvent.Changed"/> to be sent.</para> 
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class RamphastosWatchOnClientAttribute : Attribute, IRamphastosAttribute
{
}
