using System;
using System.Linq;

namespace Selratia.CustomProperties.Abstractions.PublishedLanguage;

/// <summary>
/// Members carry no explicit values, so each number follows declaration order; inserting or
/// reordering members changes any stored or serialized integer.
/// </summary>
public enum CustomPropertyDataTypeEnum
{
    Integer,        //(ex. 421)
    Real,           //(ex. 421.324)
    String,
    ReadOnlyString,
    Date,           //(Ex. 1961/05/04)
    Time,           //(Ex. 15:30)
    DateTime,       //(Ex. 1961/06/23 15:30)
    Enum,           //(Ex. "Blue" from AvailableValues = "Blue:Green:Red")
    Url,
    RadioEnum,      //Ex. "Blue" from AvailableValues = "Blue:Green:Red"
    Bool,           //(Ex. true or false)
    File,
    LookupEnum,     //(Ex. "ABC" from AvailableValues = "ABC:XYZ")
    Text,
    TimeSpan, Laboratory, Color, TimeOfDay, // values the Cq exchange mappers convert
    Timestamp,
    Name,
    Composite, List, ManyToManyRelation, CustomListValue, ListValue, Complex, ComplexList, NotDefined, NAND,
    Number, Rank, Unknown, Contact, ExternalMap, ExternalReference, TranslatableText, MonthAndYear,
}
