/*
 * Pairs an assessment identifier with its job properties. Both are stored unchecked, and
 * AssessmentJobWithTarget can take a starter to reuse them.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobStarter : IAssessmentJobStarter
{
    public AssessmentJobStarter(IAssessmentIdentifier identifier, IAssessmentJobProperties properties)
    {
        Identifier = identifier;
        Properties = properties;
    }

    public IAssessmentIdentifier Identifier { get; }
    public IAssessmentJobProperties Properties { get; }
}
