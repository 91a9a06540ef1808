/*
 * Holds an immutable Oid, name and attribute list for one attribute group. The list reference is
 * stored as passed, so later changes the caller makes to it show through.
 */
using System;
using System.Collections.Generic;
using Selratia.Ui.LimitCreation.Interfaces;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;

public class AttributeGroupModel : IAttributeGroupModel
{

	public AttributeGroupModel(Guid oid, string name, IList<IAttributeModel> attributes)
	{
		Oid = oid;
		Name = name;
		Attributes = attributes;
	}

	public Guid Oid { get; }
	public string Name { get; }
	public IList<IAttributeModel> Attributes { get; }
}
