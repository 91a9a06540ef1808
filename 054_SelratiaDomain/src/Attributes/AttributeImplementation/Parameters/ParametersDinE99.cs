/*
 * Holds the DIN99 parameters kE and kCH for the LabCh99 attribute. It shows them as a
 * colon-separated header appendix rounded to the caller's decimals, and as localized labelled text
 * with one decimal each. Both forms list kE first.
 */
using Selratia.Domain.Constants.Attributes;
using Selratia.Localization.Abstractions;
using System;
using System.Globalization;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersDinE99 : IAttributeParameters
    {
        // constructors
        public ParametersDinE99(double din99ParameterKe, double din99ParameterKch)
        {
            Din99ParameterKe = din99ParameterKe;
            Din99ParameterKch = din99ParameterKch;
        }

        public double Din99ParameterKe { get; set; }
        public double Din99ParameterKch { get; set; }
        public Guid AttributeTypeOid => AttributeType.LabCh99.AttributeOid;

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // For example, kE 1 and kCH 1.26 with 1 decimal give "(1:1.3)" with a period
            // separator.
            return "(" +
                   Math.Round(Din99ParameterKe, decimals).ToString(CultureInfo.CurrentCulture) + ":" +
                   Math.Round(Din99ParameterKch, decimals).ToString(CultureInfo.CurrentCulture) + ")";
        }

        public string ToReadableContent()
        {
            // Escaped braces leave {0:F1} and {1:F1} for string.Format after the labels are
            // inserted.
            var format =
                $"{LiteralsResx.kE99Label} = [{{0:F1}}] {LiteralsResx.kCH99Label} = [{{1:F1}}]";
            return ToReadableContent(format, CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // A caller's format must use index 0 for kE and index 1 for kCH.
            return string.Format(provider, format, Din99ParameterKe, Din99ParameterKch);
        }
    }
}
