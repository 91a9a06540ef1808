/*
 * Keeps the three CIEDE2000 weighting factors kl, kc and kh for the Delta E 2000 result attribute.
 * They appear in two forms. The readable content is a localized, labelled text with each factor
 * shown to one decimal. The header appendix is a compact colon-separated form rounded to the
 * caller's decimals. Both use the current culture unless a provider is passed in.
 */
using Selratia.Domain.Constants.Attributes;
using Selratia.Localization.Abstractions;
using System;
using System.Globalization;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersDeltaE2000 : IAttributeParameters
    {
        // constructors
        public ParametersDeltaE2000(double deltaE2000Kl, double deltaE2000Kc, double deltaE2000Kh)
        {
            DeltaE2000Kl = deltaE2000Kl;
            DeltaE2000Kc = deltaE2000Kc;
            DeltaE2000Kh = deltaE2000Kh;
        }

        public double DeltaE2000Kl { get; set; }
        public double DeltaE2000Kc { get; set; }
        public double DeltaE2000Kh { get; set; }
        public Guid AttributeTypeOid => AttributeType.DeltaE2000Result.AttributeOid;

        public string ToReadableContent()
        {
            // Doubled braces survive interpolation as literal braces, leaving {0:F1}, {1:F1} and
            // {2:F1} for string.Format. F1 keeps one decimal even for whole numbers, so 1 shows as
            // "1.0" with a period separator.
            var format = $"{LiteralsResx.dE_2000_kl} = [{{0:F1}}] {LiteralsResx.dE_2000_kc} = [{{1:F1}}] {LiteralsResx.dE_2000_kh} = [{{2:F1}}]";
            return ToReadableContent(format, CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // The argument order kl, kc, kh must match the placeholder indices of any
            // caller-supplied format.
            return string.Format(provider, format, DeltaE2000Kl, DeltaE2000Kc, DeltaE2000Kh);
        }

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // Rounded values drop trailing zeros, unlike F1. For example, factors 1, 1.26 and 1
            // with 1 decimal give "(1:1.3:1)" with a period separator.
            return "(" +
                   Math.Round(DeltaE2000Kl, decimals).ToString(CultureInfo.CurrentCulture) + ":" +
                   Math.Round(DeltaE2000Kc, decimals).ToString(CultureInfo.CurrentCulture) + ":" +
                   Math.Round(DeltaE2000Kh, decimals).ToString(CultureInfo.CurrentCulture) + ")";
        }
    }
}
