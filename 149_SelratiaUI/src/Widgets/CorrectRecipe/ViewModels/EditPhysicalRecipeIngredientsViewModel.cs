/*
 * Builds the screen for hand-editing a physical job measurement recipe's ingredients, combining a
 * thickness-definition selector with a shared recipe edit view model. InitializeAsync must run
 * first: it null-checks the inputs, copies the physical and last physical recipes, and then
 * initialises the selector, loads the ingredients and initialises the edit view model, in that
 * order. Choosing a thickness definition rewrites the physical recipe's formulation parameters
 * through the subscribed handler. GetEditedObject then assembles a new recipe from the edited
 * ingredients, and Dispose detaches the handler.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Widgets.EditRecipe.ViewModels;
using Selratia.Ui.Widgets.ThicknessDefinitionSelection.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Ui.Widgets.CorrectRecipe.ViewModels;
public class EditPhysicalRecipeIngredientsViewModel : AbstractJobMeasurementRecipeIngredientViewModel
{
    private ThicknessDefinitionSelectionViewModel thicknessDefinitionSelectionViewModel;
    private EditRecipeViewModel physicalRecipeEditViewModel;

    /// <summary>
    /// Factory copy of the optional last physical recipe; null when the caller supplied none, and
    /// reset on every InitializeAsync call so an earlier value never survives.
    /// </summary>
    private JobMeasurementRecipe lastJobMeasurementRecipePhysicalCopy;
    public EditPhysicalRecipeIngredientsViewModel(
        IWhiteLabelService whiteLabelService,
        IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository,
        IColibriLoggerSingleton logger,
        IJobRecipeIngredientFactory jobRecipeIngredientFactory,
        IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
        IJobFormulationService jobFormulationService,
        ThicknessDefinitionSelectionViewModel tdsvm,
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

        ThicknessDefinitionSelectionViewModel = tdsvm;
        // Subscribed for the lifetime of this object; Dispose removes it, and removal with a new
        // delegate works because delegates compare equal by target and method.
        ThicknessDefinitionSelectionViewModel.ThicknessDefinitionChanged += new ThicknessDefinitionChangedEventHandler(ThicknessDefinitionChangedAsync);
        PhysicalRecipeEditViewModel = ervm;
    }
    public ThicknessDefinitionSelectionViewModel ThicknessDefinitionSelectionViewModel
    {
        get
        {
            return thicknessDefinitionSelectionViewModel;
        }
        private set
        {
            SetValue(ref thicknessDefinitionSelectionViewModel, value);
        }
    }
    public EditRecipeViewModel PhysicalRecipeEditViewModel
    {
        get
        {
            return physicalRecipeEditViewModel;
        }
        private set
        {
            SetValue(ref physicalRecipeEditViewModel, value);
        }
    }

    public async Task InitializeAsync(ColorantSet newColorantSetForRecipe,
                                      JobMeasurementRecipe newTargetRecipe,
                                      JobMeasurementRecipe newJobMeasurementRecipePhysical,
                                      JobMeasurementRecipe newLastJobMeasurementRecipePhysical,
                                      ColorQualityWizardRecipeSettings settings)
    {
        Check.ArgumentNullCheck(newTargetRecipe, nameof(newTargetRecipe), nameof(InitializeAsync));
        Check.ArgumentNullCheck(newColorantSetForRecipe, nameof(newColorantSetForRecipe), nameof(InitializeAsync));
        Check.ArgumentNullCheck(newJobMeasurementRecipePhysical, nameof(newJobMeasurementRecipePhysical), nameof(InitializeAsync));

        // Initialize receives this copy rather than the caller's object, while the edit view model
        // further down is still given the uncopied argument.
        var newJobMeasurementRecipePhysicalCopy = JobMeasurementRecipeFactory.Create(newJobMeasurementRecipePhysical);

        Initialize(newColorantSetForRecipe, newTargetRecipe, newJobMeasurementRecipePhysicalCopy);

        lastJobMeasurementRecipePhysicalCopy = null;
        if (newLastJobMeasurementRecipePhysical != null)
        {
            lastJobMeasurementRecipePhysicalCopy = JobMeasurementRecipeFactory.Create(newLastJobMeasurementRecipePhysical);
        }

        Logger.Debug("Init EditPhysicalRecipeIngredientsViewModel.");

        // Reads JobMeasurementRecipePhysical, so it has to run after Initialize; it seeds the
        // selector with the recipe's colorant set, relative thickness and current thickness
        // definition.
        await ThicknessDefinitionSelectionViewModel
            .InitAsync(JobMeasurementRecipePhysical.ColorantSetOid,
                       JobMeasurementRecipePhysical.FormulationParameters.ThicknessDefinitionRelativeThickness,
                       JobMeasurementRecipePhysical.FormulationParameters.ThicknessDefinitionOid).ConfigureAwait(false);


        // Awaited before AllIngredients is handed to the edit view model, so the list is loaded by
        // the time it is passed on.
        await LoadAvailableIngredientsAsync(RamphastosCancellationToken).ConfigureAwait(false);
        await PhysicalRecipeEditViewModel.InitializeEditPhysicalAsync(AllIngredients,
                                                                      TargetRecipe,
                                                                      newColorantSetForRecipe,
                                                                      newJobMeasurementRecipePhysical,
                                                                      lastJobMeasurementRecipePhysicalCopy,
                                                                      settings).ConfigureAwait(false);
    }
    /// <summary>
    /// Returns a new recipe rather than changing the held one: a copy of the physical recipe has
    /// its ingredients replaced by the edited ones, renumbered and with amounts recomputed.
    /// </summary>
    public JobMeasurementRecipe GetEditedObject()
    {
        var jobMeasurementRecipePhysicalCopy = JobMeasurementRecipeFactory.Create(JobMeasurementRecipePhysical);
        jobMeasurementRecipePhysicalCopy.Ingredients.ClearIKnowWhatIAmDoing();
        var _ingredients = PhysicalRecipeEditViewModel.GetEdited();
        var _physicalRecipeIngredients = JobRecipeIngredientFactory.Create(_ingredients);
        // Sequences are reassigned from 1 in the order the factory returns the ingredients,
        // dropping any earlier numbering; three edited ingredients become 1, 2 and 3.
        var sequence = 1;
        foreach (var item in _physicalRecipeIngredients)
        {
            item.Sequence = sequence;
            sequence++;
        }
        jobMeasurementRecipePhysicalCopy.AddIngredients(_physicalRecipeIngredients);

        // The total gravimetric content drives the amount parameters, e.g. ingredients with 2, 3
        // and 5 give 10 to WithAllAmounts; with no ingredients the sum is 0.
        var gCont = jobMeasurementRecipePhysicalCopy.Ingredients.Sum(i => i.GravimetricContent);
        jobMeasurementRecipePhysicalCopy.FormulationParameters = CQFormulationParameters.WithAllAmounts(jobMeasurementRecipePhysicalCopy.FormulationParameters, gCont);
        return jobMeasurementRecipePhysicalCopy;
    }
    public override void Dispose()
    {
        // The base class is disposed before the edit view model, and the handler is detached only
        // when a selector is present.
        base.Dispose();
        PhysicalRecipeEditViewModel.Dispose();
        if (ThicknessDefinitionSelectionViewModel != null)
        {
            ThicknessDefinitionSelectionViewModel.ThicknessDefinitionChanged -= new ThicknessDefinitionChangedEventHandler(ThicknessDefinitionChangedAsync);
        }
    }

    /// <summary>
    /// Replaces the physical recipe's formulation parameters with values copied from the chosen
    /// definition, but only when a definition arrives and the recipe has parameters; otherwise
    /// nothing changes.
    /// </summary>
    private async Task ThicknessDefinitionChangedAsync(ThicknessDefinitionChangedEventArgs thicknessDefinitionChangedEventArgs)
    {
        var thicknessDefinition = thicknessDefinitionChangedEventArgs?.ThicknessDefinition;
        if (thicknessDefinition != null)
        {
            if (JobMeasurementRecipePhysical?.FormulationParameters != null)
            {
                JobMeasurementRecipePhysical.FormulationParameters = CQFormulationParameters.WithThicknessDefinition(
                    JobMeasurementRecipePhysical.FormulationParameters,
                    thicknessDefinition?.Oid ?? Guid.Empty,
                    thicknessDefinition?.Id ?? "",
                    thicknessDefinition?.Name ?? "",
                    thicknessDefinition?.Info ?? "",
                    ResultMapper.ToCQTHICKNESS_UNITEnum(thicknessDefinition?.UnitEnum ?? ThicknessUnit.Default().UnitEnum),
                    thicknessDefinition != null ? ResultMapper.ToCQPrintProcessEnum(thicknessDefinition!.PrintProcessEnum) : ResultMapper.ToCQPrintProcessEnum(Domain.Constants.PrintProcess.Default().Enum),
                    ResultMapper.ToCQThicknessDefinitionModeEnum(thicknessDefinition.ModeEnum),
                    thicknessDefinition?.ColorantSetOid ?? Guid.Empty,
                    thicknessDefinition?.RelativeThickness ?? 1d);
            }
        }
        // This zero-length wait runs whether or not the parameters were replaced.
        await SleepService.WaitAsync(TimeSpan.Zero, RamphastosCancellationToken).ConfigureAwait(false);
    }
}
