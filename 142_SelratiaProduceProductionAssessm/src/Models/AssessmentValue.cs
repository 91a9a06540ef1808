/*
 * Holds a value in three forms: as a string, as an object and as an optional double.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentValue : IAssessmentValue
    {
        /// <summary>
        /// The three forms are stored independently with no consistency check. The double is null
        /// when no numeric form is available.
        /// </summary>
        public AssessmentValue(string valueAsString, object valueAsObject, double? valueAsDoubleIfAvailable)
        {
            ValueAsString = valueAsString;
            ValueAsObject = valueAsObject;
            ValueAsDoubleIfAvailable = valueAsDoubleIfAvailable;
        }

        public string ValueAsString { get; }
        public object ValueAsObject { get; }
        public double? ValueAsDoubleIfAvailable { get; }
    }
}
