using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Describes AttributeSelectionItem for Summary Widget
/// </summary>
public class AttributeSelectionColumnItem : IAttributeSelectionColumnItem
{
	/// <summary>
	/// Backing field for Precision; the getter writes 2 into it on first read, so a null here means
	/// only "not read yet".
	/// </summary>
	private int? precision;

	/// <summary>
	/// Creates the object.
	/// </summary>
	/// <param name="propertyAttributeType"></param>
	/// <param name="isSelected"></param>
	/// <param name="columnWidth"></param>
	/// <param name="position"></param>
	/// <param name="isTargetSelected"></param>
	/// <param name="targetColumnWidth"></param>
	/// <param name="targetColumnPosition"></param>
	/// <param name="precision"></param>
	public AttributeSelectionColumnItem(AttributeType propertyAttributeType, bool isSelected, string columnWidth, int position, bool isTargetSelected,
		string targetColumnWidth, int targetColumnPosition, int? precision)
	{
		Check.NullCheck(propertyAttributeType, nameof(propertyAttributeType), ".ctor");
		TransientAttributeType = propertyAttributeType;
		IsSelected = isSelected;
		ColumnWidth = columnWidth;
		Position = position;
		IsTargetSelected = isTargetSelected;
		TargetColumnWidth = targetColumnWidth;
		TargetColumnPosition = targetColumnPosition;
		Precision = precision;
	}

	public AttributeSelectionColumnItem(AttributeType attributeType)
	{
		// Unlike the full constructor, this leaves widths, positions, priority and direction at
		// their defaults.
		TransientAttributeType = attributeType ?? throw new ArgumentNullException(nameof(attributeType));
		IsSelected = false;
		IsTargetSelected = false;
	}

	/// <summary>
	/// Deserialization path: only the Oid is stored, and the attribute type is resolved from it, so
	/// a null Oid fails before any property is set.
	/// </summary>
	[JsonConstructor]
	public AttributeSelectionColumnItem(Guid? oid)
	{
		if (!oid.HasValue)
		{
			throw new ArgumentNullException(nameof(oid));
		}

		// The other persisted values (widths, positions, flags) are filled in by the serializer
		// after this constructor returns.
		TransientAttributeType = AttributeType.GetAttributeType(oid.Value);
		IsSelected = false;
		IsTargetSelected = false;
	}

	private AttributeType GetAsAttributeTypeImplementation() => TransientAttributeType;

	[TransientAttribute]
	private AttributeType TransientAttributeType { get; }

	public IAttributeType GetAttributeType() => TransientAttributeType;

	/// <summary>
	/// Falls back to Guid.Empty when no attribute type is set, so items without a type all share
	/// that key when removed by Oid.
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "Oid")]
	public Guid Oid => GetAsAttributeTypeImplementation()?.AttributeOid ?? Guid.Empty;

	/// <summary>
	/// Gets the property attribute display name
	/// </summary>
	[TransientAttribute]
	public string DisplayName => TransientAttributeType?.DisplayName;

	/// <summary>
	/// Gets the property attribute description
	/// </summary>
	[TransientAttribute]
	public string Description => TransientAttributeType?.ToolTip;

	/// <summary>
	/// Gets the property attribute tags
	/// </summary>
	[TransientAttribute]
	public IReadOnlyList<AttributeTag> Tags => TransientAttributeType?.Tags;

	/// <summary>
	/// Flag if attribute is selected or not
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "IsSe")]
	public bool IsSelected { get; set; }

	/// <summary>
	/// Returns the column width
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "CoWi")]
	public string ColumnWidth { get; set; }

	/// <summary>
	/// Returns the position where the attribute should be placed
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "Pos")]
	public int Position { get; set; }

	/// <summary>
	/// Flag if attribute is selected for target or not
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "IsTaSe")]
	public bool IsTargetSelected { get; set; }

	/// <summary>
	/// Returns the column width for target
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "TaCoWi")]
	public string TargetColumnWidth { get; set; }

	/// <summary>
	/// Returns the position where the attribute for target should be placed
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "TaCoPo")]
	public int TargetColumnPosition { get; set; }

	/// <summary>
	/// Priority for coloring
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "Pri")]
	public int? Priority { get; set; }

	/// <summary>
	/// Direction for coloring (plusMinus, plus or minus)
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "Dir")]
	public string Direction { get; set; }

	/// <summary>
	/// precision for displaying numbers (null = default)
	/// </summary>
	[DefaultValue(2)]
	[ModelPropertyAttribute(PropertyAlias = "Pre")]
	public int? Precision
	{
		// Reading Precision turns a stored null into 2 and keeps it, so this getter never returns
		// null and a null assigned through the setter reads back as 2.
		get => precision ??= 2;
		set => precision = value;
	}

	public int GetPrecisionOrDefault()
	{
		// Precision is never null after its getter runs, so the fallback on the right is never
		// used.
		return Precision ?? 2;
	}

	/// <summary>
	/// Flag to determine if the attribute supports number with precision.
	/// </summary>
	[TransientAttribute]
	public bool IsNumberWithPrecision => TransientAttributeType.IsNumberWithPrecision();
}
