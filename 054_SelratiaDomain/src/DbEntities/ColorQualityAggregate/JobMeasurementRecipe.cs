/*
 * Holds one recipe of a job measurement: colorant set and template references, four parameter sets
 * each kept as a typed object and as a string, a tracked ingredient collection and transient
 * display values. Ingredients get a foreign key to the recipe when they are added, and SetOid and
 * CreateNewGuids rewrite those keys whenever the recipe's own Oid changes, so the children keep
 * pointing at their parent. Deletion and re-identification cascade from the recipe to every
 * ingredient. Ordered reads sort a copy by Sequence and leave the live collection as it is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Result.Enums;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementRecipe
    : ModelBase,
        IDeletable
{
    private string businessId = string.Empty;
    private JobMeasurement jobMeasurement;
    /// <summary>
    /// Readonly and created empty, so Ingredients always returns this one collection; callers add
    /// to it rather than replace it.
    /// </summary>
    private readonly ManualTrackingCollection<JobRecipeIngredient> ingredients = [];
    private Guid colorantSetOid;
    private Guid colormatchTemplateOid;
    private Guid industryGuid;
    private Guid subIndustryGuid;
    private CQCalculationParameters calculationParameters;
    private string calculationParametersBlob;
    private CQFormulationParameters formulationParameters;
    private string formulationParametersBlob;
    private CQCombinatoricsParameters combinatoricsParameters;
    private string combinatoricsParametersBlob;
    private CQExpertSystemParameters expertSystemParameters;
    private string expertSystemParametersBlob;
    private KeyValuePairs transientWarnings;

    /// <summary>
    /// Reverse navigation to the respective JobMeasurement.
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "JoMe")]
    public JobMeasurement? JobMeasurement
    {
        get => jobMeasurement;
        set => SetValue(ref jobMeasurement, value);
    }

    [ModelProperty(PropertyAlias = "CoSeOi")]
    public Guid ColorantSetOid
    {
        get => colorantSetOid;
        set => SetValuePersistent(ref colorantSetOid, value);
    }

    [ModelProperty(PropertyAlias = "CoTeOi")]
    public Guid ColormatchTemplateOid
    {
        get => colormatchTemplateOid;
        set => SetValuePersistent(ref colormatchTemplateOid, value);
    }

    /// <summary>
    /// The false argument makes the obsolete mark a warning only, so existing callers still compile
    /// and the value is still set through SetValuePersistent.
    /// </summary>
    [Obsolete("Please take it from the ColorantSet defined on the respective target.", false)]
    [ModelProperty(PropertyAlias = "InOi")]
    public Guid IndustryGuid
    {
        get => industryGuid;
        set => SetValuePersistent(ref industryGuid, value);
    }

    [Obsolete("Please take it from the ColorantSet defined on the respective target.", false)]
    [ModelProperty(PropertyAlias = "SuInOi")]
    public Guid SubIndustryGuid
    {
        get => subIndustryGuid;
        set => SetValuePersistent(ref subIndustryGuid, value);
    }

    /// <summary>
    /// Each parameter set has a typed member, marked DeblobbedEntity and set through SetValue, and
    /// a string member, marked BlobbedEntity and set through SetValuePersistent; no code in this
    /// class copies one into the other.
    /// </summary>
    [DeblobbedEntity(PropertyAlias = "CaPa")]
    public CQCalculationParameters? CalculationParameters
    {
        get => calculationParameters;
        set => SetValue(ref calculationParameters, value);
    }

    [BlobbedEntity(PropertyAlias = "CaPaBl")]
    public string CalculationParametersBlob
    {
        get => calculationParametersBlob;
        set => SetValuePersistent(ref calculationParametersBlob, value);
    }

    [DeblobbedEntity(PropertyAlias = "FoPa")]
    public CQFormulationParameters? FormulationParameters
    {
        get => formulationParameters;
        set => SetValue(ref formulationParameters, value);
    }

    [BlobbedEntity(PropertyAlias = "FoPaBl")]
    public string FormulationParametersBlob
    {
        get => formulationParametersBlob;
        set => SetValuePersistent(ref formulationParametersBlob, value);
    }

    [DeblobbedEntity(PropertyAlias = "CoPa")]
    public CQCombinatoricsParameters? CombinatoricsParameters
    {
        get => combinatoricsParameters;
        set => SetValue(ref combinatoricsParameters, value);
    }

    [BlobbedEntity(PropertyAlias = "CoPaBl")]
    public string CombinatoricsParametersBlob
    {
        get => combinatoricsParametersBlob;
        set => SetValuePersistent(ref combinatoricsParametersBlob, value);
    }

    [DeblobbedEntity(PropertyAlias = "ExPa")]
    public CQExpertSystemParameters? ExpertSystemParameters
    {
        get => expertSystemParameters;
        set => SetValue(ref expertSystemParameters, value);
    }

    [BlobbedEntity(PropertyAlias = "ExPaBl")]
    public string ExpertSystemParametersBlob
    {
        get => expertSystemParametersBlob;
        set => SetValuePersistent(ref expertSystemParametersBlob, value);
    }

    [ModelProperty(PropertyAlias = "BuId")]
    public string BusinessId
    {
        get => businessId;
        set => SetValuePersistent(ref businessId, value);
    }
    
    [ModelProperty(PropertyAlias = "In")]
    public ManualTrackingCollection<JobRecipeIngredient> Ingredients => ingredients;

    [TransientAttribute(PropertyAlias = "KeVaPa")]
    public KeyValuePairs TransientWarnings => transientWarnings ??= new KeyValuePairs();


    [TransientAttribute(PropertyAlias = "SeWa")]
    public string? SeWarning { get; set; }


    [TransientAttribute(PropertyAlias = "ReIn")]
    public string? RecipeInfo { get; set; }


    [TransientAttribute(PropertyAlias = "TrInFiTh")]
    public double TransientInkFilmThickness { get; set; }


    [TransientAttribute(PropertyAlias = "InFiThMi")]
    public double TransientInkFilmThicknessMinimum { get; set; }

    public void AddJobRecipeIngredient(JobRecipeIngredient newJobRecipeIngredient)
    {
        AddJobRecipeIngredients([newJobRecipeIngredient]);
    }

    public void AddJobRecipeIngredients(IList<JobRecipeIngredient> newJobRecipeIngredients)
    {
        // Unlike AddIngredients, a null list throws here on enumeration. Only
        // JobMeasurementRecipeOid is set, copied from the current Oid, and each ingredient's
        // JobMeasurementRecipe navigation is left as it was.
        foreach (var ing in newJobRecipeIngredients)
        {
            Ingredients.Add(ing);
            ing.JobMeasurementRecipeOid = Oid;
        }
    }

    /// <summary>
    /// Kind of Clone
    /// </summary>
    public IReadOnlyCollection<JobRecipeIngredient> GetOrderedIngredients()
    {
        // Returns a new list sorted by Sequence, so changing that list leaves Ingredients
        // untouched, but its elements are the same ingredient objects. OrderBy is stable, so
        // ingredients with equal sequences keep their collection order.
        return GetOrderedSolidRecipesInternal();
    }

    private IReadOnlyCollection<JobRecipeIngredient> GetOrderedSolidRecipesInternal()
    {
        return Ingredients.OrderBy(r => r.Sequence).ToList();
    }

    private int GetLargestSequence()
    {
        var solidIngredients = GetOrderedSolidRecipesInternal();
        var lastIngredient = solidIngredients.LastOrDefault();
        // Sequences 1, 3 and 2 sort to 1, 2, 3 and give 3; with no ingredients LastOrDefault
        // yields null and the result is 0.
        return lastIngredient?.Sequence ?? 0;
    }

    private static JobRecipeIngredient CreateSolvent(int largestSequence)
    {
        // Sequence is one past the given value, so a largest sequence of 3 gives 4 and the solvent
        // sorts last, while an empty recipe (0) gives 1. No recipe key is set here, so one of the
        // add methods has to link it.
        return new JobRecipeIngredient
        {
            Oid = SequentialGuidCreator.NewGuid(),
            Sequence = largestSequence + 1,
            IngredientOid = INGREDIENT_GUID.SOLVENT_OID,
            IngredientType = IngredientType.Solvent,
            IngredientName = LiteralsResx.SOLVENT,
            GravimetricContent = 0.0,
            ExpertRating = EXPERTSYSTEM_RATING.GREEN,
            IngredientBindConc = 0.0,
            IngredientConc = 100.0,
            IngredientDensity = 1.0,
            Viscosity = 0.0,
            SolvConc = 0.0,
            InkConc = 0.0,
            ViscosityUnit = Constants.Constants.DefaultViscosityUnit,
            HeavyInkViscosity = 0.0,
            InkPasteConc = 100.0,
            IsFixed = false,
            IngredientPrice = 0.0M,
            ColorPreview = "",
            IngredientColorGroup = ColorGroup.None,
            ConcentrationFactor = 1.0,
            ProductCode = "",
            LotNo = "",
            Comment = ""
        };
    }

    public void SetTrackingStateToDeleted()
    {
        // The recipe is marked first, then each ingredient marks itself, so the deletion covers
        // every ingredient currently in the collection.
        TrackingState = TrackingState.Deleted;
        if (Ingredients is null)
        {
            return;
        }

        foreach (var ingredient in Ingredients)
        {
            ingredient.SetTrackingStateToDeleted();
        }
    }

    public void AddIngredients(IList<JobRecipeIngredient>? newRecipeIngredients)
    {
        if (newRecipeIngredients is null)
        {
            return;
        }
        // Linking before AddRange means each ingredient carries both the navigation and the key,
        // the recipe's current Oid, by the time it enters the collection.
        foreach(var newRecipeIngredient in newRecipeIngredients)
        {
            newRecipeIngredient.SetJobMeasurementRecipe(this);
        }
        Ingredients.AddRange(newRecipeIngredients);
    }

    public string? GetName()
    {
        return JobMeasurement?.Name;
    }

    public bool IsInkMatch()
    {
        // A null CalculationParameters yields a null result type, which is not INKMATCH, so the
        // answer is false rather than an exception.
        return CalculationParameters?.ResultType == CQResultType.INKMATCH;
    }

    public void SetOid(Guid guid)
    {
        // Every ingredient's recipe key is rewritten to the new Oid so the children follow the
        // parent.
        Oid = guid;

        if (Ingredients is null)
        {
            return;
        }

        foreach (var ingredient in Ingredients)
        {
            ingredient.JobMeasurementRecipeOid = Oid;
        }
    }

    public void CreateNewGuids(Guid parentOid, bool setTrackingStateAdded)
    {
        // Ingredients get fresh Oids first. SetOid then gives the recipe parentOid as its own Oid
        // and rewrites each ingredient's recipe key, which the ingredient's own CreateNewGuids
        // does not touch. A recipe with two ingredients ends with two new ingredient Oids, both
        // keyed to parentOid.
        foreach (var newJobRecipeIngredient in Ingredients)
        {
            newJobRecipeIngredient.CreateNewGuids(setTrackingStateAdded);
        }
        SetOid(parentOid);

        // With setTrackingStateAdded false the tracking state stays as it was, but the Oid is
        // still replaced.
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }
}
