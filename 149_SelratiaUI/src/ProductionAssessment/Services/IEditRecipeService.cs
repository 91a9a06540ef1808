/*
 * Edits a recipe asynchronously for an assessment identifier and target id, using the given
 * RamphastosViewModel and taking a cancellation token.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using ObriLin.Core;

namespace Selratia.Ui.ProductionAssessment.Services
{
    public interface IEditRecipeService
    {
        Task Edit(IAssessmentIdentifier identifier, string targetId, RamphastosViewModel ramphastosViewModel, CancellationToken cancellationToken);
    }
}
