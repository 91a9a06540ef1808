/*
 * Nested enums give a custom attribute's kind and its value data type, and each starts with
 * Undefined as the default.
 */
using System;

namespace Selratia.Domain.Abstractions.Constants;
public class CustomAttributeEnums {
    public enum CustomAttributeTypeEnum {
        Undefined,
        Measurement,
        Job
    }

    public enum CustomAttributeDataTypeEnum {
        Undefined,
        Double,
        Int,
        String,
        Percentage
    }
}
