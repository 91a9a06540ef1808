using System;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Marks a property which does not get serialized at all.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class RamphastosNoSerializeAttribute : Attribute, IRamphastosAttribute
	{
	}
}
