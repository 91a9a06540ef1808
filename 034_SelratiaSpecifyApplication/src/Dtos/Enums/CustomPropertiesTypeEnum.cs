/*
 * Names the kinds of value a custom property can hold.
 */
namespace Selratia.Specify.Application.Dtos.Enums;

public enum CustomPropertiesTypeEnum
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
	File,
	LookupEnum,
	Text
}
