/*
 * Holds the l and c weights for the CMC colour difference result. They are shown in the column
 * header and in localized readable text.
 */
using System;
using System.Globalization;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

public class ParametersCmc : IAttributeParameters
{
    public ParametersCmc(double l, double c)
    {
        L = l;
        C = c;
    }

    public Guid AttributeTypeOid => AttributeType.CmcResult.AttributeOid;

    public double L { get; set; }
    public double C { get; set; }

    public string GetHeaderAppendix(AttributeType attributeType, int decimals)
    {
        // For example, L 2 and C 1 with decimals 1 give "(2:1)", since each value is rounded and
        // then printed in the current culture.
        return $"({Math.Round(L, decimals).ToString(CultureInfo.CurrentCulture)}:{Math.Round(C, decimals).ToString(CultureInfo.CurrentCulture)})";
    }

    public string ToReadableContent()
    {
        // Placeholder {0:F1} takes L and placeholder {1:F1} takes C, each shown with one decimal
        // place.
        var format = Selratia.Localization.Abstractions.LiteralsResx.dCMC_l + " = [{0:F1}] " + Selratia.Localization.Abstractions.LiteralsResx.dCMC_c + " = [{1:F1}]";
        return ToReadableContent(format, CultureInfo.CurrentCulture);
    }

    public string ToReadableContent(string format, IFormatProvider provider)
    {
        return string.Format(provider, format, L, C);
    }
}
