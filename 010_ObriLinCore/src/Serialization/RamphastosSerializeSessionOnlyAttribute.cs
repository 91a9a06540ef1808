using System;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Marks a property which only gets serialized for serialization to file or js-session.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class RamphastosSerializeSessionOnlyAttribute : Attribute, IRamphastosAttribute
	{
	}
}
