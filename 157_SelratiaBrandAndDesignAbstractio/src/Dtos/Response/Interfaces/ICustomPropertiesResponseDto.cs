/*
 * Definition and current value of one custom property, together with its allowed choices for
 * enumeration types.
 */
using System.ComponentModel.DataAnnotations;

using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface ICustomPropertyResponseDto
{
	String									PropertyTypeId	{ get; }
	String									DisplayName		{ get; }
	String									PropertyValue	{ get; }
	/// <summary>
	/// Selects which BrandAndDesignCustomPropertiesTypeEnum value type PropertyValue holds; the
	/// value itself is always a string.
	/// </summary>
	BrandAndDesignCustomPropertiesTypeEnum	BrandAndDesignCustomPropertiesType { get; }
	Boolean									Mandatory		{ get; }
	Boolean									Private			{ get; }
	Int32									SortOrder		{ get; }
	String									ParentId		{ get; }
	/// <summary>
	/// RegEx, MinValue and MaxValue are strings for every type, so bounds for numbers or dates must
	/// be parsed by the reader.
	/// </summary>
	String									RegEx			{ get; }
	String									MinValue		{ get; }
	String									MaxValue		{ get; }

	/// <summary>
	/// Choices for enumeration properties, each with its own value, display name and optional
	/// order.
	/// </summary>
	IReadOnlyCollection<ICustomPropertyEnumerationResponseDto> PropertyEnumerations { get; }
}

public interface ICustomPropertyEnumerationResponseDto
{
	String	PropertyValue			{ get; }
	String  DisplayName				{ get; }
	/// <summary>
	/// Nullable here, while SortOrder on the property itself is not.
	/// </summary>
	Int32?  SortOrder				{ get; }
	String	AllowedParentValuesRegEx{ get; }
}
