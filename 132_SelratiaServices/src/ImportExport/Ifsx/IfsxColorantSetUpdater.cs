/*
 * Merges an imported colorant set into an existing one, changing the existing set in place. Each
 * pairing of an original and an imported ingredient travels as an UpdateIngredientWrapper, built
 * by name in GetConfiguration on the automatic path or supplied by the caller on the manual path.
 * Both paths first snapshot the original spectrum conditions and a name-to-Oid map, then apply
 * each wrapper's update type to the set, then optionally recompute optical data for updated and
 * added ingredients over spectrum conditions compatible between original and imported data, and
 * finally optionally save. The original instance is what gets returned.
 */
namespace Selratia.Services.ImportExport.Ifsx;

using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Interfaces;

public class IfsxColorantSetUpdater(
    IColibriLogger log,
    IColorantSetRepository colorantSetRepository,
    IOpticalDataCalculator opticalDataCalculator,
    IInstrumentTypeService instrumentTypeService) : IIfsxColorantSetUpdater
{
    /// <summary>
    /// Builds the wrappers with GetConfiguration and then follows the same steps as the manual
    /// variant. An exception from the optical-data step, such as
    /// IncompatibleSpectrumFormatException, propagates after origColorantSet has already been
    /// changed in memory, and the save step is never reached.
    /// </summary>
    public async Task<ColorantSet> UpdateColorantSetAutomaticallyAsync(
        ColorantSet origColorantSet,
        ColorantSet importedColorantSet,
        bool persistDataInDb,
        bool calculateOpticalData,
        IProgress<ProgressInformation> progress = default,
        CancellationToken cancellationToken = default)
    {
        // Both snapshots are taken before any wrapper is applied, so they describe the set as it
        // was, including ingredients that the Remove step deletes afterwards.
        var origSpectrumConditions = origColorantSet.CollectDistinctSpectrumConditions();
        var origIngredientMap = CreateOrigIngredientMap(origColorantSet);

        var updateIngredientWrappers = this.GetConfiguration(origColorantSet, importedColorantSet);

        this.UpdateColorantSetWithIngredientWrappers(origColorantSet, updateIngredientWrappers, progress);

        // The same snapshot goes to both condition parameters: added ingredients are matched
        // against it directly, while updated ingredients use it only when the calculator finds no
        // conditions for the existing ingredient.
        this.CalculateIngredientOpticalDataWithSpecificSpectrumConditionsIfRequired(
            origColorantSet,
            calculateOpticalData,
            updateIngredientWrappers,
            origSpectrumConditions, 
            origIngredientMap,
            origSpectrumConditions, 
            progress);

        // Saving comes last, so a throw in the calculation step above means nothing is persisted.
        return await this.SaveColorantSetIfRequiredAsync(origColorantSet, persistDataInDb, progress, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Same sequence as the automatic variant, but the wrappers come from the caller. Their
    /// OldIngredient Oids must match entries of origColorantSet, because every later lookup is by
    /// Oid.
    /// </summary>
    public async Task<ColorantSet> UpdateColorantSetManuallyAsync(
        ColorantSet origColorantSet,
        ColorantSet importedColorantSet,
        List<UpdateIngredientWrapper> updateIngredientWrappers,
        bool persistDataInDb,
        bool calculateOpticalData,
        IProgress<ProgressInformation> progress = default,
        CancellationToken cancellationToken = default)
    {
        var origSpectrumConditions = origColorantSet.CollectDistinctSpectrumConditions();
        var origIngredientMap = CreateOrigIngredientMap(origColorantSet);

        this.UpdateColorantSetWithIngredientWrappers(origColorantSet, updateIngredientWrappers, progress);

        this.CalculateIngredientOpticalDataWithSpecificSpectrumConditionsIfRequired(
            origColorantSet,
            calculateOpticalData,
            updateIngredientWrappers,
            origSpectrumConditions, 
            origIngredientMap,
            origSpectrumConditions, 
            progress);

        return await this.SaveColorantSetIfRequiredAsync(origColorantSet, persistDataInDb, progress, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Pairs each original ingredient with the first imported ingredient of the same name, ignoring
    /// case, or with null; unmatched imported ingredients follow with a null original. Example:
    /// original [Red, White] and imported [red, Blue] give (Red, red), (White, null), (null, Blue),
    /// in that order.
    /// </summary>
    public List<UpdateIngredientWrapper> GetConfiguration(ColorantSet origColorantSet, ColorantSet importedColorantSet)
    {
        var items = new List<UpdateIngredientWrapper>();
        var alreadyProcessedNames = new List<string>();

        foreach (var ingredient in origColorantSet.ColorantSetIngredient)
        {
            var origIngredient = ingredient.Ingredient;
            // If the import holds two entries named like an original ingredient, only the first is
            // paired; the second fails the name filter below and is neither paired nor added.
            var table = importedColorantSet.ColorantSetIngredient
                .FirstOrDefault(i => i.Ingredient.Name.Equals(origIngredient.Name,
                    StringComparison.OrdinalIgnoreCase))?.Ingredient;

            items.Add(new UpdateIngredientWrapper(origIngredient, table));
            alreadyProcessedNames.Add(origIngredient.Name);
        }

        // This filter also ignores case, so an imported "RED" is not treated as new when the
        // original set has "Red".
        var newIngredients = importedColorantSet.ColorantSetIngredient
            .Where(i => !alreadyProcessedNames.Any(name => name.Equals(i.Ingredient.Name, StringComparison.OrdinalIgnoreCase)))
            .Select(i => i.Ingredient) 
            .ToList();

        foreach (var ingredient in newIngredients)
        {
            items.Add(new UpdateIngredientWrapper(null, ingredient));
        }

        return items;
    }

    /// <summary>
    /// Applies the wrappers in list order. The update type is read from each wrapper; this method
    /// does not decide it.
    /// </summary>
    private void UpdateColorantSetWithIngredientWrappers(
        ColorantSet origColorantSet,
        IEnumerable<UpdateIngredientWrapper> updateIngredientWrappers,
        IProgress<ProgressInformation> progress = default)
    {
        foreach (var configItem in updateIngredientWrappers)
        {
            progress?.Report(new ProgressInformation( 
                                $"Performing {configItem.IngredientUpdateType} for existing ingredient {configItem.OldIngredient?.Name ?? "Not available"} and imported ingredient {configItem.NewIngredient?.Name ?? "Not available"}"));
     
            switch (configItem.IngredientUpdateType)
            {
                case IngredientUpdateType.Update:
                    this.UpdateIngredient(origColorantSet, configItem);
                    break;

                case IngredientUpdateType.Add:
                    // The Recommended flag is set on the set entry returned by AddIngredient; on
                    // add, only binders are recommended.
                    var cSiToAdd = origColorantSet.AddIngredient(configItem.NewIngredient!);
                    if (cSiToAdd.Ingredient.IsBinder())
                    {
                        cSiToAdd.Recommended = true;
                    }

                    break;

                case IngredientUpdateType.NoUpdateAndSetToNotApproved:
                    // The ingredient is looked up by Oid in the live set so that the flag changes
                    // on the set's own object. If the lookup fails, an error is logged and the
                    // remaining wrappers are still processed.
                    var origCSItem = origColorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == configItem.OldIngredient!.Oid);
                    var origIngredient = origCSItem?.Ingredient;
                    if (origIngredient is not null)
                    {
                        origIngredient.Approved = false;

                        // Binder, white and black ingredients also lose their Recommended flag
                        // once they are disapproved.
                        if (origIngredient.IsBinder() || origIngredient.IsWhite() || origIngredient.IsBlack())
                        {
                            origCSItem!.Recommended = false;
                        }
                    }
                    else
                    {
                        log.ErrorFormat("Could not find old ingredient to dis-approve it: '{0}'.", configItem.OldIngredient?.Oid);
                    }

                    break;

                case IngredientUpdateType.Remove:
                    // If no entry has this Oid, the wrapper is skipped without logging.
                    var origIngredientCSI = origColorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == configItem.OldIngredient!.Oid);
                    if (origIngredientCSI is not null)
                    {
                        origColorantSet.ColorantSetIngredient.DeleteItem(origIngredientCSI);
                    }

                    break;

                default:
                    // Unknown enum values throw. NoUpdate is listed after default but is still
                    // matched normally, because the order of case labels does not matter in C#.
                    throw new ArgumentOutOfRangeException(nameof(configItem.IngredientUpdateType), configItem.IngredientUpdateType, "unknown IngredientUpdateType");

                case IngredientUpdateType.NoUpdate:
                    break;
            }
        }
    }

    /// <summary>
    /// Keys are compared with exact case. Dictionary.Add throws ArgumentException if two
    /// ingredients of the set have the same name with the same casing.
    /// </summary>
    private static Dictionary<string, Guid> CreateOrigIngredientMap(ColorantSet origColorantSet)
    {
        var origIngredientMap = new Dictionary<string, Guid>();

        foreach (var csi in origColorantSet.ColorantSetIngredient)
        {
            origIngredientMap.Add(csi.Ingredient.Name, csi.Ingredient.Oid);
        }

        return origIngredientMap;
    }

    /// <summary>
    /// When persistDataInDb is false the set is returned unsaved. The cancellation token reaches
    /// only the repository call.
    /// </summary>
    private async Task<ColorantSet> SaveColorantSetIfRequiredAsync(
        ColorantSet origColorantSet,
        bool persistDataInDb,
        IProgress<ProgressInformation> progress = default,
        CancellationToken cancellationToken = default)
    {
        if (persistDataInDb is false)
        {
            return origColorantSet;
        }

        progress?.Report(new ProgressInformation($"Saving ColorantSet: {origColorantSet.Name}"));
        await colorantSetRepository.SaveAsync(origColorantSet, cancellationToken).ConfigureAwait(false);
        progress?.Report(new ProgressInformation($"Successfully saved ColorantSet: {origColorantSet.Name}"));
        return origColorantSet;
    }

    private void UpdateIngredient(ColorantSet origColorantSet, UpdateIngredientWrapper updateIngredientWrapper)
    {
        Ingredient? origIngredient = null;
        if (updateIngredientWrapper.OldIngredient is not null)
        {
            // The wrapper's OldIngredient is used only for its Oid; the changes go to the matching
            // ingredient object inside the set.
            origIngredient = origColorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == updateIngredientWrapper.OldIngredient.Oid)?.Ingredient;
        }

        if (origIngredient is null)
        {
            // If there is no old ingredient, or its Oid is not in the set, the update is skipped
            // with a warning instead of an exception.
            log.Warn("origIngredient should not be null for update");
            return;
        }

        // Only the properties are taken over here; optical data for this ingredient is rebuilt
        // later, and only when calculateOpticalData is true.
        origIngredient.TakeOverTopLevelProperties(updateIngredientWrapper.NewIngredient!);
    }

    /// <summary>
    /// Only Update and Add wrappers get optical-data work; all other types are ignored. This runs
    /// after the wrappers have been applied, so added ingredients are already present in the set.
    /// </summary>
    private void CalculateIngredientOpticalDataWithSpecificSpectrumConditionsIfRequired(
        ColorantSet origColorantSet,
        bool calculateOpticalData,
        List<UpdateIngredientWrapper> updateIngredientWrappers,
        IList<SpectrumCondition> origSpectrumConditions,
        Dictionary<string, Guid> origIngredientMap,
        IList<SpectrumCondition> origColorantSetSpectrumConditions,
        IProgress<ProgressInformation> progress = default)
    {
        if (calculateOpticalData is false)
        {
            return;
        }

        foreach (var updateIngredientWrapper in updateIngredientWrappers)
        {
            switch (updateIngredientWrapper.IngredientUpdateType)
            {
                case IngredientUpdateType.Update:
                    var existingIngredient = updateIngredientWrapper.OldIngredient;
                    var importedIngredient = updateIngredientWrapper.NewIngredient;
                    this.CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
                        origColorantSet,
                        existingIngredient!, 
                        importedIngredient!, 
                        origIngredientMap, 
                        IngredientUpdateType.Update,
                        origColorantSetSpectrumConditions,
                        progress);
                    break;

                case IngredientUpdateType.Add:
                    // The imported ingredient's own Oid serves as its key in the original set. The
                    // First lookup in the overload below throws InvalidOperationException if no
                    // set entry has that Oid.
                    this.CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
                        origColorantSet, 
                        updateIngredientWrapper.NewIngredient!,
                        updateIngredientWrapper.NewIngredient!.Oid,
                        origSpectrumConditions,
                        origIngredientMap,
                        IngredientUpdateType.Add,
                        progress);
                    break;
            }
        }
    }

    /// <summary>
    /// Prepares an updated ingredient: it picks the conditions to match against, clears the old
    /// optical data, and then delegates to the overload that does the matching and calculation.
    /// </summary>
    private void CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
        ColorantSet origColorantSet,
        Ingredient oldIngredient,
        Ingredient newIngredient,
        Dictionary<string, Guid> origIngredientMap,
        IngredientUpdateType ingredientUpdateType,
        IList<SpectrumCondition> origColorantSetSpectrumConditions,
        IProgress<ProgressInformation> progress = default)
    {
        var existingIngredient = origColorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == oldIngredient.Oid)?.Ingredient;

        if (existingIngredient is null)
        {
            log.Warn("origIngredient should not be null here");
            return;
        }

        // These conditions are collected before the deletion below, which is the reason for this
        // order.
        var distinctSpectrumConditions = opticalDataCalculator.CollectDistinctSpectrumConditions(existingIngredient);

        // If the calculator returns no conditions for the ingredient, the set-wide snapshot from
        // before the update is used instead.
        if (distinctSpectrumConditions.Count == 0)
        {
            distinctSpectrumConditions = origColorantSetSpectrumConditions;
        }

        // Once deleted, the optical data stays gone in memory even if the delegate returns early
        // or throws.
        existingIngredient.OpticalDatas.DeleteAllItems();

        this.CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
            origColorantSet,
            newIngredient,
            oldIngredient.Oid,
            distinctSpectrumConditions,
            origIngredientMap,
            ingredientUpdateType,
            progress);
    }

    private void CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
        ColorantSet origColorantSet,
        Ingredient newIngredient,
        Guid ingredientOidInOrigColorantSet,
        IList<SpectrumCondition> origSpectrumConditions,
        Dictionary<string, Guid> origIngredientMap,
        IngredientUpdateType ingredientUpdateType,
        IProgress<ProgressInformation> progress = default)
    {
        // Matches the imported ingredient's conditions against the original ones. The matched
        // original conditions are the ones the calculation then uses.
        var newSpectrumConditions = opticalDataCalculator.CollectDistinctSpectrumConditions(newIngredient);
        IList<SpectrumCondition> spectrumConditionsToUseForCalculation = new List<SpectrumCondition>();
        // This is taken before the loop because CheckForSpectrumCondition removes matched entries
        // from newSpectrumConditions. It is used only for the exception message.
        var firstNewSpecCon = newSpectrumConditions.FirstOrDefault();
        // For each original condition, warning levels are tried from ALL down to
        // DIFF_SPECTRUM_CUTOFF, stopping at the first level that finds a match. Example: original
        // [A, B], imported [X], with X compatible with A at ALL: A is taken and X is used up, so B
        // finds nothing at any level, and the result is [A].
        foreach (var origSpectrumCondition in origSpectrumConditions)
        {
            if (this.CheckForSpectrumCondition(newSpectrumConditions, origSpectrumCondition,
                    spectrumConditionsToUseForCalculation, SPECTRUM_COMPATIBILITY_WARNING.ALL))
            {
                continue;
            }

            if (this.CheckForSpectrumCondition(newSpectrumConditions, origSpectrumCondition,
                    spectrumConditionsToUseForCalculation, SPECTRUM_COMPATIBILITY_WARNING.DIFF_SPECTRUM_DENSITY))
            {
                continue;
            }

            if (this.CheckForSpectrumCondition(newSpectrumConditions, origSpectrumCondition, spectrumConditionsToUseForCalculation,
                    SPECTRUM_COMPATIBILITY_WARNING.DIFF_SPECTRUM_FORMAT))
            {
                continue;
            }

            if (this.CheckForSpectrumCondition(newSpectrumConditions, origSpectrumCondition,
                    spectrumConditionsToUseForCalculation, SPECTRUM_COMPATIBILITY_WARNING.DIFF_SPECTRUM_SPEC_OPTICS))
            {
                continue;
            }

            this.CheckForSpectrumCondition(newSpectrumConditions, origSpectrumCondition, spectrumConditionsToUseForCalculation,
                SPECTRUM_COMPATIBILITY_WARNING.DIFF_SPECTRUM_CUTOFF);
        }

        // Throws InvalidOperationException if no set entry has the given Oid.
        var newIngredientFromColorantSet = origColorantSet.ColorantSetIngredient.First(csi => csi.IngredientOid == ingredientOidInOrigColorantSet).Ingredient;

        if (ingredientUpdateType == IngredientUpdateType.Update)
        {
            // Only updates copy the imported calibration samples onto the live ingredient; added
            // ingredients keep whatever calibrations they already have.
            newIngredientFromColorantSet.AddIngredientCalibrations(newIngredient.IngredientCalibrations.Select(i => i.Sample).ToList());
        }

        // This runs after the calibrations are copied, so the newly added samples have their
        // recipe Oids remapped as well.
        SetSolidRecipeIngredientOids(newIngredientFromColorantSet, origIngredientMap);

        // A missing calibration ends the work for this ingredient without an exception. Because
        // this check comes first, an ingredient without calibrations never reaches the
        // incompatibility throw.
        if (newIngredientFromColorantSet.IngredientCalibrations.Count == 0)
        {
            progress?.Report(new ProgressInformation($" No CalibrationSamples found for ingredient {newIngredientFromColorantSet.Name} with oid {ingredientOidInOrigColorantSet} of existing Colorant Set: {origColorantSet.Name}. Aborting OpticalData calculation for this ingredient"));
            return;
        }

        if (spectrumConditionsToUseForCalculation.Count < 1)
        {
            progress?.Report(new ProgressInformation("Spectrum Conditions of imported ColorantSet do not match Spectrum Conditions of existing Colorant Set: " + origColorantSet.Name + ". Aborting update operation"));
            // The exception carries the formats of the first original and the first imported
            // condition, taken from before any were consumed.
            throw new IncompatibleSpectrumFormatException(origSpectrumConditions.FirstOrDefault()?.TryGetSpectrumFormat(),
                firstNewSpecCon?.TryGetSpectrumFormat());
        }

        var warnings = opticalDataCalculator.CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
            origColorantSet,
            ingredientOidInOrigColorantSet,
            spectrumConditionsToUseForCalculation,
            progress);

        // Every warning that is not null is reported through progress; null entries are skipped.
        foreach (var warning in warnings)
        {
            if (warning is not null)
            {
                progress?.Report(new ProgressInformation($"'{warning.Name}' : '{warning.Description}'"));
            }
        }
    }

    /// <summary>
    /// Points solid recipes in the ingredient's calibration samples at the original ingredients'
    /// Oids by exact, case-sensitive name. Example: with map {"White": g1}, a recipe named "White"
    /// gets g1, while one named "white" or a name missing from the map keeps its Oid.
    /// </summary>
    private static void SetSolidRecipeIngredientOids(Ingredient newIngredientFromColorantSet, Dictionary<string, Guid> origIngredientMap)
    {
        foreach (var ingredientDict in origIngredientMap)
        {
            foreach (var ingredientCalibration in newIngredientFromColorantSet.IngredientCalibrations)
            {
                foreach (var solidRecipe in ingredientCalibration.Sample.SolidRecipes)
                {
                    if (solidRecipe.IngredientName == ingredientDict.Key)
                    {
                        solidRecipe.IngredientOid = ingredientDict.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true and records origSpectrumCondition when any remaining imported condition is
    /// compatible at this level. The matched imported condition is removed, so it cannot pair with
    /// a second original condition.
    /// </summary>
    private bool CheckForSpectrumCondition(IList<SpectrumCondition> newSpectrumConditions, SpectrumCondition origSpectrumCondition,
        IList<SpectrumCondition> spectrumConditionsToUseForCalculation, SPECTRUM_COMPATIBILITY_WARNING warningLevel)
    {
        var newSpectrumCondition = newSpectrumConditions.FirstOrDefault(s => s.IsSpectrumConditionCompatible(origSpectrumCondition, warningLevel, instrumentTypeService));

        if (newSpectrumCondition is not null)
        {
            spectrumConditionsToUseForCalculation.Add(origSpectrumCondition);
            newSpectrumConditions.Remove(newSpectrumCondition);
            return true;
        }

        return false;
    }
}
