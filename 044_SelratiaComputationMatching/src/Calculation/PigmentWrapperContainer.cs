using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// A container that provides all the information we need to proceed with pigment calculations.
/// </summary>
/// <param name="IngredientSet">The ingredient set</param>
/// <param name="CombinatoricsParameters">Parameters used for combinatorics like weighting or step size</param>
/// <param name="FormulationParameters">The formulation parameters</param>
/// <param name="ExpertSystemParameters">The expert system parameters</param>
/// <param name="RecipeWizardMode">The recipe wizard mode</param>
public record PigmentWrapperContainer(MatchingIngredientSet IngredientSet,
    IReadonlyCombinatoricsParameters CombinatoricsParameters,
    IReadOnlyFormulationParameters FormulationParameters,
    IReadOnlyExpertSystemParameters ExpertSystemParameters,
    RECIPE_WIZARD_MODE RecipeWizardMode);
