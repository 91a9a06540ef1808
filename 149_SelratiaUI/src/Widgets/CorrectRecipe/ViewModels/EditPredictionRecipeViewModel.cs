/*
 * Builds the screen for editing a predicted recipe's ingredients by wrapping a shared recipe edit
 * view model. InitializeAsync stores the predicted recipe, falling back to a factory copy of the
 * physical one when none is given, initialises the base, loads the ingredients and then
 * initialises the edit view model. GetEditedObject returns a copy of that stored recipe with its
 * ingredients replaced by the edited ones.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Widgets.EditRecipe.ViewModels;
using System.Threading.Tasks;

namespace Selratia.Ui.Widgets.CorrectRecipe.ViewModels;
public class EditPredictionRecipeViewModel : AbstractJobMeasurementRecipeIngredientViewModel
{
    private EditRecipeViewModel manualRecipeEditViewModel;
    /// <summary>
    /// Recipe that GetEditedObject copies; either the caller's predicted recipe or, if that was
    /// null, a copy of the physical recipe.
    /// </summary>
    private JobMeasurementRecipe jobMeasurementRecipePredicted;

    public EditPredictionRecipeViewModel(
        IWhiteLabelService whiteLabelService,
        IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository,
        IColibriLoggerSingleton logger,
        IJobRecipeIngredientFactory jobRecipeIngredientFactory,
        IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
        IJobFormulationService jobFormulationService,
        EditRecipeViewModel ervm,
        IObjectFactory objectFactory) : base(
        whiteLabelService,
        ingredientUserGroupPriceRepository,
        logger,
        jobRecipeIngredientFactory,
        jobMeasurementRecipeFactory,
        jobFormulationService,
        objectFactory)
    {
        WatchPropertyChanges = false;

        ManualRecipeEditViewModel = ervm;
    }
    public EditRecipeViewModel ManualRecipeEditViewModel
    {
        get
        {
            return manualRecipeEditViewModel;
        }
        private set
        {
            SetValue(ref manualRecipeEditViewModel, value);
        }
    }


    public async Task InitializeAsync(ColorantSet newColorantSetForRecipe,
                                      JobMeasurementRecipe newTargetRecipe,
                                      JobMeasurementRecipe newJobMeasurementRecipePhysical,
                                      JobMeasurementRecipe newJobMeasurementRecipePredicted,
                                      ColorQualityWizardRecipeSettings settings)
    {
        Check.ArgumentNullCheck(newColorantSetForRecipe, nameof(newColorantSetForRecipe), nameof(InitializeAsync));
        Check.ArgumentNullCheck(newTargetRecipe, nameof(newTargetRecipe), nameof(InitializeAsync));


        // The fallback copy means GetEditedObject has a base recipe even when no prediction exists
        // yet.
        jobMeasurementRecipePredicted = newJobMeasurementRecipePredicted ?? JobMeasurementRecipeFactory.Create(newJobMeasurementRecipePhysical);

        Initialize(newColorantSetForRecipe, newTargetRecipe, newJobMeasurementRecipePhysical);

        // Awaited before AllIngredients is passed on below, so the list is loaded first.
        await LoadAvailableIngredientsAsync().ConfigureAwait(false);

        // The edit view model receives the raw predicted argument, which may still be null even
        // though the field above has been filled from the physical recipe.
        await ManualRecipeEditViewModel.InitializeEditPredictionAsync(AllIngredients,
                                                                      TargetRecipe,
                                                                      ColorantSetForRecipe,
                                                                      newJobMeasurementRecipePhysical,
                                                                      newJobMeasurementRecipePredicted,
                                                                      settings).ConfigureAwait(false);
    }

    /// <summary>
    /// Unlike the physical editor, this keeps the ingredients' sequences as the factory creates
    /// them and leaves the copy's formulation parameters and amounts unchanged.
    /// </summary>
    public JobMeasurementRecipe GetEditedObject()
    {
        var jobMeasurementRecipePredictedCopy = JobMeasurementRecipeFactory.Create(jobMeasurementRecipePredicted);
        jobMeasurementRecipePredictedCopy.Ingredients.ClearIKnowWhatIAmDoing();
        var _ingredients = ManualRecipeEditViewModel.GetEdited();
        var _physicalRecipeIngredients = JobRecipeIngredientFactory.Create(_ingredients);
        jobMeasurementRecipePredictedCopy.AddIngredients(_physicalRecipeIngredients);

        return jobMeasurementRecipePredictedCopy;
    }
}
