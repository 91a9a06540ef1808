/*
 * Stores one ingredient line of a JobMeasurementRecipe: a key and a navigation back to the recipe,
 * identity and display data for the ingredient, concentrations, viscosity and a single amount
 * value. Every property setter goes through SetValuePersistent, and every double getter passes its
 * stored field through GetSqlCompatibleNonNullValue before returning it. Most method-style
 * accessors simply read or write the matching property, so their results depend on the property
 * getters, including the fallback in ConcentrationFactor. GetAmount and SetAmount map every
 * supported amount type onto the one GravimetricContent field.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobRecipeIngredient
    : ModelBase, IRecipeIngredient
{
    private Guid jobMeasurementRecipeOid;
    private JobMeasurementRecipe jobMeasurementRecipe;
    private Guid ingredientOid;
    private string ingredientName = string.Empty;
    private string colorPreview;
    private string colorIndex;
    private IngredientType ingredientType;
    private ColorGroup ingredientColorGroup;
    private int sequence;
    private EXPERTSYSTEM_RATING expertRating;
    private double ingredientBindConc;
    private double ingredientConc;
    private double ingredientDensity;
    private double viscosity;
    private VISCOSITY_UNIT viscosityUnit;
    private double solvConc;
    private double inkConc;
    private double inkPasteConc;
    private bool isFixed;
    private decimal ingredientPrice;
    private string productCode;
    private string lotNo;
    private string comment;
    private double gravimetricContent;
    private double concentrationFactor;
    private double heavyInkViscosity;
    private double inkTechBinderConc;

    [ModelProperty(PropertyAlias = "MeReOi")]
    public Guid JobMeasurementRecipeOid
    {
        get => jobMeasurementRecipeOid;
        set => SetValuePersistent(ref jobMeasurementRecipeOid, value);
    }

    [ReverseNavigationProperty(PropertyAlias = "MeRe")]
    public JobMeasurementRecipe? JobMeasurementRecipe
    {
        get => jobMeasurementRecipe;
        // The navigation and JobMeasurementRecipeOid have independent setters.
        // SetJobMeasurementRecipe assigns both together, while assigning either property directly
        // leaves the other as it was.
        set => SetValuePersistent(ref jobMeasurementRecipe, value);
    }

    [ModelProperty(PropertyAlias = "InOi")]
    public Guid IngredientOid
    {
        get => ingredientOid;
        set => SetValuePersistent(ref ingredientOid, value);
    }

    [ModelProperty(PropertyAlias = "InNa")]
    public string IngredientName
    {
        get => ingredientName;
        set => SetValuePersistent(ref ingredientName, value);
    }

    [ModelProperty(PropertyAlias = "CoPr")]
    public string ColorPreview
    {
        get => colorPreview;
        set => SetValuePersistent(ref colorPreview, value);
    }

    [ModelProperty(PropertyAlias = "CoIn")]
    public string? ColorIndex
    {
        get => colorIndex;
        set => SetValuePersistent(ref colorIndex, value);
    }

    [ModelProperty(PropertyAlias = "InTy")]
    public IngredientType IngredientType
    {
        get => ingredientType;
        set => SetValuePersistent(ref ingredientType, value);
    }

    [ModelProperty(PropertyAlias = "InCoGr")]
    public ColorGroup IngredientColorGroup
    {
        get => ingredientColorGroup;
        set => SetValuePersistent(ref ingredientColorGroup, value);
    }

    [ModelProperty(PropertyAlias = "Se")]
    public int Sequence
    {
        get => sequence;
        // Sort key for the recipe's ordered view of its ingredients: lower values come first, and
        // nothing here rejects duplicate values.
        set => SetValuePersistent(ref sequence, value);
    }

    [ModelProperty(PropertyAlias = "ExRa")]
    public EXPERTSYSTEM_RATING ExpertRating
    {
        get => expertRating;
        set => SetValuePersistent(ref expertRating, value);
    }

    [ModelProperty(PropertyAlias = "InBiCo")]
    public double IngredientBindConc
    {
        // The setter hands the raw field to SetValuePersistent, so GetSqlCompatibleNonNullValue
        // applies only when the value is read.
        get => ingredientBindConc.GetSqlCompatibleNonNullValue();
        set => SetValuePersistent(ref ingredientBindConc, value);
    }

    [ModelProperty(PropertyAlias = "IngCon")]
    public double IngredientConc
    {
        get => ingredientConc.GetSqlCompatibleNonNullValue();
        set => SetValuePersistent(ref ingredientConc, value);
    }

    [ModelProperty(PropertyAlias = "InDe")]
    public double IngredientDensity
    {
        get => ingredientDensity.GetSqlCompatibleNonNullValue();
        set => SetValuePersistent(ref ingredientDensity, value);
    }

    [ModelProperty(PropertyAlias = "Vi")]
    public double Viscosity
    {
        get => viscosity.GetSqlCompatibleNonNullValue();
        set => SetValuePersistent(ref viscosity, value);
    }

    [ModelProperty(PropertyAlias = "ViUn")]
    public VISCOSITY_UNIT ViscosityUnit
    {
        get => viscosityUnit;
        set => SetValuePersistent(ref viscosityUnit, value);
    }
    

    [ModelProperty(PropertyAlias = "SoCo")]
    public double SolvConc 
    { 
        get => solvConc.GetSqlCompatibleNonNullValue(); 
        set => SetValuePersistent(ref solvConc, value); 
    }

    [ModelProperty(PropertyAlias = "InkCon")]
    public double InkConc 
    { 
        get => inkConc.GetSqlCompatibleNonNullValue(); 
        set => SetValuePersistent(ref inkConc, value); 
    }

    [ModelProperty(PropertyAlias = "InPaCo")]
    public double InkPasteConc
    {
        get => inkPasteConc.GetSqlCompatibleNonNullValue();
        set => SetValuePersistent(ref inkPasteConc, value); 
    }

    [ModelProperty(PropertyAlias = "IsFi")]
    public bool IsFixed
    {
        get => isFixed;
        set => SetValuePersistent(ref isFixed, value);
    }

    [ModelProperty(PropertyAlias = "InPr")]
    public decimal IngredientPrice
    {
        get => ingredientPrice;
        set => SetValuePersistent(ref ingredientPrice, value);
    }

    [ModelProperty(PropertyAlias = "PrCo")]
    public string? ProductCode
    {
        get => productCode;
        set => SetValuePersistent(ref productCode, value);
    }

    /// <summary>
    /// Lot number of the ingredient
    /// </summary>
    [ModelProperty(PropertyAlias = "LoNo")]
    public string? LotNo
    {
        get => lotNo;
        set => SetValuePersistent(ref lotNo, value);
    }

    /// <summary>
    /// Comment e.g. for the measurement that will be saved into the DB if synchroinzed
    /// </summary>
    [ModelProperty(PropertyAlias = "Com")]
    public string? Comment
    {
        get => comment;
        set => SetValuePersistent(ref comment, value);
    }

    [ModelProperty(PropertyAlias = "GrCo")]
    public double GravimetricContent
    {
        get => gravimetricContent.GetSqlCompatibleNonNullValue();
        // Uses SetValuePersistent, so changing the amount is recorded as a persisted change the
        // way the other columns are.
        set => SetValuePersistent(ref gravimetricContent, value);
    }

    [TransientAttribute(PropertyAlias = "CoFa")]
    public double ConcentrationFactor
    {
        // A converted value of 0 counts as unset and reads as 1, so a new ingredient, whose field
        // defaults to 0.0, reports 1, and setting 0 also reads back as 1. Any nonzero converted
        // value is returned unchanged, so this property never reads as 0.
        get => concentrationFactor.GetSqlCompatibleNonNullValue() != 0
            ? concentrationFactor.GetSqlCompatibleNonNullValue()
            : 1;
        set => SetValuePersistent(ref concentrationFactor, value);
    }
    
    [TransientAttribute(PropertyAlias = "HeInVi")]
    public double HeavyInkViscosity
    {
        get => heavyInkViscosity.GetSqlCompatibleNonNullValue();
        set => SetValuePersistent(ref heavyInkViscosity, value);
    }
    
    [TransientAttribute(PropertyAlias = "InTeBiCo")]
    public double InkTechBinderConc
    {
        get => inkTechBinderConc.GetSqlCompatibleNonNullValue();
        set => SetValuePersistent(ref inkTechBinderConc, value);
    }

    public double GetViscosityOrDefault()
    {
        // Returns the property, so any default comes from the property getter. For the
        // concentration factor, for example, that means 1 when it is unset.
        return Viscosity;
    }

    public double GetHeavyInkViscosityOrDefault()
    {
        return HeavyInkViscosity;
    }

    public VISCOSITY_UNIT GetViscosityUnitOrDefault()
    {
        return ViscosityUnit;
    }

    public double GetSolvConcOrDefault()
    {
        return SolvConc;
    }

    public double GetInkConcOrDefault()
    {
        return InkConc;
    }

    public double GetInkPasteConcOrDefault()
    {
        return InkPasteConc;
    }

    public double GetInkTechBinderConcOrDefault()
    {
        return InkTechBinderConc;
    }

    public double GetIngredientDensityOrDefault()
    {
        return IngredientDensity;
    }

    public double GetConcentrationFactorOrDefault()
    {
        return ConcentrationFactor;
    }

    public double GetIngredientConcOrDefault()
    {
        return IngredientConc;
    }

    public double GetIngredientBindConcOrDefault()
    {
        return IngredientBindConc;
    }

    public IngredientType GetIngredientType()
    {
        return IngredientType;
    }

    public ColorGroup GetIngredientColorGroup()
    {
        return IngredientColorGroup;
    }

    public bool GetIsFixedOrDefault()
    {
        return IsFixed;
    }

    public bool GetFixFormulationConcentration()
    {
        throw new NotImplementedException();
    }

    public string GetLotNo()
    {
        // A null lot number comes back as an empty string, whereas GetComment returns Comment as
        // stored, which can be null.
        return LotNo ?? "";
    }

    public string GetComment()
    {
        return Comment;
    }

    public void SetComment(string? newComment) // other Ingredients have string, not string?
    {
        Comment = newComment;
    }

    public string GetColorPreview()
    {
        return ColorPreview;
    }

    public int GetSequence()
    {
        return Sequence;
    }

    public void SetSequence(int newSequence)
    {
        // Changing the sequence moves the ingredient within the recipe's ordered list. Nothing
        // here renumbers the other ingredients.
        Sequence = newSequence;
    }

    public void SetInkPasteConc(double val)
    {
        InkPasteConc = val;
    }

    public void SetInkTechBinderConc(double val)
    {
        inkTechBinderConc = val;
    }

    public void SetDefaultConcentrationFactorIfIsNull()
    {
    }

    public void SetIsFixed(bool newIsFixed)
    {
        IsFixed = newIsFixed;
    }

    public void SetFixFormulationConcentration(bool newFixFormulationConcentration)
    {
        throw new NotImplementedException();
    }

    public double GetAmount(AmountTypeEnum amountType)
    {
        // All five amount types read the same GravimetricContent, so the type only decides whether
        // the call is accepted. Any other enum value, including an undefined numeric cast, throws
        // ArgumentOutOfRangeException. For example, after SetAmount(12.5,
        // AmountTypeEnum.PasteInk), GetAmount(AmountTypeEnum.Formulation) reads that same stored
        // field.
        switch (amountType)
        {
            case AmountTypeEnum.Concentration:
            case AmountTypeEnum.Formulation:
            case AmountTypeEnum.HeavyInk:
            case AmountTypeEnum.PasteInk:
            case AmountTypeEnum.PrintReadyInk:
                return GravimetricContent;
            default:
                throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null);
        }
    }

    public void SetAmount(double val, AmountTypeEnum amountType)
    {
        // Writing under any accepted type overwrites the one shared amount, so there is no
        // separate amount per type. A rejected type throws before anything is written.
        switch (amountType)
        {
            case AmountTypeEnum.Concentration:
            case AmountTypeEnum.Formulation:
            case AmountTypeEnum.HeavyInk:
            case AmountTypeEnum.PasteInk:
            case AmountTypeEnum.PrintReadyInk:
                GravimetricContent = val;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null);
        }
    }

    public void SetAllAmountsToZero()
    {
        // Zeroing this one field covers every amount type, since they all share
        // GravimetricContent.
        GravimetricContent = 0;
    }
    
    public void SetTrackingStateToDeleted()
    {
        // Only this ingredient is marked; the recipe's SetTrackingStateToDeleted calls this for
        // each of its ingredients.
        TrackingState = TrackingState.Deleted;
    }

    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Only the ingredient's own Oid is replaced. JobMeasurementRecipeOid keeps the old recipe
        // key until the recipe's SetOid rewrites it, which the recipe's CreateNewGuids does right
        // after its loop over the ingredients. When setTrackingStateAdded is false the tracking
        // state is left unchanged.
        Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    public void SetJobMeasurementRecipe(JobMeasurementRecipe? newJobMeasurementRecipe)
    {
        JobMeasurementRecipe = newJobMeasurementRecipe;
        // The key is copied from the recipe's Oid at this moment. Passing null clears both the
        // navigation and the key, the key to Guid.Empty. A later change to the recipe's Oid
        // reaches this key only when the recipe's SetOid runs.
        JobMeasurementRecipeOid = newJobMeasurementRecipe?.Oid ?? Guid.Empty;
    }
}
