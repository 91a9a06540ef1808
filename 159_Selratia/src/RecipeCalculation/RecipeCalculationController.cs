/*
 * Keeps the recipe-calculation wizard's state for one controller. Nearly every property reads and
 * writes an entry in the base class's State dictionary under its own GUID key, so any code holding
 * the same State sees the same values. The constructor sets a default physical-sample adapter,
 * creates the colormatch service and picks up a context-dependent persistence manager, which
 * GetColibriPersistenceManager prefers over the shared instance. A few properties compute their
 * value instead of storing it. Colorant set previews are loaded once and cached in a field, while
 * thickness, absorbency and ingredient-combi lists are reloaded from ColorantSet and Backing on
 * every get, blocking on async calls and returning empty lists when loading fails.
 */
using Selratia.Framework.Interfaces;

namespace Selratia.RecipeCalculation;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories; // For IIngredientCombiListRepository
using Selratia.Domain.Interfaces.Services; // For IColorantSetPreviewCache
using Selratia.Domain.RepositoryExtensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Data.Core;
using Selratia.Framework;
using Selratia.Ui;
using Selratia.Ui.Commands;
using Selratia.Ui.Message;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

/// <summary>
/// Controller for RecipeCalculation wizard.
/// </summary>
public partial class RecipeCalculationController : ControllerBase
{
    #region Public Methods and Operators

    /// <summary>
    /// Sets up services that live for the controller's lifetime; the many State-backed properties
    /// stay empty until wizard code stores their values.
    /// </summary>
    public RecipeCalculationController( Navigator nav )
        : base( nav )
    {

        // The default adapter is assigned only when none is present, so an adapter assigned before
        // this constructor runs is kept rather than overwritten.
        if ( PhysicalSampleEditorSolidRecipeAdapter == null )
        {
            PhysicalSampleEditorSolidRecipeAdapter = new DefaultPhysicalSampleEditorSolidRecipeAdapter();
        }

        // colormatch is readonly, so this is the only place it is assigned; each controller gets
        // its own instance from ObjectFactory.
        this.colormatch = ObjectFactory.Create<IColormatch>();

        // A context-dependent persistence manager, when one is present, replaces the default store
        // for this controller; GetColibriPersistenceManager falls back to
        // SelratiaPersistenceManager.Instance only when no override was found.
        Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager contextOverride =
            Selratia.Data.Core.ColorQualityForRecipeEditPersistenceManagerProvider.ContextDependentManager.Value;
        if ( contextOverride != null )
        {
            // When no context manager exists the override stays null, and
            // GetColibriPersistenceManager then resolves to the shared instance.
            this.ColibriPersistenceManagerOverride = contextOverride;
        }

    }

    #endregion Public Methods and Operators
    /// <summary>
    /// Unlike the surrounding properties, both navigation tables are kept in plain fields and not
    /// in State.
    /// </summary>
    internal Hashtable ForwardNavigation
    {
        get { return this.forwardNavigation; }
        set { this.forwardNavigation = value; }
    }
    internal Hashtable BackwardNavigation
    {
        get { return this.backwardNavigation; }
        set { this.backwardNavigation = value; }
    }

    /// <summary>
    /// The `as` cast makes this read null both when nothing was stored and when the entry holds
    /// another type.
    /// </summary>
    public Selratia.Domain.Exceptions.RecipeCalculationErrorException RecipeCalcException
    {
        get { return this.State["{E627E0E2-945B-444e-8794-63C3E4FB0188}"] as Selratia.Domain.Exceptions.RecipeCalculationErrorException; }
        set { this.State["{E627E0E2-945B-444e-8794-63C3E4FB0188}"] = value; }
    }

    internal System.Collections.Generic.IDictionary<System.Guid, SampleBO> SampleCache
    {
        // A direct reference cast: an unset or null entry reads back as null, but an entry of
        // another type throws InvalidCastException.
        get { return (System.Collections.Generic.IDictionary<System.Guid, SampleBO>)this.State["{9C4D9C60-EB67-461A-AE0F-80C2572836EF}"]; }
        set { this.State["{9C4D9C60-EB67-461A-AE0F-80C2572836EF}"] = value; }
    }


    /// <summary>
    /// Indicates if the Standard setered in Target comes from an interrupted MANUAL process. 
    /// If there are correctives in the target, they are not from manual-mode-correctives
    /// so the standard has "old" corrections and therefore it´s not EQUAL to the manual-mode-standard. 
    /// </summary>
    internal bool StandardIsEqualToManual
    {
        // This unboxing cast throws when the entry is null or is not a bool, so the value must be
        // stored before the first read; the same holds for RecipeWizardMode, ManualRecipeMode and
        // RecipeWizardCanceled.
        get { return (bool)this.State["{3AB5344E-865F-4D2C-87C0-031FB06494D6}"]; }
        set { this.State["{3AB5344E-865F-4D2C-87C0-031FB06494D6}"] = value; }
    }

    /// <summary>
    /// Enum values are unboxed directly, so the stored object must be exactly this enum type; a
    /// boxed int or another enum throws InvalidCastException.
    /// </summary>
    public RECIPE_WIZARD_MODE RecipeWizardMode
    {
        get { return (RECIPE_WIZARD_MODE)this.State["{9DE8F4DC-7FE4-4d91-B0C7-124C02C02037}"]; }
        set { this.State["{9DE8F4DC-7FE4-4d91-B0C7-124C02C02037}"] = value; }
    }

    public MANUAL_RECIPE_INPUT_MODE ManualRecipeMode
    {
        get { return (MANUAL_RECIPE_INPUT_MODE)this.State["{2A7EBB98-985E-4121-BE91-4962BD2FD56A}"]; }
        set { this.State["{2A7EBB98-985E-4121-BE91-4962BD2FD56A}"] = value; }
    }

    public Boolean RecipeWizardCanceled
    {
        get { return (Boolean)this.State["{9990EA23-AB08-4cdc-9932-3BEAB3ACC51F}"]; }
        set { this.State["{9990EA23-AB08-4cdc-9932-3BEAB3ACC51F}"] = value; }
    }

    public String WindowTitle
    {
        get { return (String)this.State["{2C7AC78C-034A-4990-A7CE-ADC29D7FAB86}"]; }
        set { this.State["{2C7AC78C-034A-4990-A7CE-ADC29D7FAB86}"] = value; }
    }

    #region RecipeCalculationControllerState


    /// <summary>
    /// Hold the RecipeCalculationForm when shown.
    /// </summary>
    internal RecipeCalculationForm RecipeCalculationForm
    {
        // The form and each step control below are stored by reference under their own keys and
        // read back as null until a caller stores one.
        get { return this.State["{8F645C84-59AD-48E3-8C4E-B91AF4AC14E4}"] as RecipeCalculationForm; }
        set { this.State["{8F645C84-59AD-48E3-8C4E-B91AF4AC14E4}"] = value; }
    }

    internal ColorantSetSelectionControl ColorantSetSelectionControl
    {
        get { return this.State["{7F635C84-59AD-48e2-8C4E-B90AF4AC04E3}"] as ColorantSetSelectionControl; }
        set { this.State["{7F635C84-59AD-48e2-8C4E-B90AF4AC04E3}"] = value; }
    }

    internal StandardSelectionControl StandardSelectionControl
    {
        get { return this.State["{9533545A-93BB-4969-911F-B41389F338CB}"] as StandardSelectionControl; }
        set { this.State["{9533545A-93BB-4969-911F-B41389F338CB}"] = value; }
    }

    internal CustomPropsControl CustomPropertiesControl
    {
        get { return this.State["{A86FE1B2-3698-4219-95F0-16B44E501D74}"] as CustomPropsControl; }
        set { this.State["{A86FE1B2-3698-4219-95F0-16B44E501D74}"] = value; }
    }

    internal ColorantSelectionControl ColorantSelectionControl
    {
        get { return this.State["{E20BAB46-80C0-4888-A292-AAAF93E81C3E}"] as ColorantSelectionControl; }
        set { this.State["{E20BAB46-80C0-4888-A292-AAAF93E81C3E}"] = value; }
    }

    internal FormulationControl FormulationControl
    {
        get { return this.State["{B7C16F7D-ACFC-44d1-A6F2-C8DFBA9CEE4B}"] as FormulationControl; }
        set { this.State["{B7C16F7D-ACFC-44d1-A6F2-C8DFBA9CEE4B}"] = value; }
    }


    internal ExpertSystemControl ExpertSystemControl
    {
        get { return this.State["{75863D35-3E6B-4c86-915D-FD3E7FD6C846}"] as ExpertSystemControl; }
        set { this.State["{75863D35-3E6B-4c86-915D-FD3E7FD6C846}"] = value; }
    }
    internal RecipeResultControl RecipeResultControl
    {
        get { return this.State["{6AB14389-B00C-4f88-BE89-BB6481EBB199}"] as RecipeResultControl; }
        set { this.State["{6AB14389-B00C-4f88-BE89-BB6481EBB199}"] = value; }
    }

    internal QualityControlControl QualityControlControl
    {
        get { return this.State["{43C4F4B1-9C5A-41BC-96A3-C9ED95C842BF}"] as QualityControlControl; }
        set { this.State["{43C4F4B1-9C5A-41BC-96A3-C9ED95C842BF}"] = value; }
    }

    internal string SelectedView
    {
        get { return this.State["{855B565A-14E4-4e21-8728-404BEB1EDF4C}"] as string; }
        set { this.State["{855B565A-14E4-4e21-8728-404BEB1EDF4C}"] = value; }
    }

    public String UnchangedDataXml
    {
        // This entry uses a readable string key rather than a GUID, but it shares the same State
        // dictionary as the others.
        get { return this.State["UnchangedDataXml"] as String; }
        set { this.State["UnchangedDataXml"] = value; }
    }



    public ResultBO Result
    {
        get { return this.State["{DF97C40A-531D-4ddb-A31B-A98422D5C5B9}"] as ResultBO; }
        set { this.State["{DF97C40A-531D-4ddb-A31B-A98422D5C5B9}"] = value; }
    }

    public ResultDS.ResultRow SelectedResultRow
    {
        get { return this.State["{F4072220-932D-43e1-8D79-C693E7BCAD72}"] as ResultDS.ResultRow; }
        set
        {
            // A write happens only when the value is null or differs from the current row by
            // Equals. Storing the row that is already selected changes nothing, while null always
            // clears the selection.
            if (value == null || !value.Equals( this.SelectedResultRow ))
            {
                this.State["{F4072220-932D-43e1-8D79-C693E7BCAD72}"] = value;
            }
        }
    }

    public void SetSelectedResultRow( ResultDS.ResultRow resultRow )
    {
        // Unlike the SelectedResultRow setter, this stores the row unconditionally, even when it
        // equals the current selection.
        this.State["{F4072220-932D-43e1-8D79-C693E7BCAD72}"] = resultRow;
    }

    public SampleBO Backing
    {
        get { return this.State["{5ADD12F5-1175-45ed-A7DA-727BD4F634F3}"] as SampleBO; }
        // Backing's first sample row supplies the sample id that AbsorbencyDefinitions passes on,
        // so replacing Backing changes what that property returns next.
        set { this.State["{5ADD12F5-1175-45ed-A7DA-727BD4F634F3}"] = value; }
    }

    public SampleBO Standard
    {
        get { return this.State["{F343EB8B-F463-4769-9198-43D152525423}"] as SampleBO; }
        set { this.State["{F343EB8B-F463-4769-9198-43D152525423}"] = value; }
    }

    public TargetBO Target
    {
        get { return this.State["{ABCD4287-F090-430f-B3EF-B4F138FA59BF}"] as TargetBO; }
        set { this.State["{ABCD4287-F090-430f-B3EF-B4F138FA59BF}"] = value; }
    }

    public TargetBO TargetCorrected
    {
        get { return this.State["{22C980EF-F1B6-4A42-B66F-332775252A95}"] as TargetBO; }
        set { this.State["{22C980EF-F1B6-4A42-B66F-332775252A95}"] = value; }
    }

    public SpectrumBO StandardWhiteSpectrum
    {
        get { return this.State["{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}"] as SpectrumBO; }
        set { this.State["{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}"] = value; }
    }


    public SpectrumBO StandardBlackSpectrum
    {
        get { return this.State["{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}"] as SpectrumBO; }
        set { this.State["{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}"] = value; }
    }


    public SampleBO PhysicalSample
    {
        get { return this.State["{480C455E-B1D1-4228-8676-14A4C4659F9D}"] as SampleBO; }
        set { this.State["{480C455E-B1D1-4228-8676-14A4C4659F9D}"] = value; }
    }

    public SampleBO PhysicalSampleCorrected
    {
        get { return this.State["{590C455E-B2D2-4338-8676-14A5C4659F9D}"] as SampleBO; }
        set { this.State["{590C455E-B2D2-4338-8676-14A5C4659F9D}"] = value; }
    }

    public SampleBO PhysicalSampleBacking
    {
        get { return this.State["{A9D27BA3-031F-4e47-B5B1-61A1FF51A4B8}"] as SampleBO; }
        set { this.State["{A9D27BA3-031F-4e47-B5B1-61A1FF51A4B8}"] = value; }
    }


    public SampleBO WorkingPhysicalSample
    {
        get { return this.State["{02E231C9-CB0A-4f34-9138-3FF4E038B929}"] as SampleBO; }
        set { this.State["{02E231C9-CB0A-4f34-9138-3FF4E038B929}"] = value; }
    }

    public SpectrumBO WorkingPhysicalSampleWhiteSpectrum
    {
        get { return this.State["{56266BA9-87FE-474b-B553-42272E2E6B88}"] as SpectrumBO; }
        set { this.State["{56266BA9-87FE-474b-B553-42272E2E6B88}"] = value; }
    }

    public SpectrumBO WorkingPhysicalSampleBlackSpectrum
    {
        get { return this.State["{78FB5B8D-0B24-4fff-A686-57F95E3DD149}"] as SpectrumBO; }
        set { this.State["{78FB5B8D-0B24-4fff-A686-57F95E3DD149}"] = value; }
    }

    public SampleBO WorkingPhysicalSampleBacking
    {
        get { return this.State["{DEAEBDA2-0E48-4158-B25B-6A2A6B49D7FC}"] as SampleBO; }
        set { this.State["{DEAEBDA2-0E48-4158-B25B-6A2A6B49D7FC}"] = value; }
    }


    public IndustrySubIndustryDS IndustrySubIndustry
    {
        get { return this.State["{8FDC5A82-D244-471d-B561-B23C5552F17A}"] as IndustrySubIndustryDS; }
        set { this.State["{8FDC5A82-D244-471d-B561-B23C5552F17A}"] = value; }
    }

    public ColorantSetBO ColorantSet
    {
        get { return this.State["{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}"] as ColorantSetBO; }
        // ColorantSet drives ThicknessDefinitions, AbsorbencyDefinitions and IngredientCombiLists,
        // which read it again on each get; ColorantSetPreviews does not depend on it.
        set { this.State["{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}"] = value; }
    }

    public IList<IColorantSetPreview> ColorantSetPreviews
    {
        get
        {
            // The first read loads every accessible preview and caches the list in a field, and
            // later reads return that same list, so changes in the cache are not seen afterwards.
            // The async call runs inside Task.Run and is blocked on with .Result, so its
            // continuations do not need the calling thread. A failure surfaces here as an
            // AggregateException and leaves the field null, so the next read tries again.
            return this.colorantSetPreviews ??= new List<IColorantSetPreview>(
                Task.Run(
                    () => ObjectFactory.Create<IColorantSetPreviewCache>()
                        .GetAllAccessibleColorantSetPreviewsAsync( CancellationToken.None )
                ).Result
            );
        }
    }

    public IList<ThicknessDefinition> ThicknessDefinitions
    {
        get
        {
            try
            {
                // With no colorant set, or no rows in it, null is passed to the service; the value
                // is reloaded on every read, not cached.
                var colorantSetRow = ColorantSet?.ColorantSet?.FirstOrDefault();
                return RecipeCalculationControllerService.LoadThicknessDefinitions( colorantSetRow );
            }
            catch ( Exception exception )
            {
                // Any load failure is logged, when a logger exists, and reported as an empty list,
                // so callers cannot tell a failed load from one that found no definitions.
                Log?.Error( exception );
                return new List<ThicknessDefinition>();
            }
        }
    }

    public IList<AbsorbencyDefinition> AbsorbencyDefinitions
    {
        get
        {
            try
            {
                var colorantSetRow = ColorantSet?.ColorantSet?.FirstOrDefault();
                // The id comes from the first sample row of Backing. A missing Backing, an empty
                // Sample table or a missing row all lead to Guid.Empty on the next line.
                var sampleId = Backing?.Sample?.FirstOrDefault()?.Sample_OID;
                return RecipeCalculationControllerService.LoadAbsorbencyDefinitions( colorantSetRow, sampleId ?? Guid.Empty );
            }
            catch ( Exception exception )
            {
                Log?.Error( exception );
                return new List<AbsorbencyDefinition>();
            }
        }
    }

    public IList<IngredientCombiList> IngredientCombiLists
    {
        get
        {
            // The checks run in order: no colorant set, then no permission, then the repository
            // load. Each early exit returns a new empty list without touching the repository.
            if ( ColorantSet == null )
            {
                return new List<IngredientCombiList>();
            }

            // The permission is checked against the current user's principal on every read, so a
            // change in that principal's permissions is reflected the next time this is read.
            if ( !Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions.HasColibriPermission( ObjectFactory.Create<IUserState>().Principal, Selratia.Permissions.Permission.IngredientCombiExcludeListViewUse ) )
            {
                Log?.Debug( "No permission to view/use IngredientCombiList. " );
                return new List<IngredientCombiList>();
            }

            try
            {
                // Blocking on .Result wraps a repository failure in an AggregateException, which
                // the catch below logs before returning an empty list; the load uses no
                // cancellation.
                return Task.Run(
                    async () =>
                        await ingredientCombiListRepository.LoadIngredientCombiExcludeListsOfColorantSetAsync(
                            ColorantSet.ColorantSet_OID,
                            CancellationToken.None
                        ).ConfigureAwait( false )
                ).Result;
            }
            catch ( Exception exception )
            {
                Log?.Error( exception );
                return new List<IngredientCombiList>();
            }
        }
    }
    public RecipeSummaryBO RecipeSummary
    {
        get { return this.State["{DA1BB5FE-C16D-431d-907A-806F5330A1A8}"] as RecipeSummaryBO; }
        set { State["{DA1BB5FE-C16D-431d-907A-806F5330A1A8}"] = value; }
    }

    public SampleBO RecipeList
    {
        get { return this.State["{6B512E6D-A78C-41e3-A02F-0DC06708F0BD}"] as SampleBO; }
        set { State["{6B512E6D-A78C-41e3-A02F-0DC06708F0BD}"] = value; }
    }

    public RecipeSummaryDS.RecipeSummaryRow SelectedRecipeSummaryRow
    {
        get { return this.State["{C9D3E5BA-068F-4918-9DBA-CF5CE8B4CB7C}"] as RecipeSummaryDS.RecipeSummaryRow; }
        set { this.State["{C9D3E5BA-068F-4918-9DBA-CF5CE8B4CB7C}"] = value; }
    }

    public SampleBO PredictedRecipe
    {
        get { return this.State["{85171D6D-FF4E-45d8-8AB4-0B3B5D5289BA}"] as SampleBO; }
        set { this.State["{85171D6D-FF4E-45d8-8AB4-0B3B5D5289BA}"] = value; }
    }

    public SampleBO GarbageSamples
    {
        get { return this.State["{96172D6D-004E-45d8-9AB4-1B3B5D5299BA}"] as SampleBO; }
        set { this.State["{96172D6D-004E-45d8-9AB4-1B3B5D5299BA}"] = value; }
    }

    public SampleBO FirstshotPredictedRecipe
    {
        get { return this.State["{563CC08B-B913-46af-B476-4C901C01A36C}"] as SampleBO; }
        set { this.State["{563CC08B-B913-46af-B476-4C901C01A36C}"] = value; }
    }

    public ColormatchTemplateBO ColormatchTemplate
    {
        get { return this.State["{445E0D6A-20B1-4515-B468-40B3EF7D0E86}"] as ColormatchTemplateBO; }
        set { this.State["{445E0D6A-20B1-4515-B468-40B3EF7D0E86}"] = value; }
    }


    public CombinatoricsParametersBO CombinatoricsParameters
    {
        // There is no setter, so this value can only be placed in State under the same key by
        // other code; it reads null until then.
        get { return this.State["{69CC2911-7C69-4cc9-BE7A-90DF74DC9EF3}"] as CombinatoricsParametersBO; }
    }

    /// <summary>
    /// This is kept apart from CombinatoricsParameters under its own key, so setting one never
    /// changes the other.
    /// </summary>
    public CombinatoricsParametersBO CombinatoricsParametersForManualRecipe
    {
        get { return this.State["{1CB029FB-C1E4-4df8-B01D-C6C853DEDD70}"] as CombinatoricsParametersBO; }
        set { this.State["{1CB029FB-C1E4-4df8-B01D-C6C853DEDD70}"] = value; }
    }
    #endregion RecipeCalculationControllerState

    #region Fields
    private System.Collections.Hashtable backwardNavigation;
    bool hasExpertData;
    private const bool PrintPhysicalSample = true;
    /// <summary>
    /// Provides access to the Colormatch object (BL-Qualitus).
    /// </summary>
    private readonly IColormatch colormatch;
    /// <summary>
    /// These services and commands are field initializers, so they are created for each controller
    /// before its base constructor runs.
    /// </summary>
    private readonly IMessageBoxService messageBoxService = ObjectFactory.Create<IMessageBoxService>();
    /// <summary>
    /// Used only by IngredientCombiLists in this code, which reads it again on every get.
    /// </summary>
    private readonly IIngredientCombiListRepository ingredientCombiListRepository = ObjectFactory.Create<IIngredientCombiListRepository>();
    private readonly ISubFormulationService subFormulationService = ObjectFactory.Create<ISubFormulationService>();
    private readonly PushRecipeToHubCommand pushRecipeToColorManagerCommand = ObjectFactory.Create<PushRecipeToHubCommand>();
    private readonly PushAndForwardRecipeAndShadePhysicalCommand pushRecipeAndForwardShadePhysicalCommand = ObjectFactory.Create<PushAndForwardRecipeAndShadePhysicalCommand>();
    private readonly PushAndForwardRecipeAndShadeStandardCommand pushAndForwardRecipeAndShadeStandardCommand = ObjectFactory.Create<PushAndForwardRecipeAndShadeStandardCommand>();
    private Hashtable forwardNavigation;
    #endregion Fields

    /// <summary>
    /// The setter is private, so only this class can assign the override; the constructor does so
    /// when a context manager is present.
    /// </summary>
    public ISelratiaPersistenceManager ColibriPersistenceManagerOverride { get; private set; }
    /// <summary>
    /// Callers should use this rather than SelratiaPersistenceManager.Instance directly so that a
    /// context-specific store set in the constructor is honoured.
    /// </summary>
    public ISelratiaPersistenceManager GetColibriPersistenceManager() => ColibriPersistenceManagerOverride ?? SelratiaPersistenceManager.Instance;

    /// <summary>
    /// Backing field for ColorantSetPreviews; null means the previews have not been loaded yet, or
    /// that the last load failed.
    /// </summary>
    private IList<IColorantSetPreview> colorantSetPreviews;
    private RecipeSummaryBO tempRecipeSummary;
    private SampleBO tempRecipeList;
}
