/*
 * Sets out what every parameter set provides: its owning attribute type, a header suffix, and
 * readable text with or without a caller-supplied format.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

public interface IAttributeParameters
{
    Guid AttributeTypeOid { get; }
    string GetHeaderAppendix(AttributeType attributeType, int decimals);
    string ToReadableContent();
    string ToReadableContent(string format, IFormatProvider provider);
}
