/*
 * Implements the status interface with no members of its own.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentStatus : IAssessmentStatus
    {
    }
}
