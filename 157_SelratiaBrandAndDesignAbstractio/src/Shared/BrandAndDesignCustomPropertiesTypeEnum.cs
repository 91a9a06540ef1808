/*
 * Value types a custom property can take, numbered 0 to 11 in declaration order.
 */
namespace Selratia.BrandAndDesign.Abstractions.Shared;

public enum BrandAndDesignCustomPropertiesTypeEnum
{
	Integer,
	Real,
	String,
	ReadOnlyString,
	Date,
	Time,
	DateTime,
	Enum,
	Url,

	RadioEnum,
	Bool,
    File
}
