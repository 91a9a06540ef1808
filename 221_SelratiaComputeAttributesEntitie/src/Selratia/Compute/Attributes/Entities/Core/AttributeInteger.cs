/*
 * Wraps an optional integer as an attribute result, handing type, evaluation index and pass flag
 * to the base class and exposing the value as text, object or nullable int.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Core
{
    public class AttributeInteger: AttributeCore, IAttributeInteger
    {
        private readonly int? value;

        public AttributeInteger(int? value, AttributeTypeCore type, int? evaluationIndex, bool? evaluationPassed) : base(type, evaluationIndex, evaluationPassed) 
        { 
            this.value = value; 
        }

        public override string ValueAsString
        {
            get
            {
                // No culture is passed, so the current culture formats the number; a missing value
                // gives an empty string rather than null.
                return this.value?.ToString() ?? "";
            }
        }

        public override object ValueAsObject
        {
            get
            {
                // An empty nullable boxes to null, so callers see null here but "" from
                // ValueAsString.
                return this.value;
            }
        }

        public int? ValueAsInteger
        {
            get
            {
                return this.value;
            }
        }

    }
}
