/*
 * Holds a standard illuminant for the colour inconstancy result. Only the enum carries a model
 * property alias. The StdIlluminant object is resolved from it on every read, so changing
 * StdIlluminantEnum changes both the header and the readable text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

public class ParameterColorInconstancy : IAttributeParameters
{
    public ParameterColorInconstancy(StdIlluminantEnum stdIlluminantEnum)
    {
        StdIlluminantEnum = stdIlluminantEnum;
    }

    [TransientAttribute(PropertyAlias = "StIl")]
    public StdIlluminant StdIlluminant => StdIlluminant.TryGetFromEnum(StdIlluminantEnum);

    [ModelProperty(PropertyAlias = nameof(StdIlluminantEnum))]
    public StdIlluminantEnum StdIlluminantEnum { get; set; }


    [TransientAttribute(PropertyAlias = "StIlAll")]
    public List<StdIlluminant> AllStdIlluminants = StdIlluminant.AllStdIlluminants;
    public Guid AttributeTypeOid => AttributeType.ColorInconstancyResult.AttributeOid;

    public string GetHeaderAppendix(AttributeType attributeType, int decimals)
    {
        // The header suffix is the illuminant name in parentheses, and the decimals argument is
        // ignored.
        return $"({StdIlluminant.Illuminant})";
    }

    public string ToReadableContent()
    {
        var format = "Standard Illuminant: {0}";
        return ToReadableContent(format, CultureInfo.CurrentCulture);
    }

    public string ToReadableContent(string format, IFormatProvider provider)
    {
        // The format receives one argument, the illuminant name.
        return   string.Format(provider, format, StdIlluminant.Illuminant);
    }
}
