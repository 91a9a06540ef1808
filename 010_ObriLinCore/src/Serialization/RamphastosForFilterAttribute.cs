using System;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Marks a property which contains some information for the controller, which can be read by the client. It will be
	/// serialization.
	/// </summary>
	 [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class RamphastosForFilterAttribute : Attribute, IRamphastosAttribute
	{
	}
}
