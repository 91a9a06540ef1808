/*
 * Holds an immutable name and Oid for a group type, plus its attribute groups. The list reference
 * is kept as passed, so the caller can still change its contents.
 */
using System;
using System.Collections.Generic;
using Selratia.Ui.LimitCreation.Interfaces;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;

public class GroupTypeModel : IGroupTypeModel
{
	/// <inheritdoc/>
	public string Name { get; }

	/// <inheritdoc/>
	public Guid Oid { get; }

	/// <inheritdoc/>
	public IList<IAttributeGroupModel> AttributeGroupModels { get; }

	public GroupTypeModel(String name, Guid oid, IList<IAttributeGroupModel> attributeGroupModels)
	{
		Name = name;
		Oid = oid;
		AttributeGroupModels = attributeGroupModels;
	}
}
