/*
 * Keeps the CIE94 weighting factors Kl, Kc and Kh for the Delta E 94 result attribute. It renders
 * them as a compact rounded header appendix and as localized labelled text. Both forms take the
 * factors in the order Kl, Kc, Kh and use the current culture by default.
 */
using Selratia.Domain.Constants.Attributes;
using Selratia.Localization.Abstractions;
using System;
using System.Globalization;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersDeltaE94 : IAttributeParameters
    {
        // constructors
        public ParametersDeltaE94(double kl, double kc, double kh)
        {
            Kl = kl;
            Kc = kc;
            Kh = kh;
        }

        public double Kl { get; set; }
        public double Kc { get; set; }
        public double Kh { get; set; }
        public Guid AttributeTypeOid => AttributeType.DeltaE94Result.AttributeOid;

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // Colons separate the factors whatever the culture. For example, 2, 1, 1 give
            // "(2:1:1)" for any decimals, and a comma-decimal culture shows 1.5 as "1,5".
            return "(" +
                   Math.Round(Kl, decimals).ToString(CultureInfo.CurrentCulture) + ":" +
                   Math.Round(Kc, decimals).ToString(CultureInfo.CurrentCulture) + ":" +
                   Math.Round(Kh, decimals).ToString(CultureInfo.CurrentCulture) + ")";
        }

        public string ToReadableContent()
        {
            // The escaped braces leave {0:F1} to {2:F1} for string.Format, so each factor shows
            // exactly one decimal.
            var format = $"{LiteralsResx.dE_94_kl} = [{{0:F1}}] {LiteralsResx.dE_94_kc} = [{{1:F1}}] {LiteralsResx.dE_94_kh} = [{{2:F1}}]";
            return ToReadableContent(format, CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // A caller-supplied format must use indices 0, 1 and 2 for Kl, Kc and Kh.
            return string.Format(provider, format, Kl, Kc, Kh);
        }
    }
}
