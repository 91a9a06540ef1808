/*
 * Defines a sample entity that holds persisted measurement and formulation values, transient
 * display values, and owned child collections of breakdowns, solid recipes, results and ingredient
 * calibrations. Most persisted scalar properties route writes through the inherited
 * SetValuePersistent, while a few references use SetValue or plain assignment. Child collections
 * are created lazily on first access, and the Add methods link each child to this sample:
 * breakdowns before they are inserted, solid recipes after. CreateNewGuids and
 * SetTrackingStateToDeleted cascade to children, so callers should use them rather than updating
 * children separately. The solid recipe helpers order recipes by Sequence and append solvent or
 * technical binder rows after the current highest Sequence.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using System.Linq;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.SampleAggregate;
/// <summary>
/// Aggregate root for a sample; besides its own values it owns breakdowns, solid recipes, results
/// and ingredient calibrations, and keeps their links to this sample's Oid consistent.
/// </summary>
public class Sample : AbstractSample, IRoot, ISamplePoco, IHasThickness, IPreviewSample
{
    #region Fields

    /// <summary>
    /// Backing fields for the persisted values are nullable, so an unset value stays distinct from
    /// zero.
    /// </summary>
    private double? thickness;

    private double? viscosity;

    private double? topcoat;

    private double? titer;

    private int? contact;

    private bool? selectedCalibration;

    private double? batchAmount;

    private bool? metallic;

    private double? concentration;

    private double? renderCorrection;

    private FORMULATION_TYPE? formulationType;

    private COLORIMETRY_SAMPLE_TYPE? colorimetrySampleType;

    private bool? manuallyChanged;

    private double? samplingAmount;

    private double? pigmentWeight;

    private double? binderWeight;

    /// <summary>
    /// Raw blob text. It is stored separately from the FormulationParameters object and from
    /// SharedBlobFormulationParameters, and nothing in this class converts between them.
    /// </summary>
    private string formulationParametersBlob;

    private Substrate substrate;

    private Guid? substrateOid;

    private Guid? formulationParametersOid;

    private SharedBlob.SharedBlob sharedBlobFormulationParameters;

    private FormulationParameters formulationParameters;

    /// <summary>
    /// Collection backing fields stay null until the matching property is first read, which then
    /// creates an empty collection, so the properties never return null.
    /// </summary>
    private ManualTrackingCollection<Breakdown> breakdowns;

    private ManualTrackingCollection<SolidRecipe> solidRecipe;

    private ManualTrackingCollection<Result> physicalResults;

    private ManualTrackingCollection<Result> predictedResults;

    private ManualTrackingCollection<IngredientCalibration> ingredientCalibration;


    #endregion Fields

        #region Physical properties

    [ModelProperty(PropertyAlias = "Th")]
    public double? Thickness
    {
        get => thickness;
        // Writes go through SetValuePersistent with the property name, the same pattern every
        // persisted scalar below follows.
        set => SetValuePersistent(ref thickness, value, nameof(Thickness));
    }

    /// <summary>
    /// Reads 0 when Thickness is null, giving callers a non-nullable value; GetThicknessOrDefault
    /// falls back to a sub-industry default instead.
    /// </summary>
    [Transient(PropertyAlias = "SaTh")]
    public double SampleThickness => Thickness ?? 0;

    [ModelProperty(PropertyAlias = "Vi")]
    public double? Viscosity
    {
        get => viscosity;
        set => SetValuePersistent(ref viscosity, value, nameof(Viscosity));
    }

    [ModelProperty(PropertyAlias = "To")]
    public double? Topcoat
    {
        get => topcoat;
        set => SetValuePersistent(ref topcoat, value, nameof(Topcoat));
    }

    [ModelProperty(PropertyAlias = "Ti")]
    public double? Titer
    {
        get => titer;
        set => SetValuePersistent(ref titer, value, nameof(Titer));
    }

    [ModelProperty(PropertyAlias = "Conta")]
    public int? Contact
    {
        get => contact;
        set => SetValuePersistent(ref contact, value, nameof(Contact));
    }

    /// <summary>
    /// Recomputed from Contact on every read; nothing is cached.
    /// </summary>
    [Transient(PropertyAlias = "OpCoTySa")]
    public OpticalContactTypeSafeEnum OpticalContactTypeSafeEnum => OpticalContactTypeSafeEnum.FromInt(Contact);

    [ModelProperty(PropertyAlias = "SeCa")]
    public bool? SelectedCalibration
    {
        get => selectedCalibration;
        set => SetValuePersistent(ref selectedCalibration, value, nameof(SelectedCalibration));
    }

    [ModelProperty(PropertyAlias = "BaAm")]
    public double? BatchAmount
    {
        get => batchAmount;
        set => SetValuePersistent(ref batchAmount, value, nameof(BatchAmount));
    }

    [ModelProperty(PropertyAlias = "Me")]
    public bool? Metallic
    {
        get => metallic;
        set => SetValuePersistent(ref metallic, value, nameof(Metallic));
    }

    [ModelProperty(PropertyAlias = "Co")]
    public double? Concentration
    {
        get => concentration;
        set => SetValuePersistent(ref concentration, value, nameof(Concentration));
    }

    [ModelProperty(PropertyAlias = "ReCo")]
    public double? RenderCorrection
    {
        get => renderCorrection;
        set => SetValuePersistent(ref renderCorrection, value, nameof(RenderCorrection));
    }

    [ModelProperty(PropertyAlias = "FoTy")]
    public FORMULATION_TYPE? FormulationType
    {
        get => formulationType;
        set => SetValuePersistent(ref formulationType, value, nameof(FormulationType));
    }

    [ModelProperty(PropertyAlias = "CoSaTy")]
    public COLORIMETRY_SAMPLE_TYPE? ColorimetrySampleType
    {
        get => colorimetrySampleType;
        set => SetValuePersistent(ref colorimetrySampleType, value, nameof(ColorimetrySampleType));
    }

    [ModelProperty(PropertyAlias = "MaCh")]
    public bool? ManuallyChanged
    {
        get => manuallyChanged;
        set => SetValuePersistent(ref manuallyChanged, value, nameof(ManuallyChanged));
    }

    [ModelProperty(PropertyAlias = "SaAm")]
    public double? SamplingAmount
    {
        get => samplingAmount;
        set => SetValuePersistent(ref samplingAmount, value, nameof(SamplingAmount));
    }

    [ModelProperty(PropertyAlias = "PiWe")]
    public double? PigmentWeight
    {
        get => pigmentWeight;
        set => SetValuePersistent(ref pigmentWeight, value, nameof(PigmentWeight));
    }

    [ModelProperty(PropertyAlias = "BiWe")]
    public double? BinderWeight
    {
        get => binderWeight;
        set => SetValuePersistent(ref binderWeight, value, nameof(BinderWeight));
    }

    /// <summary>
    /// Marked BlobbedEntity like SharedBlobFormulationParameters, while FormulationParameters
    /// carries DeblobbedEntity.
    /// </summary>
    [BlobbedEntity(PropertyAlias = "FoPaBl")]
    public string FormulationParametersBlob
    {
        get => formulationParametersBlob;
        set => SetValuePersistent(ref formulationParametersBlob, value, nameof(FormulationParametersBlob));
    }

    [ModelProperty(PropertyAlias = "Su")]
    public virtual Substrate Substrate
    {
        get => substrate;
        // Uses SetValue rather than SetValuePersistent, unlike SubstrateOid; SetSubstrate updates
        // both together so they stay in step.
        set => SetValue(ref substrate, value, nameof(Substrate));
    }

    [ModelProperty(PropertyAlias = "SuOi")]
    public Guid? SubstrateOid
    {
        get => substrateOid;
        set => SetValuePersistent(ref substrateOid, value, nameof(SubstrateOid));
    }

    [Transient(PropertyAlias = "ReIn")]
    public string RecipeInfo { get; set; }

    /// <summary>
    /// Transient text with no backing field and no change notification.
    /// </summary>
    [Transient(PropertyAlias = "SeWa")] public string SeWarning { get; set; }

    #endregion


    #region InherentProperties


    [ModelProperty(PropertyAlias = "FoPaOi")]
    public Guid? FormulationParametersOid
    {
        get => formulationParametersOid;
        set => SetValuePersistent(ref formulationParametersOid, value, nameof(FormulationParametersOid));
    }

    [BlobbedEntity(PropertyAlias = "ShBlFoPa")]
    public SharedBlob.SharedBlob SharedBlobFormulationParameters
    {
        get => sharedBlobFormulationParameters;
        // Set through SetValue, not SetValuePersistent; CreateNewGuids resets it to null together
        // with FormulationParameters.
        set => SetValue(ref sharedBlobFormulationParameters, value, nameof(SharedBlobFormulationParameters));
    }

    [DeblobbedEntity(PropertyAlias = "FoPa")]
    public virtual FormulationParameters FormulationParameters
    {
        get => formulationParameters;
        // Plain field assignment: unlike the other properties, setting this does not pass through
        // SetValue or SetValuePersistent.
        set => formulationParameters = value;
    }

    #endregion


    #region Navigation Properties

    [ModelProperty(PropertyAlias = "Br")]
    public virtual ManualTrackingCollection<Breakdown> Breakdowns =>
        breakdowns ?? (breakdowns = new ManualTrackingCollection<Breakdown>());

    public IEnumerable<Breakdown> GetBreakdowns()
    {
        // ToList copies the current items, so adding to or removing from the returned list does
        // not change Breakdowns.
        return Breakdowns.ToList();
    }

    [ModelProperty(PropertyAlias = "SoRe")]
    public virtual ManualTrackingCollection<SolidRecipe> SolidRecipes =>
        solidRecipe ?? (solidRecipe = new ManualTrackingCollection<SolidRecipe>());


    #endregion



    #region Transient Properties
    [Transient(PropertyAlias = "InOf")]
    public double InstrumentOffset => RenderCorrection ?? 0;

    [Transient(PropertyAlias = "Pr")]
    public decimal? Price { get; set; }

    [Transient(PropertyAlias = "ReSeCa")]
    public bool RememberedSelectedCalibration { get; set; }

    /// <summary>
    /// Holds the conc values per sample for useful display in samples grid. Due to the fact that ingredient calibration has only the ingredient related
    /// conc values in transient properties, on can not show the conc values for all samples in one column with the help of automapper
    /// </summary>

    [Transient(PropertyAlias = "CalBiCo")]
    public double CalibrationBinderConc { get; set; }
    [Transient(PropertyAlias = "CalCoCo")]
    public double CalibrationColorantConc { get; set; }
    [Transient(PropertyAlias = "CalWiCo")]
    public double CalibrationWhiteConc { get; set; }
    [Transient(PropertyAlias = "CalBlCo")]
    public double CalibrationBlackConc { get; set; }
    [Transient(PropertyAlias = "CalAd1Co")]
    public double CalibrationAdditionalIngredient1Conc { get; set; }
    [Transient(PropertyAlias = "CalAd2Co")]
    public double CalibrationAdditionalIngredient2Conc { get; set; }

    /// <summary>
    /// Maps an ingredient position to one of the six transient concentration columns: 0 binder, 1
    /// colorant, 2 white, 3 black, 4 and 5 the additional ingredients. For example,
    /// SetTransientConc(2, 12.5) sets CalibrationWhiteConc to 12.5.
    /// </summary>
    public void SetTransientConc(int index, double conc)
    {
        switch (index)
        {
            case 0:
                {
                    CalibrationBinderConc = conc;
                    break;
                }
            case 1:
                {
                    CalibrationColorantConc = conc;
                    break;
                }
            case 2:
                {
                    CalibrationWhiteConc = conc;
                    break;
                }
            case 3:
                {
                    CalibrationBlackConc = conc;
                    break;
                }
            case 4:
                {
                    CalibrationAdditionalIngredient1Conc = conc;
                    break;
                }
            case 5:
                {
                    CalibrationAdditionalIngredient2Conc = conc;
                    break;
                }
            default:
                {
                    // Indexes outside 0 to 5, including negative ones, throw instead of being
                    // ignored, so callers must keep ingredient positions within that range.
                    throw new NotImplementedException("Unknown index: " + index);
                }
        }
    }

    [Transient(PropertyAlias = "InFiTh")]
    public double TransientInkFilmThickness { get; set; }

    [Transient(PropertyAlias = "InFiThMi")]
    public double TransientInkFilmThicknessMinimum { get; set; }

    /// <summary>
    /// Nullable, so a missing maximum stays distinct from a maximum of zero.
    /// </summary>
    [Transient(PropertyAlias = "MaBaAm")]
    public double? MaxBatchAmount { get; set; }

    /// <summary>
    /// Delta E2000 between predicted spectrum and physical sample, using standard observer
    /// </summary>
    [Transient(PropertyAlias = "PhSaDeE")]
    public double? PhysicalSampleDeltaE { get; set; }

    /// <summary>
    /// Indicates if the recipe was manually changed in Initial Batch Data
    /// </summary>
    [Transient(PropertyAlias = "MaChRe")]
    public bool ManuallyChangedRecipe { get; set; }

    [ReverseNavigationProperty(PropertyAlias = "PhRe")]
    public virtual ManualTrackingCollection<Result> PhysicalResults =>
        physicalResults ?? (physicalResults = new ManualTrackingCollection<Result>());

    [ReverseNavigationProperty(PropertyAlias = "PrRe")]
    public virtual ManualTrackingCollection<Result> PredictedResults =>
        predictedResults ?? (predictedResults = new ManualTrackingCollection<Result>());

    [ReverseNavigationProperty(PropertyAlias = "InCa")]
    public virtual ManualTrackingCollection<IngredientCalibration> IngredientCalibration =>
        ingredientCalibration ??
        (ingredientCalibration = new ManualTrackingCollection<IngredientCalibration>());

    #endregion Transient Properties

    #region Caches and transient data
    /// <summary>
    /// Keeps the Substrate reference and SubstrateOid in step: a substrate sets both, null clears
    /// both.
    /// </summary>
    public void SetSubstrate(Substrate s)
    {
        Substrate = s;

        if (s != null)
            SubstrateOid = s.Oid;
        else
            SubstrateOid = null;
    }

    /// <summary>
    /// A null list is ignored, and null entries inside it are skipped by AddBreakdown.
    /// </summary>
    public void AddBreakdowns(IList<Breakdown> bds)
    {
        if (bds == null) return;

        foreach (var breakdown in bds)
        {
            AddBreakdown(breakdown);
        }
    }

    /// <summary>
    /// Links the breakdown to this sample before adding it, using the current Oid; if Oid changes
    /// later, CreateNewGuids re-stamps FulltoneSampleOid.
    /// </summary>
    public void AddBreakdown(Breakdown breakdown)
    {
        if (breakdown == null) return;
        breakdown.FulltoneSampleOid = Oid;
        breakdown.FulltoneSample = this;
        Breakdowns.Add(breakdown);
    }

    public void AddSolidRecipes(IList<SolidRecipe> srs)
    {
        if (srs == null) return;

        foreach (var sr in srs)
        {
            AddSolidRecipe(sr);
        }
    }

    /// <summary>
    /// Null input is ignored. The recipe is added first and then given this sample through
    /// SetSample.
    /// </summary>
    public void AddSolidRecipe(SolidRecipe sr)
    {
        if (sr == null) return;
        SolidRecipes.Add(sr);
        sr.SetSample(this);
    }

    #endregion Caches and transient data

    #region Guid Management
    /// <summary>
    /// Only use this function when converting a post/recipe into a sample/formulation.
    /// If additionally intend to do a formulation base on a sample/recipe you might want to use <see cref="CreateNewGuids"/>
    /// </summary>
    public override void CreateNewGuids(bool setTrackingStateAdded)
    {
        // The base call runs first, so the Oid stamped onto children below is the one it leaves on
        // this sample.
        base.CreateNewGuids(setTrackingStateAdded);
        // Each solid recipe gets its own new ids and then points back at this sample's Oid.
        foreach (var sr in SolidRecipes)
        {
            sr.CreateNewGuids(setTrackingStateAdded);
            sr.SampleOid = Oid;
        }

        // Results and ingredient calibrations are emptied rather than copied to the new ids.
        PredictedResults.ClearIKnowWhatIAmDoing();
        PhysicalResults.ClearIKnowWhatIAmDoing();
        IngredientCalibration.ClearIKnowWhatIAmDoing();
        // Only the Substrate reference is cleared here; SubstrateOid is left as it was.
        Substrate = null;

        // The formulation parameter object and its shared blob are both dropped.
        FormulationParameters = null;
        SharedBlobFormulationParameters = null;

        // Breakdowns are handled like solid recipes: new ids, then FulltoneSampleOid set to this
        // sample's Oid.
        foreach (var breakdown in Breakdowns)
        {
            breakdown.CreateNewGuids(setTrackingStateAdded);
            breakdown.FulltoneSampleOid = Oid;
        }
    }

    #endregion Guid Management

    #region Tracking

    /// <summary>
    /// Children are marked first, then the base marks the sample itself. Breakdowns and results are
    /// not marked here.
    /// </summary>
    public override void SetTrackingStateToDeleted()
    {
        SetIngredientCalibrationToDeleted();
        SetSolidRecipeTrackingStateToDeleted();
        base.SetTrackingStateToDeleted();
    }

    public void SetSolidRecipeTrackingStateToDeleted()
    {
        // Every solid recipe is marked Deleted but stays in the collection.
        foreach (var recipe in SolidRecipes)
        {
            recipe.TrackingState = TrackingState.Deleted;
        }
    }

    public void SetIngredientCalibrationToDeleted()
    {
        // Every ingredient calibration is marked Deleted but stays in the collection.
        foreach (var c in IngredientCalibration)
        {
            c.TrackingState = TrackingState.Deleted;
        }
    }


    #endregion

    #region Operators

    /// <summary>
    /// Passes the stored enum to ColorimetrySampleType, which decides between a result and null.
    /// </summary>
    public ColorimetrySampleType GetColorimetrySampleTypeOrNull()
    {
        return Constants.ColorimetrySampleType.GetColorimetrySampleTypeOrNull(ColorimetrySampleType);
    }

    /// <summary>
    /// Same lookup as GetColorimetrySampleTypeOrNull, but through the OrDefault variant.
    /// </summary>
    public ColorimetrySampleType GetColorimetrySampleTypeOrDefault()
    {
        return Constants.ColorimetrySampleType.GetColorimetrySampleTypeOrDefault(ColorimetrySampleType);
    }

    public double GetThicknessOrDefault(SubIndustryTypeSafe subIndustry)
    {
        // A stored thickness wins; when Thickness is null the sub-industry's DefaultThickness is
        // returned.
        return Thickness ?? subIndustry.DefaultThickness;
    }

    #endregion

    #region Solid recipe

    public IReadOnlyCollection<ISolidRecipe> GetOrderedSolidRecipes()
    {
        // Null entries are skipped and the rest are sorted by Sequence ascending; OrderBy is
        // stable, so equal Sequence values keep their collection order.
        var ret = GetOrderedSolidRecipesInternal(sr => sr != null);
        return ret;
    }

    public IReadOnlyCollection<ISolidRecipe> GetOrderedNonZeroSolidRecipes(AmountTypeEnum amountTypeEnum)
    {
        // Returns the Poco list typed as the interface collection.
        return GetOrderedNonZeroSolidRecipesPoco(amountTypeEnum);
    }

    public IReadOnlyCollection<SolidRecipe> GetOrderedNonZeroSolidRecipesPoco(AmountTypeEnum amountTypeEnum)
    {
        // Keeps recipes whose amount for the given type is above 0.0000001, so a tiny amount such
        // as 1e-8 is dropped with the zeros, while 0.001 is kept.
        return GetOrderedSolidRecipesInternal(sr => sr != null && sr.GetAmount(amountTypeEnum) > 0.0000001);
    }

    private IReadOnlyCollection<SolidRecipe> GetOrderedSolidRecipesInternal(Func<SolidRecipe, bool> predicate)
    {
        // Returns a new list, so callers get a snapshot rather than a live view of SolidRecipes.
        return SolidRecipes
            .Where(predicate)
            .OrderBy(sr => sr.Sequence).ToList();
    }

    /// <summary>
    /// The solvent gets the next Sequence after the highest existing one; for sequences 1, 3 and 2
    /// it gets 4, and on an empty collection it gets 1.
    /// </summary>
    public void AddSolvent()
    {
        int largestSequence = GetLargestSequence();
        AddSolidRecipe(CreateSolvent(largestSequence));
    }

    private SolidRecipe CreateSolvent(int largestSequence)
    {
        // The solvent row has zero amounts and concentrations, ingredient and paste concentration
        // 100, density 1, a concentration range of 0 to 100, and the Ford_Cup_4 viscosity unit.
        var solvent = new SolidRecipe
        {
            Oid = SequentialGuidCreator.NewGuid(),
            SampleOid = Oid,
            Sequence = largestSequence + 1,
            IngredientOid = INGREDIENT_GUID.SOLVENT_OID,
            IngredientType = Specify.Domain.Models.ColorantSetAggregate.IngredientType.Solvent,
            IngredientName = LiteralsResx.SOLVENT,
            Concentration = 0,
            FormulationConcentration = 0,
            FormulationConcentration1 = 0,
            Supplier = "",
            ExpertRating = 0,
            IngredientBindConc = 0,
            IngredientConc = 100,
            IngredientDensity = 1,
            HyperLink = "",
            PhysicalSampleConcentration = 0,
            Viscosity = 0,
            SolvConc = 0,
            InkConc = 0,
            Unit = Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.Ford_Cup_4,
            HeavyInkViscosity = 0,
            PrInkAmount = 0,
            PrInkAddition = 0,
            InkPasteConc = 100,
            HeavyInkAmount = 0,
            HeavyInkAddition = 0,
            PasteInkAmount = 0,
            PasteInkAddition = 0,
            IsFixed = false,
            IngredientPrice = 0,
            ColorIndex = "",
            ColorPreview = "",
            IngredientColorGroup = Specify.Domain.Models.ColorantSetAggregate.ColorGroup.None,
            ConcentrationFactor = 1,
            ProductCode = "",
            MinimumConcentration = 0,
            MaximumConcentration = 100,
            FixedConcentration = 0,
            LotNo = "",
            Comment = "",
        };

        return solvent;
    }

    public void RemoveSolvent()
    {
        // Iterates backwards so RemoveAt does not shift entries that have not been visited yet;
        // every solvent row is removed, not just the first.
        for (var i = (SolidRecipes.Count - 1); i >= 0; i--)
        {
            if (SolidRecipes[i].IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Solvent)
                SolidRecipes.RemoveAt(i);
        }
    }

    private int GetLargestSequence()
    {
        // The last entry of the ordered list has the highest Sequence; an empty collection yields
        // 0.
        var largestSequence = GetOrderedSolidRecipesInternal(sr => sr != null).LastOrDefault()?.Sequence ?? 0;
        return largestSequence;
    }



    /// <summary>
    /// Appends a technical binder after the highest Sequence, using the same numbering as
    /// AddSolvent.
    /// </summary>
    public void AddTechnicalBinder(double viscosityNew, double heavyInkViscosity,
        Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT viscosityUnit)
    {
        var largestSequence = GetLargestSequence();
        AddSolidRecipe(CreateTechnicalBinder(viscosityNew, heavyInkViscosity, viscosityUnit, largestSequence));
    }

    private SolidRecipe CreateTechnicalBinder(double viscosityNew, double heavyInkViscosity,
        Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT viscosityUnit, int largestSequence)
    {
        // Same defaults as the solvent row, except the viscosity, heavy ink viscosity and unit
        // come from the arguments.
        var technicalBinder = new SolidRecipe
        {
            Oid = SequentialGuidCreator.NewGuid(),
            SampleOid = Oid,
            Sequence = largestSequence + 1,
            IngredientOid = INGREDIENT_GUID.TECHNICAL_BINDER_OID,
            IngredientType = Specify.Domain.Models.ColorantSetAggregate.IngredientType.TechBinder,
            IngredientName = LiteralsResx.TECHNICAL_BINDER,
            Concentration = 0,
            FormulationConcentration = 0,
            FormulationConcentration1 = 0,
            Supplier = "",
            ExpertRating = 0,
            IngredientBindConc = 0,
            IngredientConc = 100,
            IngredientDensity = 1,
            HyperLink = "",
            PhysicalSampleConcentration = 0,
            Viscosity = viscosityNew,
            SolvConc = 0,
            InkConc = 0,
            Unit = viscosityUnit,
            HeavyInkViscosity = heavyInkViscosity,
            PrInkAmount = 0,
            PrInkAddition = 0,
            InkPasteConc = 100,
            HeavyInkAmount = 0,
            HeavyInkAddition = 0,
            PasteInkAmount = 0,
            PasteInkAddition = 0,
            IsFixed = false,
            IngredientPrice = 0,
            ColorIndex = "",
            ColorPreview = "",
            IngredientColorGroup = Specify.Domain.Models.ColorantSetAggregate.ColorGroup.None,
            ConcentrationFactor = 1,
            ProductCode = "",
            MinimumConcentration = 0,
            MaximumConcentration = 100,
            FixedConcentration = 0,
            LotNo = "",
            Comment = "",
        };
        return technicalBinder;
    }

    public void RemoveTechnicalBinder()
    {
        // Backward removal, as in RemoveSolvent, removes every technical binder row.
        for (var i = (SolidRecipes.Count - 1); i >= 0; i--)
        {
            if (SolidRecipes[i].IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.TechBinder)
                SolidRecipes.RemoveAt(i);
        }
    }

    #endregion Solid recipe

    #region IOC Getters

    /// <summary>
    /// Getters in this region read properties without changing them; GetName and GetContrast read
    /// inherited properties.
    /// </summary>
    public string GetName()
    {
        return Name;
    }

    public bool? GetMetallic()
    {
        return Metallic;
    }

    public double? GetConcentration()
    {
        return Concentration;
    }

    public double? GetTiter()
    {
        return Titer;
    }

    public double? GetViscosity()
    {
        return Viscosity;
    }

    public double? GetTopcoat()
    {
        return Topcoat;
    }

    public bool? GetSelectedCalibration()
    {
        return SelectedCalibration;
    }

    public double? GetBatchAmount()
    {
        return BatchAmount;
    }

    public int? GetContact()
    {
        return Contact;
    }

    public double? GetRenderCorrection()
    {
        return RenderCorrection;
    }

    public bool? GetManuallyChanged()
    {
        return ManuallyChanged;
    }

    public double? GetSamplingAmount()
    {
        return SamplingAmount;
    }

    public double? GetContrast()
    {
        return Contrast;
    }


    #endregion IOC Getters

    #region Setter

    /// <summary>
    /// Goes through the Viscosity setter, so the change is recorded like a direct property write.
    /// </summary>
    public void SetViscosity(double? newViscosity)
    {
        Viscosity = newViscosity;
    }

    public bool IsInkMatch()
    {
        // Delegates to the inherited SampleTypeTypeSafe value.
        return SampleTypeTypeSafe.IsInkMatch();
    }

    #endregion Setter

    #region Elements
    [Transient]
    public bool HasOverBlackMeasurement => Measurements?.FirstOrDefault()?.HasOverBlackSpectrum() == true;
    #endregion Elements

    #region Operator

    public bool? GetOpticalContactOrDefault()
    {
        // Three-valued: null Contact stays null, 0 gives false, and any other value gives true;
        // for example, Contact 2 returns true.
        return Contact == null ? null : (Contact != 0);
    }
    #endregion Operator

    #region DeleteMethods

    /// <summary>
    /// Marks each folder link as deleted but leaves it in FolderSamples.
    /// </summary>
    public void RemoveFolder()
    {
        foreach (var folder in FolderSamples)
        {
            folder.SetTrackingStateToDeleted();
        }
    }
    #endregion DeleteMethods

}
