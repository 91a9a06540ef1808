/*
 * Wraps a string as an attribute result, passing type, evaluation index and pass flag to the base
 * class.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Core
{
    public class AttributeString : AttributeCore, IAttributeString
    {
        private readonly string value;

        public AttributeString(string value, AttributeTypeCore type, int? evaluationIndex, bool? evaluationPassed) : base(type, evaluationIndex, evaluationPassed) 
        { 
            this.value = value; 
        }

        public override string ValueAsString
        {
            get
            {
                // Text readers never get null: a null value reads as an empty string.
                return this.value ?? "";
            }
        }

        public override object ValueAsObject
        {
            get
            {
                // Unlike ValueAsString, a null value is returned as null here.
                return this.value;
            }
        }
    }
}
