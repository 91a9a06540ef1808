/*
 * Capability interface exposing a mutable list of measurement evaluation contexts.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public interface IHasMeasurementContexts
    {
        IList<IJobMeasEvalContext> MeasurementEvaluationContexts { get; }
    }
}
