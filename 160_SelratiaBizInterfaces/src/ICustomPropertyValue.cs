/*
 * Declares one property value tied to its ICustomPropertyType, readable as text or typed object,
 * validated by a string-returning ValidateValue.
 */
using System;

namespace Selratia.Biz.Interfaces
{
    public interface ICustomPropertyValue
    {
        ICustomPropertyType Type { get; }
        String AsString { get; set; }
        Object TypedValue { get; set; }
        string ValidateValue(String value);
        Boolean Enabled { get; set; }
        String DisplayString { get; }
    }
}
