/*
 * Exposes, read-only, the evaluation contexts of every measurement in the same sequence.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasAllMeasurementContextsOfThisSequence
{
    IReadOnlyCollection<IJobMeasEvalContext> AllMeasurementContextsOfThisSequence { get; }
}
