using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    /// <summary>
    /// The shared assessment job contract for classical-recipe jobs, under which the container registers its service.
    /// </summary>
    public interface IClassicalRecipeIAssessmentJobService : IAssessmentJobService
    {
    }
}
