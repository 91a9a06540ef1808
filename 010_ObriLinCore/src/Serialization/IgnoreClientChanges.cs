using System;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Marks a property which contains some information for the controller, but client should not be able to change the value. It is not possible to use BindTwoWay.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class IgnoreClientChanges : Attribute, IRamphastosAttribute
	{
	}
}
