/*
 * Wraps an optional double as an attribute result. Type, evaluation index and pass flag go to the
 * base class, and the value can be read as text, as an object or as a nullable double.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using System.Globalization;

namespace Selratia.Compute.Attributes.Entities.Core
{
    public class AttributeDouble : AttributeCore, IAttributeDouble
    {
        private readonly double? value;

        public AttributeDouble(double? value, AttributeTypeCore type, int? evaluationIndex, bool? evaluationPassed) : base (type, evaluationIndex, evaluationPassed) 
        { 
            this.value = value; 
        }

        public override string ValueAsString
        {
            get
            {
                // Invariant culture keeps the decimal point fixed whatever the machine locale, so
                // 1.5 stays "1.5"; a missing value gives an empty string.
                return this.value?.ToString(CultureInfo.InvariantCulture) ?? "";
            }
        }

        public override object ValueAsObject
        {
            get
            {
                // Boxing an empty nullable yields a null reference, otherwise a boxed double.
                return this.value;
            }
        }

        public double? ValueAsDouble
        {
            get
            {
                return this.value;
            }
        }
    }
}
