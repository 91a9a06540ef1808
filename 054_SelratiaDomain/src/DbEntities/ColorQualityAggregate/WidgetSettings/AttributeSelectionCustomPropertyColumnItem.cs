using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Describes AttributeSelectionItem for Summary Widget
/// </summary>
public class AttributeSelectionCustomPropertyColumnItem : IAttributeSelectionColumnItem
{
	/// <summary>
	/// Creates the object.
	/// </summary>
	/// <param name="customPropertyAttributeType"></param>
	/// <param name="isSelected"></param>
	/// <param name="columnWidth"></param>
	/// <param name="position"></param>
	/// <param name="isTargetSelected"></param>
	/// <param name="targetColumnWidth"></param>
	/// <param name="targetColumnPosition"></param>
	public AttributeSelectionCustomPropertyColumnItem(CustomPropertyAttributeType customPropertyAttributeType, bool isSelected, string columnWidth, int position, bool isTargetSelected,
		string targetColumnWidth, int targetColumnPosition)
	{
		// The null check comes first because the TransientAttributeType setter reads members of
		// the value.
		Check.NullCheck(customPropertyAttributeType, nameof(customPropertyAttributeType), ".ctor");
		TransientAttributeType = customPropertyAttributeType;
		IsSelected = isSelected;
		ColumnWidth = columnWidth;
		Position = position;
		IsTargetSelected = isTargetSelected;
		TargetColumnWidth = targetColumnWidth;
		TargetColumnPosition = targetColumnPosition;
	}

	/// <summary>
	/// Deserialization path: the attribute type is kept only as its id and display name, and the
	/// other values are set afterwards by the serializer.
	/// </summary>
	[JsonConstructor]
	public AttributeSelectionCustomPropertyColumnItem(string propertyTypeId,
		string propertyTypeDisplayName)
	{
		PropertyTypeId = propertyTypeId;
		PropertyTypeDisplayName = propertyTypeDisplayName;
	}

		/// <summary>
		/// No null check here; a null argument fails inside the TransientAttributeType setter.
		/// </summary>
		public AttributeSelectionCustomPropertyColumnItem(CustomPropertyAttributeType attributeType)
		{
			TransientAttributeType = attributeType;
		}


		[ModelPropertyAttribute(PropertyAlias = "PrTyId")]
		public string PropertyTypeId { get; set; }

		[ModelPropertyAttribute(PropertyAlias = "PrTyDi")]
		public string PropertyTypeDisplayName { get; set; }


		[TransientAttribute]
		private CustomPropertyAttributeType TransientAttributeType
		{
			// Builds a new CustomPropertyAttributeType on every read from the two stored strings,
			// so it is never null and changes to it are not kept.
			get => new CustomPropertyAttributeType(PropertyTypeId, PropertyTypeDisplayName);
			set
			{
				PropertyTypeId = value.PropertyTypeId;
				PropertyTypeDisplayName = value.PropertyTypeDisplayName;
			}
		}

	public IAttributeType GetAttributeType() => TransientAttributeType;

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
	/// Custom property columns have no stored precision, so they always report 2.
	/// </summary>
	public int GetPrecisionOrDefault()
	{
		return 2;
	}
}
