/*
 * Holds a sample's thickness in millimetres and its custom properties. Both are optional and both
 * accept null, so readers must treat either one as possibly absent.
 */
using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentPhysicalProperties : IAssessmentPhysicalProperties
{
    public AssessmentPhysicalProperties(double? thicknessInMm, IReadOnlyCollection<IAssessmentCustomProperty>? customProperties)
    {
        ThicknessInMm = thicknessInMm;
        CustomProperties = customProperties;
    }
    
    public double? ThicknessInMm { get; }
    public IReadOnlyCollection<IAssessmentCustomProperty>? CustomProperties { get; }
}
