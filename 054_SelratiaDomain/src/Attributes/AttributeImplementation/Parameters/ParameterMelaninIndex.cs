/*
 * Holds the alpha factor for the melanin index result, plus a fixed list of alpha values to choose
 * from. The factor is shown in the header and in the readable text.
 */
using System;
using System.Globalization;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

public class ParameterMelaninIndex : IAttributeParameters
{
    public const double DefaultAlpha = 1;

    public ParameterMelaninIndex(double alpha)
    {
        // The constructor does not check the alpha argument against these choices.
        PossibleAlphaValues = new ImprovedObservableCollection<double>
        {
            1,
            1.2,
            1.5,
        };

        AttributeTypeOid = AttributeType.MiResult.AttributeOid;
        Alpha = alpha;
    }

    [TransientAttribute]
    public ImprovedObservableCollection<double> PossibleAlphaValues { get; }

    public double Alpha { get; set; }
    public Guid AttributeTypeOid { get; }

    public string GetHeaderAppendix(AttributeType attributeType, int decimals)
    {
        // For example, alpha 1.25 with decimals 1 gives "(1.2)", because Math.Round rounds
        // midpoints to even by default.
        return $"({Math.Round(Alpha, decimals).ToString(CultureInfo.CurrentCulture)})";
    }

    public string ToReadableContent()
    {
        // F1 shows alpha with one decimal place, so an alpha of 1 becomes "α = [1.0]".
        const string format = "α = [{0:F1}]";
        return ToReadableContent(format, CultureInfo.CurrentCulture);
    }

    public string ToReadableContent(string format, IFormatProvider provider)
    {
        return string.Format(provider, format, Alpha);
    }
}
