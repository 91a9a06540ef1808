/*
 * Holds the stored columns of one recipe step together with the parameter objects and related
 * records they point to. Scalar columns, including the Oids of related records and the text form
 * of each parameter set, are written through SetValuePersistent, while the parameter objects and
 * navigation objects are written through SetValue. The Set* relation methods write each navigation
 * object and its Oid column together, and ChangeFolder moves the step by Oid alone. Derived
 * getters read the nullable columns with fallbacks, so callers get a result type, colorant set Oid
 * or amount type even when a column is empty. CreateNewGuids prepares a copy of the step and
 * UncoupleItemsForExport cuts its outside links before export; both drop the shared parameter
 * records, but they leave different Oid columns in place.
 */
using System;
using System.Collections.Generic;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.JobAggregate;

/// <summary>
/// One step of a recipe job: a colour match template, a recipe (colour match) or a QC result,
/// told apart by <see cref="ResultType"/>. All steps of one recipe share the Oid and are told apart
/// by <see cref="Sequence"/>. A result refers to its standard and target, to the predicted and
/// the physical (measured) sample, and carries the parameter sets of the calculation; those are
/// stored compressed in the *Blob columns or shared through the SharedBlob records.
/// </summary>
public partial class Result : ModelBaseCustomProperties, INameableWithParentFolderOid, IEntityWithParentFolderOid,
    IModificationDate, IPreviewResult, ICanSetMemo, ICanSetResultCode, IDeletable
{
    #region Persistent properties

    [ModelProperty(PropertyAlias = "Se")]
    public int Sequence
    {
        get => sequence;
        set => SetValuePersistent(ref sequence, value);
    }

    /// <summary>
    /// CreateNewGuids replaces this with a new sequential Guid on every call, deep or not, while
    /// the Oid that all steps share is left for the caller to set.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReOiRe")]
    public Guid ResultOidRep
    {
        get => resultOidRep;
        set => SetValuePersistent(ref resultOidRep, value);
    }

    /// <summary>
    /// The stored <see cref="RESULT_TYPE"/>; read it through <see cref="GetResultType"/>.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReTy")]
    public int? ResultType
    {
        get => resultType;
        set => SetValuePersistent(ref resultType, value);
    }

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value);
    }

    [ModelProperty(PropertyAlias = "Me")]
    public string Memo
    {
        get => memo;
        set => SetValuePersistent(ref memo, value);
    }

    /// <summary>
    /// SetFolder writes this together with Folder; ChangeFolder writes it alone and clears Folder,
    /// and UncoupleItemsForExport clears Folder but keeps this value.
    /// </summary>
    [ModelProperty(PropertyAlias = "FoOi")]
    public Guid? FolderOid
    {
        get => folderOid;
        set => SetValuePersistent(ref folderOid, value);
    }

    /// <summary>
    /// GetAmountType and IsInk both pass this to IndustryTypeSafe.FromGuid to decide whether the
    /// step belongs to the inks industry; a null value is passed on as it is.
    /// </summary>
    [ModelProperty(PropertyAlias = "InOi")]
    public Guid? IndustryOid
    {
        get => industryOid;
        set => SetValuePersistent(ref industryOid, value);
    }

    [ModelProperty(PropertyAlias = "SuInOi")]
    public Guid? SubIndustryOid
    {
        get => subIndustryOid;
        set => SetValuePersistent(ref subIndustryOid, value);
    }

    /// <summary>
    /// Null means no colorant set; GetColorantSetOid turns that into Guid.Empty for callers that
    /// need a non-nullable Guid.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoSeOi")]
    public Guid? ColorantSetOid
    {
        get => colorantSetOid;
        set => SetValuePersistent(ref colorantSetOid, value);
    }

    /// <summary>
    /// The illuminants of the calculation in their stored text form.
    /// </summary>
    [ModelProperty(PropertyAlias = "Li")]
    public string LightBlob
    {
        get => lightBlob;
        set => SetValuePersistent(ref lightBlob, value);
    }

    [ModelProperty(PropertyAlias = "StSaOi")]
    public Guid? StandardSampleOid
    {
        get => standardSampleOid;
        set => SetValuePersistent(ref standardSampleOid, value);
    }

    [ModelProperty(PropertyAlias = "TaSaOi")]
    public Guid? TargetSampleOid
    {
        get => targetSampleOid;
        set => SetValuePersistent(ref targetSampleOid, value);
    }

    [ModelProperty(PropertyAlias = "PrSaOi")]
    public Guid? PredictedSampleOid
    {
        get => predictedSampleOid;
        set => SetValuePersistent(ref predictedSampleOid, value);
    }

    [ModelProperty(PropertyAlias = "PhSaOi")]
    public Guid? PhysicalSampleOid
    {
        get => physicalSampleOid;
        set => SetValuePersistent(ref physicalSampleOid, value);
    }

    [ModelProperty(PropertyAlias = "LiSt")]
    public int? LifecycleStatus
    {
        get => lifecycleStatus;
        set => SetValuePersistent(ref lifecycleStatus, value);
    }

    /// <summary>
    /// Text column for the TemplateData parameter set; neither CreateNewGuids nor
    /// UncoupleItemsForExport touches it, so a copy or an export keeps this text even when the
    /// shared record link is dropped.
    /// </summary>
    [ModelProperty(PropertyAlias = "TeDaBl")]
    public string TemplateDataBlob
    {
        get => templateDataBlob;
        set => SetValuePersistent(ref templateDataBlob, value);
    }

    /// <summary>
    /// Same arrangement as TemplateDataBlob, here for the combinatorics parameters; the
    /// formulation, calculation and expert system blobs below follow it as well.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoPaBl")]
    public string CombinatoricsParametersBlob
    {
        get => combinatoricsParametersBlob;
        set => SetValuePersistent(ref combinatoricsParametersBlob, value);
    }

    [ModelProperty(PropertyAlias = "FoPaBl")]
    public string FormulationParametersBlob
    {
        get => formulationParametersBlob;
        set => SetValuePersistent(ref formulationParametersBlob, value);
    }

    [ModelProperty(PropertyAlias = "CaPaBl")]
    public string CalculationParametersBlob
    {
        get => calculationParametersBlob;
        set => SetValuePersistent(ref calculationParametersBlob, value);
    }

    [ModelProperty(PropertyAlias = "ExSyPaBl")]
    public string ExpertSystemParametersBlob
    {
        get => expertSystemParametersBlob;
        set => SetValuePersistent(ref expertSystemParametersBlob, value);
    }

    /// <summary>
    /// Unlike the five parameter blobs, this one has no Oid column or SharedBlob navigation beside
    /// it in this class, so copying and export leave it alone.
    /// </summary>
    [ModelProperty(PropertyAlias = "RePaBl")]
    public string ReportSettingsBlob
    {
        get => reportSettingsBlob;
        set => SetValuePersistent(ref reportSettingsBlob, value);
    }

    /// <summary>
    /// Nothing in this class sets the creation date; UpdateModificationDate writes only
    /// ModificationDate.
    /// </summary>
    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value);
    }

    /// <summary>
    /// Stays null until UpdateModificationDate runs or a caller assigns it; that method always
    /// stores the current UTC time.
    /// </summary>
    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value);
    }

    /// <summary>
    /// Name of the user who last saved the result.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get => colibriUser;
        set => SetValuePersistent(ref colibriUser, value);
    }

    [ModelProperty(PropertyAlias = "CoPr")]
    public string ColorPreview
    {
        get => colorPreview;
        set => SetValuePersistent(ref colorPreview, value);
    }

    /// <summary>
    /// The user's recipe id, at most 50 characters (see <see cref="ResultExtensions"/>).
    /// </summary>
    [ModelProperty(PropertyAlias = "ReCo")]
    public string ResultCode
    {
        get => resultCode;
        set => SetValuePersistent(ref resultCode, value);
    }

    [ModelProperty(PropertyAlias = "Ca")]
    public string Category
    {
        get => category;
        set => SetValuePersistent(ref category, value);
    }

    [ModelProperty(PropertyAlias = "SoOr")]
    public int? SortOrder
    {
        get => sortOrder;
        set => SetValuePersistent(ref sortOrder, value);
    }

    [ModelProperty(PropertyAlias = "UsPhSaInCo")]
    public bool? UsePhysSampleInCorrection
    {
        get => usePhysSampleInCorrection;
        set => SetValuePersistent(ref usePhysSampleInCorrection, value);
    }

    /// <summary>
    /// Nullable; use RecipeTypeSafe when a recipe type is needed, since that never yields null.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReTyRe")]
    public RECIPE_TYPE? RecipeType
    {
        get => recipeType;
        set => SetValuePersistent(ref recipeType, value);
    }

    /// <summary>
    /// Oid of the shared template data record; CreateNewGuids with deepCreateOids nulls this and
    /// the four Oids below, while UncoupleItemsForExport clears only the SharedBlob navigations and
    /// keeps these Oids.
    /// </summary>
    [ModelProperty(PropertyAlias = "TeDaOi")]
    public Guid? TemplateDataOid
    {
        get => templateDataOid;
        set => SetValuePersistent(ref templateDataOid, value);
    }

    [ModelProperty(PropertyAlias = "CoPaOi")]
    public Guid? CombinatoricsParametersOid
    {
        get => combinatoricsParametersOid;
        set => SetValuePersistent(ref combinatoricsParametersOid, value);
    }

    [ModelProperty(PropertyAlias = "FoPaOi")]
    public Guid? FormulationParametersOid
    {
        get => formulationParametersOid;
        set => SetValuePersistent(ref formulationParametersOid, value);
    }

    [ModelProperty(PropertyAlias = "CaPaOi")]
    public Guid? CalculationParametersOid
    {
        get => calculationParametersOid;
        set => SetValuePersistent(ref calculationParametersOid, value);
    }

    [ModelProperty(PropertyAlias = "ExSyPaOi")]
    public Guid? ExpertSystemParametersOid
    {
        get => expertSystemParametersOid;
        set => SetValuePersistent(ref expertSystemParametersOid, value);
    }

    #endregion

    #region Parameter sets (kept in the blobs, not in own columns)

    /// <summary>
    /// CreateNewGuids does not clear the parameter objects, so a deep copy keeps TemplateData and
    /// the four sets below while losing the links to the shared records.
    /// </summary>
    [BlobbedEntity(PropertyAlias = "TeDa")]
    public virtual ColormatchTemplateData TemplateData
    {
        get => templateData;
        set => SetValue(ref templateData, value);
    }

    [BlobbedEntity(PropertyAlias = "CoPa")]
    public virtual CombinatoricsParameters CombinatoricsParameters
    {
        get => combinatoricsParameters;
        set => SetValue(ref combinatoricsParameters, value);
    }

    [BlobbedEntity(PropertyAlias = "FoPa")]
    public virtual FormulationParameters FormulationParameters
    {
        get => formulationParameters;
        set => SetValue(ref formulationParameters, value);
    }

    [BlobbedEntity(PropertyAlias = "CaPa")]
    public virtual CalculationParameters CalculationParameters
    {
        get => calculationParameters;
        set => SetValue(ref calculationParameters, value);
    }

    [BlobbedEntity(PropertyAlias = "ExSyPa")]
    public virtual ExpertSystemParameters ExpertSystemParameters
    {
        get => expertSystemParameters;
        set => SetValue(ref expertSystemParameters, value);
    }

    #endregion

    #region Navigation properties

    /// <summary>
    /// Marked InterAggregateProperty because the colorant set lives in its own aggregate;
    /// SetColorantSet writes it together with ColorantSetOid, and UncoupleItemsForExport clears it
    /// but keeps the Oid.
    /// </summary>
    [InterAggregateProperty(PropertyAlias = "CoSe")]
    public virtual ColorantSet ColorantSet
    {
        get => colorantSet;
        set => SetValue(ref colorantSet, value);
    }

    /// <summary>
    /// Cleared by ChangeFolder and by UncoupleItemsForExport; only SetFolder assigns it from a
    /// folder object.
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "Fo")]
    public virtual AbstractFolder Folder
    {
        get => folder;
        set => SetValue(ref folder, value);
    }

    /// <summary>
    /// Standard and target are Standard records, while predicted and physical are Sample records;
    /// each is paired with its own Oid column, written by the matching Set method.
    /// </summary>
    [ModelProperty(PropertyAlias = "StSa")]
    public virtual Standard StandardSample
    {
        get => standardSample;
        set => SetValue(ref standardSample, value);
    }

    [ModelProperty(PropertyAlias = "TaSa")]
    public virtual Standard TargetSample
    {
        get => targetSample;
        set => SetValue(ref targetSample, value);
    }

    [ModelProperty(PropertyAlias = "PrSa")]
    public virtual Sample PredictedSample
    {
        get => predictedSample;
        set => SetValue(ref predictedSample, value);
    }

    [ModelProperty(PropertyAlias = "PhSa")]
    public virtual Sample PhysicalSample
    {
        get => physicalSample;
        set => SetValue(ref physicalSample, value);
    }

    /// <summary>
    /// Cleared both by CreateNewGuids with deepCreateOids and by UncoupleItemsForExport; the four
    /// shared record navigations below follow the same two rules.
    /// </summary>
    [ModelProperty(PropertyAlias = "ShBlTeDa")]
    public virtual SharedBlob.SharedBlob SharedBlobTemplateData
    {
        get => sharedBlobTemplateData;
        set => SetValue(ref sharedBlobTemplateData, value);
    }

    [ModelProperty(PropertyAlias = "ShBlCoPa")]
    public virtual SharedBlob.SharedBlob SharedBlobCombinatoricsParameters
    {
        get => sharedBlobCombinatoricsParameters;
        set => SetValue(ref sharedBlobCombinatoricsParameters, value);
    }

    [ModelProperty(PropertyAlias = "ShBlFoPa")]
    public virtual SharedBlob.SharedBlob SharedBlobFormulationParameters
    {
        get => sharedBlobFormulationParameters;
        set => SetValue(ref sharedBlobFormulationParameters, value);
    }

    [ModelProperty(PropertyAlias = "ShBlCaPa")]
    public virtual SharedBlob.SharedBlob SharedBlobCalculationParameters
    {
        get => sharedBlobCalculationParameters;
        set => SetValue(ref sharedBlobCalculationParameters, value);
    }

    [ModelProperty(PropertyAlias = "ShBlExSyPa")]
    public virtual SharedBlob.SharedBlob SharedBlobExpertSystemParameters
    {
        get => sharedBlobExpertSystemParameters;
        set => SetValue(ref sharedBlobExpertSystemParameters, value);
    }

    #endregion

    #region Derived values

    /// <summary>
    /// A missing or unknown recipe type gives the default recipe type.
    /// </summary>
    [Transient(PropertyAlias = "ReTySa")]
    public RecipeType RecipeTypeSafe => Constants.RecipeType.FromEnumOrDefault(RecipeType);

    /// <summary>
    /// The stored result type as the enum; a missing one counts as a colour match template (0).
    /// </summary>
    public RESULT_TYPE GetResultType() => (RESULT_TYPE)(ResultType ?? 0);

    /// <summary>
    /// Stores the integer value of the enum, so GetResultType reads it back unchanged and the
    /// column never becomes null through this setter.
    /// </summary>
    public void SetResultType(RESULT_TYPE newResultType) => ResultType = (int)newResultType;

    /// <summary>
    /// The kind of amount the recipe's ingredients are given in: an ink match, and any result
    /// outside the inks industry, counts in formulation amounts; an ink result uses the ink display
    /// type of its formulation parameters.
    /// </summary>
    public AmountType GetAmountType()
    {
        // An ink match is checked first, so for it neither IndustryOid nor FormulationParameters
        // is read; an ink match in a non-ink industry still gives Formulation.
        if (GetResultType() == RESULT_TYPE.INKMATCH)
        {
            return AmountType.Formulation;
        }

        // For a result outside the inks industry FormulationParameters is never consulted; for an
        // inks result the ink display type from it picks the amount type.
        bool isInk = IndustryTypeSafe.FromGuid(IndustryOid).IsInkIndustry;
        // Example: a colour match step whose IndustryOid is an inks industry takes its amount type
        // from the ink display type, while the same step with any other industry Oid gets
        // Formulation.
        return isInk
            ? AmountType.GetAmountType(FormulationParameters.GetInkDisplayTypeOrDefault(), true)
            : AmountType.Formulation;
    }

    /// <summary>
    /// True for a result of the inks industry, the same test GetAmountType makes.
    /// </summary>
    public bool IsInk() => IndustryTypeSafe.FromGuid(IndustryOid).IsInkIndustry;

    /// <summary>
    /// Guid.Empty when the result has no colorant set.
    /// </summary>
    public Guid GetColorantSetOid() => ColorantSetOid ?? Guid.Empty;

    public IReadOnlyDictionary<string, CustomPropertyReadOnlyModel> GetPropertiesAsReadOnly() => CustomPropertiesAsReadOnly;

    /// <summary>
    /// Implemented explicitly, so the preview is reached through IEntityWithColorPreview while
    /// ColorPreview stays the public property.
    /// </summary>
    string IEntityWithColorPreview.GetColorPreview() => ColorPreview;

    public string? GetMemo() => Memo;

    /// <summary>
    /// No length check here, unlike SetResultCode.
    /// </summary>
    public void SetMemo(string? newMemo) => Memo = newMemo;

    public string? GetResultCode() => ResultCode;

    /// <summary>
    /// A code longer than 50 characters is refused with an ArgumentException.
    /// </summary>
    public void SetResultCode(string? newResultCode)
    {
        // The check runs before the assignment, so a refused code leaves the stored ResultCode
        // unchanged; null is passed on to the check as is.
        ResultExtensions.ValidateResultCodeLength(newResultCode);
        ResultCode = newResultCode;
    }

    #endregion

    #region Relations

    /// <summary>
    /// Sets the folder together with its Oid; null clears both.
    /// </summary>
    public void SetFolder(AbstractFolder newFolder)
    {
        Folder = newFolder;
        // The Oid is taken from the same argument as the navigation, so the pair cannot drift
        // apart.
        FolderOid = newFolder?.Oid;
    }

    /// <summary>
    /// Moves the result to another folder by Oid; the navigation is cleared so a stale folder
    /// object cannot override the new Oid.
    /// </summary>
    public void ChangeFolder(Guid newFolderOid)
    {
        Folder = null;
        FolderOid = newFolderOid;
    }

    /// <summary>
    /// Follows the SetFolder pattern: navigation and Oid come from one argument, and null clears
    /// both; the target, predicted, physical and colorant set setters below work the same way.
    /// </summary>
    public void SetStandardSample(Standard newStandardSample)
    {
        StandardSample = newStandardSample;
        StandardSampleOid = newStandardSample?.Oid;
    }

    public void SetTargetSample(Standard newTargetSample)
    {
        TargetSample = newTargetSample;
        TargetSampleOid = newTargetSample?.Oid;
    }

    public void SetPredictedSample(Sample newPredictedSample)
    {
        PredictedSample = newPredictedSample;
        PredictedSampleOid = newPredictedSample?.Oid;
    }

    public void SetPhysicalSample(Sample newPhysicalSample)
    {
        PhysicalSample = newPhysicalSample;
        PhysicalSampleOid = newPhysicalSample?.Oid;
    }

    public void SetColorantSet(ColorantSet newColorantSet)
    {
        ColorantSet = newColorantSet;
        ColorantSetOid = newColorantSet?.Oid;
    }

    public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        // Stored in UTC; ColibriUser is not written here, so whoever saves must set it separately.
        ModificationDate = DateTime.UtcNow;
    }

    #endregion

    #region Copying, export and deletion

    /// <summary>
    /// Gives this step a new representation Oid. The Oid itself is shared by all steps of a
    /// recipe, so the caller sets it (see <see cref="Recipe.SetResultOids"/>). With
    /// <paramref name="deepCreateOids"/> the shared parameter records are dropped, so the copy
    /// stores its own parameter sets instead of pointing at the source's.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded, bool deepCreateOids)
    {
        // Sequence and the shared Oid are not touched, so the copied step keeps its position until
        // the caller renumbers or re-keys it.
        ResultOidRep = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            // Without the flag the tracking state is left as it was.
            TrackingState = TrackingState.Added;
        }

        // Both the SharedBlob navigations and their Oid columns are cleared, so no link to the
        // source's shared records remains; the *Blob text columns and the parameter objects are
        // kept for the copy to store.
        if (deepCreateOids)
        {
            SharedBlobTemplateData = null;
            SharedBlobCombinatoricsParameters = null;
            SharedBlobFormulationParameters = null;
            SharedBlobCalculationParameters = null;
            SharedBlobExpertSystemParameters = null;
            TemplateDataOid = null;
            CombinatoricsParametersOid = null;
            FormulationParametersOid = null;
            CalculationParametersOid = null;
            ExpertSystemParametersOid = null;
        }

        // Custom properties get new Guids on both paths, with the same tracking flag as the step
        // itself.
        CreateNewCustomPropertyGuids(setTrackingStateAdded);
    }

    /// <summary>
    /// Drops the links to records outside the recipe (folder, colorant set, shared parameter
    /// records) so the result can be exported on its own; with <paramref name="deepUncouple"/> the
    /// linked samples are uncoupled as well.
    /// </summary>
    public void UncoupleItemsForExport(bool deepUncouple)
    {
        // Only navigation objects are cleared here; FolderOid, ColorantSetOid and the five
        // parameter Oid columns keep their values in the export.
        Folder = null;
        ColorantSet = null;
        SharedBlobTemplateData = null;
        SharedBlobCombinatoricsParameters = null;
        SharedBlobFormulationParameters = null;
        SharedBlobCalculationParameters = null;
        SharedBlobExpertSystemParameters = null;

        // Each sample uncouples its own links; a sample that is not loaded is skipped by the null
        // check.
        if (deepUncouple)
        {
            StandardSample?.UncoupleItemsForExport();
            TargetSample?.UncoupleItemsForExport();
            PredictedSample?.UncoupleItemsForExport();
            PhysicalSample?.UncoupleItemsForExport();
        }
    }

    /// <summary>
    /// Marks only this step for deletion; the samples it refers to are separate records.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Backing fields for the properties above; every write in this class goes through the
    /// properties, so each change passes through SetValuePersistent or SetValue.
    /// </summary>
    private int sequence;
    private Guid resultOidRep;
    private int? resultType;
    private string name;
    private string memo;
    private Guid? folderOid;
    private Guid? industryOid;
    private Guid? subIndustryOid;
    private Guid? colorantSetOid;
    private string lightBlob;
    private Guid? standardSampleOid;
    private Guid? targetSampleOid;
    private Guid? predictedSampleOid;
    private Guid? physicalSampleOid;
    private int? lifecycleStatus;
    private string templateDataBlob;
    private string combinatoricsParametersBlob;
    private string formulationParametersBlob;
    private string calculationParametersBlob;
    private string expertSystemParametersBlob;
    private string reportSettingsBlob;
    private DateTime creationDate;
    private DateTime? modificationDate;
    private string colibriUser;
    private string colorPreview;
    private string resultCode;
    private string category;
    private int? sortOrder;
    private bool? usePhysSampleInCorrection;
    private RECIPE_TYPE? recipeType;
    private Guid? templateDataOid;
    private Guid? combinatoricsParametersOid;
    private Guid? formulationParametersOid;
    private Guid? calculationParametersOid;
    private Guid? expertSystemParametersOid;
    private ColormatchTemplateData templateData;
    private CombinatoricsParameters combinatoricsParameters;
    private FormulationParameters formulationParameters;
    private CalculationParameters calculationParameters;
    private ExpertSystemParameters expertSystemParameters;
    private ColorantSet colorantSet;
    private AbstractFolder folder;
    private Standard standardSample;
    private Standard targetSample;
    private Sample predictedSample;
    private Sample physicalSample;
    private SharedBlob.SharedBlob sharedBlobTemplateData;
    private SharedBlob.SharedBlob sharedBlobCombinatoricsParameters;
    private SharedBlob.SharedBlob sharedBlobFormulationParameters;
    private SharedBlob.SharedBlob sharedBlobCalculationParameters;
    private SharedBlob.SharedBlob sharedBlobExpertSystemParameters;

    #endregion
}
