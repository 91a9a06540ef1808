/*
 * A user-defined attribute given by name, formula, and the kind and data type enums.
 */
using System;
using Selratia.Domain.Abstractions.Constants;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface ICustomAttribute {
    string Name { get; set; }
    string Formula { get; set; }
    CustomAttributeEnums.CustomAttributeDataTypeEnum DataType { get; set; }
    CustomAttributeEnums.CustomAttributeTypeEnum Type { get; set; }
}
