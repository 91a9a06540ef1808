using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    /// <summary>
    /// The shared assessment job contract for classical-standard-creation jobs, under which the container registers its service.
    /// </summary>
    public interface IClassicalStandardCreationAssessmentJobService : IAssessmentJobService
    {
    }
}
