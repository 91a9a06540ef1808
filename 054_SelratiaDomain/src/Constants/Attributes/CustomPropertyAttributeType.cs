/*
 * Describes a user-defined property as an attribute type. Its id serves as both attribute id and
 * field name, and its display name also as tooltip. It is tagged as a custom property and reports
 * no number precision, date, limit, norm or selectable target.
 */
using Selratia.Compute.Abstractions.Constants;

namespace Selratia.Domain.Constants.Attributes;

public class CustomPropertyAttributeType : IAttributeType
{
	public string PropertyTypeId { get; }
	public string PropertyTypeDisplayName { get; }

	public CustomPropertyAttributeType(string propertyTypeId, string propertyTypeDisplayName)
	{
		this.PropertyTypeId = propertyTypeId;
		this.PropertyTypeDisplayName = propertyTypeDisplayName;
	}

	public string GetAttributeId() => this.PropertyTypeId;

	/// <summary>
	/// A new array is built on each read, so changing the result does not affect later reads.
	/// </summary>
	public AttributeTag[] Tags => new[]
	{
        AttributeTag.CustomProperties
	};
	public string DisplayName => this.PropertyTypeDisplayName;
	public string ToolTip => PropertyTypeDisplayName;

	public string GetFieldName() => PropertyTypeId;

	public bool IsNumberWithPrecision() => false;

	public bool IsDateTime() => false;

	public bool IsLimit() => false;

	public TechnicalNorm Norm => TechnicalNorm.Unknown;

	public bool IsTargetSelectable => false;
}
