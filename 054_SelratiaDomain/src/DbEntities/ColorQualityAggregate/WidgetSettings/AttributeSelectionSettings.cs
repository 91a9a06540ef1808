using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Settings which are used during initialize of attribute selection widget
/// This settings define which kind of attributes should be initialized
/// </summary>
public class AttributeSelectionSettings : ModelBase
{
	/// <summary>
	/// Never null: the Columns setter keeps the current list when given null.
	/// </summary>
	private List<AttributeSelectionColumnItem> columns = new();

	private List<AttributeSelectionCustomPropertyColumnItem> customPropertyColumns = new();

	/// <summary>
	/// Returns all colum information which are provided to the attribute selection.
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "AllColumns")]
	public IReadOnlyList<AttributeSelectionColumnItem> Columns
	{
		get => columns;
		// Copies the given sequence into a new list, so later changes to the caller's collection
		// do not reach these settings.
		set => columns = value?.ToList() ?? columns;
	}

	/// <summary>
	/// Returns all colum information which are provided to the attribute selection.
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "CuPrCo")]
	public List<AttributeSelectionCustomPropertyColumnItem> CustomPropertyColumns
	{
		get => customPropertyColumns;
		// Keeps the list given by the caller, so changes made to that list afterwards show up here
		// too.
		set => customPropertyColumns = value ?? customPropertyColumns;
	}

	/// <summary>
	/// Defines if the target should be shown
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "ShTa")]
	public bool ShowTarget { get; set; } = false;

	public void Initialize(
		IList<AttributeSelectionColumnItem> newAllColumns,
		IList<AttributeSelectionCustomPropertyColumnItem> newAllCustomPropertyColumns)
	{
		// Both lists are cleared before the argument checks, so a null argument leaves the
		// settings empty rather than unchanged.
		columns.Clear();
		CustomPropertyColumns.Clear();
		Check.ArgumentNullCheck(newAllColumns, nameof(newAllColumns), nameof(Initialize));
		Check.ArgumentNullCheck(newAllCustomPropertyColumns, nameof(newAllCustomPropertyColumns), nameof(Initialize));
		columns.AddRange(newAllColumns);
		CustomPropertyColumns.AddRange(newAllCustomPropertyColumns);
	}

	/// <summary>
	/// Will update the given column. It will remove the old stored one based on oid.
	/// It will only add the column when visibility is "on"
	/// </summary>
	public void UpdateColumn(AttributeSelectionColumnItem attributeSelectionColumnItem)
	{
		Check.ArgumentNullCheck(attributeSelectionColumnItem, nameof(attributeSelectionColumnItem), nameof(UpdateColumn));
		// Every stored entry with the same Oid is removed first, so at most one entry per
		// attribute remains, and an item with neither flag set only removes.
		RemoveColumn(attributeSelectionColumnItem.Oid);
		if (attributeSelectionColumnItem.IsSelected || attributeSelectionColumnItem.IsTargetSelected)
		{
			columns.Add(attributeSelectionColumnItem);
		}
	}

	/// <summary>
	/// Will update the given custom property column.  It will remove the old stored one based on oid.
	/// It will only add the column when visibility is "on"
	/// </summary>
	public void UpdateCustomPropertyColumn(AttributeSelectionCustomPropertyColumnItem attributeSelectionCustomPropertyColumnItem)
	{
		// No null check here, unlike UpdateColumn; entries are matched by attribute id.
		RemoveCustomPropertyColumn(attributeSelectionCustomPropertyColumnItem.GetAttributeType().GetAttributeId());
		if (attributeSelectionCustomPropertyColumnItem.IsSelected || attributeSelectionCustomPropertyColumnItem.IsTargetSelected)
		{
			CustomPropertyColumns.Add(attributeSelectionCustomPropertyColumnItem);
		}
	}

	/// <summary>
	/// Will remove the given column from the given collection of columns.
	/// </summary>
	private void RemoveColumn(Guid attributeOid)
	{
		// Walks backwards so that removing an item does not skip the next one; every match is
		// removed, not only the first.
		for (int i = Columns.Count - 1; i >= 0; i--)
		{
			AttributeSelectionColumnItem columnItem = Columns[i];
			if (columnItem.Oid == attributeOid)
			{
				columns.Remove(columnItem);
			}
		}
	}

	/// <summary>
	/// Will remove the given CustomPropertyColumns from the given collection of columns.
	/// </summary>
	private void RemoveCustomPropertyColumn(string id)
	{
		// ToArray takes a snapshot so the list can be changed inside the loop.
		foreach (AttributeSelectionCustomPropertyColumnItem selectedAttribute in CustomPropertyColumns
			.Where(i => i.GetAttributeType()?.GetAttributeId() == id)
			.ToArray())
		{
			CustomPropertyColumns.Remove(selectedAttribute);
		}
	}

}
