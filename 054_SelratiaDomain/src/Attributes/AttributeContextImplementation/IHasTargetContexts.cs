/*
 * Capability interface exposing a mutable list of target measurement attribute contexts.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasTargetContexts
{
    IList<JobMeasEvalAttributeContext> TargetContexts { get; }
}
