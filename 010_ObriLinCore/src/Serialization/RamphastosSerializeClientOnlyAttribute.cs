using System;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Marks a property which only gets serialized for the client.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class RamphastosSerializeClientOnlyAttribute : Attribute, IRamphastosAttribute
	{
	}
}
