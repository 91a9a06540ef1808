/*
 * Holds an immutable name and Oid for one attribute, both set once by the constructor.
 */
using System;
using Selratia.Ui.LimitCreation.Interfaces;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;

public class AttributeModel : IAttributeModel
{
	/// <inheritdoc/>
	public String Name { get; }

	/// <inheritdoc/>
	public Guid Oid { get; }

	public AttributeModel(String name, Guid oid)
	{
		Name = name;
		Oid = oid;
	}
}
