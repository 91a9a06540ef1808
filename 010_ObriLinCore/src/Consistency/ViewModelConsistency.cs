/*
 * Walks the public properties of a view model's runtime type and throws on the first one carrying
 * both the client-only and session-only serialization attributes, since one property cannot follow
 * both.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using ObriLin.Core.CustomStyling;
using ObriLin.Core.Serialization;

namespace ObriLin.Core.Consistency
{
	/// <summary>
	/// Checkss the consistency between a view model and its view and check
	/// for logical errors
	/// </summary>
	public class ViewModelConsistency
	{
		public static void CheckConsistency(RamphastosViewModel viewModel, bool recursive, bool forceStrictNaming = true)
		{
			foreach (var property in viewModel.GetType().GetProperties())
			{
				bool hasClientOnlyJsonAttribute = false;
				bool hasSessionOnlyJsonAttribute = false;
				// Properties without attributes cannot conflict, so they skip the inner scan.
				if (property.GetCustomAttributes().Any())
				{
					foreach (var attribute in property.GetCustomAttributes())
					{
						if (attribute is RamphastosSerializeClientOnlyAttribute) hasClientOnlyJsonAttribute = true;
						if (attribute is RamphastosSerializeSessionOnlyAttribute) hasSessionOnlyJsonAttribute = true;
					}

					// Both flags are reset per property, so only a single property carrying both
					// attributes triggers this, not two different properties.
					if (hasClientOnlyJsonAttribute && hasSessionOnlyJsonAttribute)
						throw new Exception("Do only use one of either Attributes: RamphastosSerializeClientOnlyAttribute or SessionOnlyJsonProperty! Using both for the same property will lead to unpredicted behaviour!");
				}

			}
		}
	}
}
