/*
 * Holds the hourly cost for the job setup downtime cost attribute and shows it, rounded, in the
 * column header. Readable content is empty.
 */
using Selratia.Domain.Constants.Attributes;
using System;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersCostOfSetupDowntime : IAttributeParameters
    {
        public string ToReadableContent() => string.Empty;
        public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

        // constructors
        public ParametersCostOfSetupDowntime(double costPerHour)
        {
            CostPerHour = costPerHour;
        }

        public double CostPerHour { get; set; }

        public Guid AttributeTypeOid => AttributeType.CostOfJobSetupDowntime.AttributeOid;

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // Math.Round throws ArgumentOutOfRangeException for decimals outside 0 to 15. The
            // interpolation uses the current culture, so 12.3456 with 2 decimals gives "(12.35)"
            // where the decimal separator is a period.
            return $"({Math.Round(CostPerHour, decimals)})";
        }
    }
}
