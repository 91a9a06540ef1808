/*
 * Exposes the control-state settings of a colormatch template as flat, change-notifying properties
 * over a typed DataSet. The constructor takes the first row of each of eight tables on the wrapped
 * ColormatchTemplateBO and caches it in a readonly field, and every property then reads and writes
 * that cached row. Getters turn a DBNull column into false, 0 or an empty string. Setters return
 * early on an equal value; otherwise they write the row and then call the inherited Changed with
 * the property's name. The identity and persistence members required by BOImpl throw, and the BO
 * and its raw rows are exposed for callers that need the tables themselves.
 */
using System;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

namespace Selratia.Biz.Recipe;

/// <summary>
/// Each region below maps onto one cached row. The rows are fixed at construction, so rows added to
/// the BO's tables afterwards are never seen by this instance.
/// </summary>
public class ColormatchTemplateImpl : BOImpl
{
    /// <summary>
    /// The wrapped business object. It is null when the parameterless constructor is used or when
    /// null is passed in.
    /// </summary>
    private readonly ColormatchTemplateBO colormatchTemplate;
    /// <summary>
    /// Each row field holds row 0 of its table, or null. The null-forgiving initializer only
    /// silences nullable warnings, so any property whose table was empty at construction
    /// dereferences null and throws NullReferenceException.
    /// </summary>
    private readonly ColormatchTemplateDS.ColorantsControlStateRow colorantsControlStateRow = null!;
    private readonly ColormatchTemplateDS.CustomPropertiesControlStateRow customPropertiesControlStateRow = null!;
    private readonly ColormatchTemplateDS.ExpertSystemControlStateRow expertSystemControlStateRow = null!;
    private readonly ColormatchTemplateDS.QualityControlStateRow qualityControlStateRow = null!;
    private readonly ColormatchTemplateDS.ColorantSetSelectionControlStateRow colorantSetSelectionControlStateRow = null!;
    private readonly ColormatchTemplateDS.TemplateDataRow templateDataRow = null!;
    private readonly ColormatchTemplateDS.FormulationControlStateRow formulationControlStateRow = null!;
    private readonly ColormatchTemplateDS.RecipeControlStateRow recipeControlStateRow = null!;

    /// <summary>
    /// Leaves the BO and every row field null. On such an instance only ColormatchTemplate and the
    /// row accessors at the end, which then return null, can be read without an exception.
    /// </summary>
    public ColormatchTemplateImpl()
    {
    }

    /// <summary>
    /// Null is accepted here and leaves every row field null, just as the parameterless constructor
    /// does.
    /// </summary>
    public ColormatchTemplateImpl(ColormatchTemplateBO colormatchTemplate)
    {
        this.colormatchTemplate = colormatchTemplate;

        if (colormatchTemplate is not null)
        {
            // Only the first row is taken. If ColorantsControlState has two rows, row 1 is never
            // read or written through this wrapper; if it has none, the field stays null. The same
            // rule holds for the seven tables that follow.
            colorantsControlStateRow = colormatchTemplate.ColorantsControlState.Count > 0
                ? colormatchTemplate.ColorantsControlState[0]
                : null!;
            customPropertiesControlStateRow = colormatchTemplate.CustomPropertiesControlState.Count > 0
                ? colormatchTemplate.CustomPropertiesControlState[0]
                : null!;
            expertSystemControlStateRow = colormatchTemplate.ExpertSystemControlState.Count > 0
                ? colormatchTemplate.ExpertSystemControlState[0]
                : null!;
            qualityControlStateRow = colormatchTemplate.QualityControlState.Count > 0
                ? colormatchTemplate.QualityControlState[0]
                : null!;
            colorantSetSelectionControlStateRow = colormatchTemplate.ColorantSetSelectionControlState.Count > 0
                ? colormatchTemplate.ColorantSetSelectionControlState[0]
                : null!;
            // TemplateData backs Template_OID, TemplateName and RecipeSavePath, so an empty
            // TemplateData table makes all three of them throw.
            templateDataRow = colormatchTemplate.TemplateData.Count > 0
                ? colormatchTemplate.TemplateData[0]
                : null!;
            formulationControlStateRow = colormatchTemplate.FormulationControlState.Count > 0
                ? colormatchTemplate.FormulationControlState[0]
                : null!;
            recipeControlStateRow = colormatchTemplate.RecipeControlState.Count > 0
                ? colormatchTemplate.RecipeControlState[0]
                : null!;
        }
    }

    #region ColorantControlState

    /// <summary>
    /// Enable flag stored on the colorants row. Its getter and setter are the model for the other
    /// bool properties.
    /// </summary>
    public bool IsColorantControlEnabled
    {
        // The null test runs first, and && then skips the typed read when the column is DBNull; a
        // typed DataSet row throws StrongTypingException when a DBNull column is read. A null
        // column therefore reads as false.
        get => !colorantsControlStateRow.IsIsColorantControlEnabledNull() && colorantsControlStateRow.IsColorantControlEnabled;
        set
        {
            // A DBNull column always counts as different here. So setting false on a null column
            // still writes false and raises Changed, even though the getter already returned
            // false.
            if (!colorantsControlStateRow.IsIsColorantControlEnabledNull() && value == colorantsControlStateRow.IsColorantControlEnabled) return;
            colorantsControlStateRow.IsColorantControlEnabled = value;
            Changed(nameof(IsColorantControlEnabled));
        }
    }

    /// <summary>
    /// Integer state kept on the colorants row. The meaning of each number is not defined in this
    /// class.
    /// </summary>
    public int MeasureLeftoverButtonState
    {
        // DBNull reads as 0, so the getter cannot tell an unset column apart from a stored 0.
        get => colorantsControlStateRow.IsMeasureLeftoverButtonStateNull()
            ? 0
            : colorantsControlStateRow.MeasureLeftoverButtonState;
        set
        {
            // An equal value returns before the write, so Changed is not raised. With 2 stored,
            // setting 2 returns at once; setting 3 writes 3 and calls Changed with
            // "MeasureLeftoverButtonState". The comparison reads the column itself, not the
            // getter's 0 default.
            if (value == colorantsControlStateRow.MeasureLeftoverButtonState) return;
            colorantsControlStateRow.MeasureLeftoverButtonState = value;
            Changed(nameof(MeasureLeftoverButtonState));
        }
    }

    /// <summary>
    /// The getter's null test is the same as for IsColorantControlEnabled.
    /// </summary>
    public bool IsAdvancedCombinatoricsEnabled
    {
        get => !colorantsControlStateRow.IsIsAdvancedCombinatoricsEnabledNull() && colorantsControlStateRow.IsAdvancedCombinatoricsEnabled;
        set
        {
            // Unlike IsColorantControlEnabled, this comparison has no null test in front of it and
            // reads the typed column directly.
            if (value == colorantsControlStateRow.IsAdvancedCombinatoricsEnabled) return;
            colorantsControlStateRow.IsAdvancedCombinatoricsEnabled = value;
            Changed(nameof(IsAdvancedCombinatoricsEnabled));
        }
    }

    /// <summary>
    /// Same int pattern as MeasureLeftoverButtonState: DBNull reads as 0, and an equal value is
    /// neither written nor reported.
    /// </summary>
    public int ConfigureLeftoverButtonState
    {
        get => colorantsControlStateRow.IsConfigureLeftoverButtonStateNull()
            ? 0
            : colorantsControlStateRow.ConfigureLeftoverButtonState;
        set
        {
            if (value == colorantsControlStateRow.ConfigureLeftoverButtonState) return;
            colorantsControlStateRow.ConfigureLeftoverButtonState = value;
            Changed(nameof(ConfigureLeftoverButtonState));
        }
    }

    /// <summary>
    /// Last colorants-row property. Like the other int states, it is stored as is, with no range
    /// check.
    /// </summary>
    public int LimitsUnitState
    {
        get => colorantsControlStateRow.IsLimitsUnitStateNull()
            ? 0
            : colorantsControlStateRow.LimitsUnitState;
        set
        {
            if (value == colorantsControlStateRow.LimitsUnitState) return;
            colorantsControlStateRow.LimitsUnitState = value;
            Changed(nameof(LimitsUnitState));
        }
    }

    #endregion

    #region CustomPropertiesControlState

    /// <summary>
    /// The custom-properties row contributes this flag and one string. The flag uses the same
    /// null-guarded comparison as IsColorantControlEnabled.
    /// </summary>
    public bool IsCustomPropertiesControlEnabled
    {
        // Like the other enable flags, a DBNull column reads as false.
        get => !customPropertiesControlStateRow.IsIsCustomPropertiesControlEnabledNull() && customPropertiesControlStateRow.IsCustomPropertiesControlEnabled;
        set
        {
            // Because of the null test, the first assignment to a DBNull column is always written
            // and always raises Changed.
            if (!customPropertiesControlStateRow.IsIsCustomPropertiesControlEnabledNull() && value == customPropertiesControlStateRow.IsCustomPropertiesControlEnabled) return;
            customPropertiesControlStateRow.IsCustomPropertiesControlEnabled = value;
            Changed(nameof(IsCustomPropertiesControlEnabled));
        }
    }

    /// <summary>
    /// Unlike the other string properties, this getter has no null mapping and returns the row's
    /// column as is.
    /// </summary>
    public string ListOfHiddenProperties
    {
        get => customPropertiesControlStateRow.ListOfHiddenProperties;
        set
        {
            // String == compares contents, so assigning an equal but distinct string instance
            // raises no Changed.
            if (value == customPropertiesControlStateRow.ListOfHiddenProperties) return;
            customPropertiesControlStateRow.ListOfHiddenProperties = value;
            Changed(nameof(ListOfHiddenProperties));
        }
    }

    #endregion

    #region ExpertSystemControlState

    /// <summary>
    /// The expert-system row and the quality-control row each contribute one flag only. Both
    /// compare against the stored column with no null test.
    /// </summary>
    public bool IsExpertSystemControlEnabled
    {
        get => !expertSystemControlStateRow.IsIsExpertSystemControlEnabledNull() && expertSystemControlStateRow.IsExpertSystemControlEnabled;
        set
        {
            if (value == expertSystemControlStateRow.IsExpertSystemControlEnabled) return;
            expertSystemControlStateRow.IsExpertSystemControlEnabled = value;
            Changed(nameof(IsExpertSystemControlEnabled));
        }
    }


    #endregion

    #region QualityControlState

    /// <summary>
    /// Same shape as IsExpertSystemControlEnabled, backed by the quality-control row.
    /// </summary>
    public bool IsQualityControlEnabled
    {
        get => !qualityControlStateRow.IsIsQualityControlEnabledNull() && qualityControlStateRow.IsQualityControlEnabled;
        set
        {
            if (value == qualityControlStateRow.IsQualityControlEnabled) return;
            qualityControlStateRow.IsQualityControlEnabled = value;
            Changed(nameof(IsQualityControlEnabled));
        }
    }

    #endregion

    #region ColorantSetSelectionControlState

    /// <summary>
    /// The colorant-set selection region maps one bool flag and fifteen int states onto a single
    /// row. Each int reads 0 when DBNull and skips writing an equal value.
    /// </summary>
    public bool IsColorantSetSelectionControlEnabled
    {
        get => !colorantSetSelectionControlStateRow.IsIsColorantSetSelectionControlEnabledNull() && colorantSetSelectionControlStateRow.IsColorantSetSelectionControlEnabled;
        set
        {
            if (value == colorantSetSelectionControlStateRow.IsColorantSetSelectionControlEnabled) return;
            colorantSetSelectionControlStateRow.IsColorantSetSelectionControlEnabled = value;
            Changed(nameof(IsColorantSetSelectionControlEnabled));
        }
    }

    /// <summary>
    /// First of the fifteen int states on the colorant-set row.
    /// </summary>
    public int ColorantSetSelectionButtonState
    {
        get => colorantSetSelectionControlStateRow.IsColorantSetSelectionButtonStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.ColorantSetSelectionButtonState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.ColorantSetSelectionButtonState) return;
            colorantSetSelectionControlStateRow.ColorantSetSelectionButtonState = value;
            Changed(nameof(ColorantSetSelectionButtonState));
        }
    }

    /// <summary>
    /// Same pattern as ColorantSetSelectionButtonState, backed by its own column.
    /// </summary>
    public int IlluminantsSelectionState
    {
        get => colorantSetSelectionControlStateRow.IsIlluminantsSelectionStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.IlluminantsSelectionState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.IlluminantsSelectionState) return;
            colorantSetSelectionControlStateRow.IlluminantsSelectionState = value;
            Changed(nameof(IlluminantsSelectionState));
        }
    }

    public int ObserverSelectionState
    {
        get => colorantSetSelectionControlStateRow.IsObserverSelectionStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.ObserverSelectionState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.ObserverSelectionState) return;
            colorantSetSelectionControlStateRow.ObserverSelectionState = value;
            Changed(nameof(ObserverSelectionState));
        }
    }

    public int NoOfRecipeEditState
    {
        get => colorantSetSelectionControlStateRow.IsNoOfRecipeEditStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.NoOfRecipeEditState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.NoOfRecipeEditState) return;
            colorantSetSelectionControlStateRow.NoOfRecipeEditState = value;
            Changed(nameof(NoOfRecipeEditState));
        }
    }

    /// <summary>
    /// Stored and compared as a plain int, with no range check and no scaling.
    /// </summary>
    public int MaxDeltaEState
    {
        get => colorantSetSelectionControlStateRow.IsMaxDeltaEStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.MaxDeltaEState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.MaxDeltaEState) return;
            colorantSetSelectionControlStateRow.MaxDeltaEState = value;
            Changed(nameof(MaxDeltaEState));
        }
    }

    /// <summary>
    /// Plain int state; it is not used to round or format any value in this class.
    /// </summary>
    public int DecimalsEditState
    {
        get => colorantSetSelectionControlStateRow.IsDecimalsEditStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.DecimalsEditState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.DecimalsEditState) return;
            colorantSetSelectionControlStateRow.DecimalsEditState = value;
            Changed(nameof(DecimalsEditState));
        }
    }

    public int PhysicalModelSelectionState
    {
        get => colorantSetSelectionControlStateRow.IsPhysicalModelSelectionStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.PhysicalModelSelectionState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.PhysicalModelSelectionState) return;
            colorantSetSelectionControlStateRow.PhysicalModelSelectionState = value;
            Changed(nameof(PhysicalModelSelectionState));
        }
    }

    public int SolidsSelectionState
    {
        get => colorantSetSelectionControlStateRow.IsSolidsSelectionStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.SolidsSelectionState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.SolidsSelectionState) return;
            colorantSetSelectionControlStateRow.SolidsSelectionState = value;
            Changed(nameof(SolidsSelectionState));
        }
    }

    public int IdentificationSelectionState
    {
        get => colorantSetSelectionControlStateRow.IsIdentificationSelectionStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.IdentificationSelectionState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.IdentificationSelectionState) return;
            colorantSetSelectionControlStateRow.IdentificationSelectionState = value;
            Changed(nameof(IdentificationSelectionState));
        }
    }

    /// <summary>
    /// Each of these int setters reports only its own name to Changed, never the region or the row.
    /// </summary>
    public int AuxiliaryTemplateState
    {
        get => colorantSetSelectionControlStateRow.IsAuxiliaryTemplateStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.AuxiliaryTemplateState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.AuxiliaryTemplateState) return;
            colorantSetSelectionControlStateRow.AuxiliaryTemplateState = value;
            Changed(nameof(AuxiliaryTemplateState));
        }
    }

    public int LimitsState
    {
        get => colorantSetSelectionControlStateRow.IsLimitsStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.LimitsState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.LimitsState) return;
            colorantSetSelectionControlStateRow.LimitsState = value;
            Changed(nameof(LimitsState));
        }
    }

    public int CommentsState
    {
        get => colorantSetSelectionControlStateRow.IsCommentsStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.CommentsState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.CommentsState) return;
            colorantSetSelectionControlStateRow.CommentsState = value;
            Changed(nameof(CommentsState));
        }
    }

    public int CostCalculationState
    {
        get => colorantSetSelectionControlStateRow.IsCostCalculationStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.CostCalculationState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.CostCalculationState) return;
            colorantSetSelectionControlStateRow.CostCalculationState = value;
            Changed(nameof(CostCalculationState));
        }
    }

    public int SpectrumConditionsState
    {
        get => colorantSetSelectionControlStateRow.IsSpectrumConditionsStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.SpectrumConditionsState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.SpectrumConditionsState) return;
            colorantSetSelectionControlStateRow.SpectrumConditionsState = value;
            Changed(nameof(SpectrumConditionsState));
        }
    }

    /// <summary>
    /// This int lives on the colorant-set row and is separate from the RecipeSavePath string on the
    /// template data row; setting one never touches the other.
    /// </summary>
    public int RecipeSavePathState
    {
        get => colorantSetSelectionControlStateRow.IsRecipeSavePathStateNull()
            ? 0
            : colorantSetSelectionControlStateRow.RecipeSavePathState;
        set
        {
            if (value == colorantSetSelectionControlStateRow.RecipeSavePathState) return;
            colorantSetSelectionControlStateRow.RecipeSavePathState = value;
            Changed(nameof(RecipeSavePathState));
        }
    }

    #endregion

    #region TemplateData

    /// <summary>
    /// Template identifier taken from the TemplateData row. It is separate from OID, which this
    /// class does not support.
    /// </summary>
    public Guid Template_OID
    {
        // Unlike TemplateName and RecipeSavePath, this getter makes no null test and reads the
        // typed column directly.
        get => templateDataRow.Template_OID;
        set
        {
            // Guid == compares values, so assigning an equal Guid neither writes nor raises
            // Changed.
            if (value == templateDataRow.Template_OID) return;
            templateDataRow.Template_OID = value;
            Changed(nameof(Template_OID));
        }
    }

    /// <summary>
    /// Template name stored on the TemplateData row.
    /// </summary>
    public string TemplateName
    {
        // DBNull maps to "", so a template with no stored name reads as an empty string.
        get => templateDataRow.IsTemplateNameNull()
            ? ""
            : templateDataRow.TemplateName;
        set
        {
            if (value == templateDataRow.TemplateName) return;
            templateDataRow.TemplateName = value;
            Changed(nameof(TemplateName));
        }
    }

    /// <summary>
    /// Save path string on the TemplateData row. DBNull reads as "", the same as TemplateName.
    /// </summary>
    public string RecipeSavePath
    {
        get => templateDataRow.IsRecipeSavePathNull()
            ? ""
            : templateDataRow.RecipeSavePath;
        set
        {
            if (value == templateDataRow.RecipeSavePath) return;
            templateDataRow.RecipeSavePath = value;
            Changed(nameof(RecipeSavePath));
        }
    }

    #endregion

    #region FormulationControlState

    /// <summary>
    /// The formulation region maps one flag and three int states onto its row. The flag is compared
    /// with no null test.
    /// </summary>
    public bool IsFormulationControlEnabled
    {
        get => !formulationControlStateRow.IsIsFormulationControlEnabledNull() && formulationControlStateRow.IsFormulationControlEnabled;
        set
        {
            if (value == formulationControlStateRow.IsFormulationControlEnabled) return;
            formulationControlStateRow.IsFormulationControlEnabled = value;
            Changed(nameof(IsFormulationControlEnabled));
        }
    }

    /// <summary>
    /// Int state on the formulation row. DBNull reads as 0.
    /// </summary>
    public int SumBindersColorantsState
    {
        get => formulationControlStateRow.IsSumBindersColorantsStateNull()
            ? 0
            : formulationControlStateRow.SumBindersColorantsState;
        set
        {
            if (value == formulationControlStateRow.SumBindersColorantsState) return;
            formulationControlStateRow.SumBindersColorantsState = value;
            Changed(nameof(SumBindersColorantsState));
        }
    }

    public int UseTintStrengthState
    {
        get => formulationControlStateRow.IsUseTintStrengthStateNull()
            ? 0
            : formulationControlStateRow.UseTintStrengthState;
        set
        {
            if (value == formulationControlStateRow.UseTintStrengthState) return;
            formulationControlStateRow.UseTintStrengthState = value;
            Changed(nameof(UseTintStrengthState));
        }
    }

    /// <summary>
    /// Last formulation-row property, with the same read and write rules as
    /// SumBindersColorantsState.
    /// </summary>
    public int RecipeRankingState
    {
        get => formulationControlStateRow.IsRecipeRankingStateNull()
            ? 0
            : formulationControlStateRow.RecipeRankingState;
        set
        {
            if (value == formulationControlStateRow.RecipeRankingState) return;
            formulationControlStateRow.RecipeRankingState = value;
            Changed(nameof(RecipeRankingState));
        }
    }

    #endregion

    #region RecipeControlState

    /// <summary>
    /// The recipe region maps one flag and fifteen int states onto its row. This flag's setter
    /// reads the stored column without a null test.
    /// </summary>
    public bool IsRecipeControlEnabled
    {
        get => !recipeControlStateRow.IsIsRecipeControlEnabledNull() && recipeControlStateRow.IsRecipeControlEnabled;
        set
        {
            if (value == recipeControlStateRow.IsRecipeControlEnabled) return;
            recipeControlStateRow.IsRecipeControlEnabled = value;
            Changed(nameof(IsRecipeControlEnabled));
        }
    }

    /// <summary>
    /// First of the recipe-row int states. Each one reads 0 on DBNull and raises Changed only when
    /// the stored value actually changes.
    /// </summary>
    public int PrintButtonState
    {
        get => recipeControlStateRow.IsPrintButtonStateNull()
            ? 0
            : recipeControlStateRow.PrintButtonState;
        set
        {
            if (value == recipeControlStateRow.PrintButtonState) return;
            recipeControlStateRow.PrintButtonState = value;
            Changed(nameof(PrintButtonState));
        }
    }

    public int CopyButtonState
    {
        get => recipeControlStateRow.IsCopyButtonStateNull()
            ? 0
            : recipeControlStateRow.CopyButtonState;
        set
        {
            if (value == recipeControlStateRow.CopyButtonState) return;
            recipeControlStateRow.CopyButtonState = value;
            Changed(nameof(CopyButtonState));
        }
    }

    public int LeftoverButtonState
    {
        get => recipeControlStateRow.IsLeftoverButtonStateNull()
            ? 0
            : recipeControlStateRow.LeftoverButtonState;
        set
        {
            if (value == recipeControlStateRow.LeftoverButtonState) return;
            recipeControlStateRow.LeftoverButtonState = value;
            Changed(nameof(LeftoverButtonState));
        }
    }

    public int ExportButtonState
    {
        get => recipeControlStateRow.IsExportButtonStateNull()
            ? 0
            : recipeControlStateRow.ExportButtonState;
        set
        {
            if (value == recipeControlStateRow.ExportButtonState) return;
            recipeControlStateRow.ExportButtonState = value;
            Changed(nameof(ExportButtonState));
        }
    }

    public int SaveAsStandardButtonState
    {
        get => recipeControlStateRow.IsSaveAsStandardButtonStateNull()
            ? 0
            : recipeControlStateRow.SaveAsStandardButtonState;
        set
        {
            if (value == recipeControlStateRow.SaveAsStandardButtonState) return;
            recipeControlStateRow.SaveAsStandardButtonState = value;
            Changed(nameof(SaveAsStandardButtonState));
        }
    }

    public int AdvancedCorrectButtonState
    {
        get => recipeControlStateRow.IsAdvancedCorrectButtonStateNull()
            ? 0
            : recipeControlStateRow.AdvancedCorrectButtonState;
        set
        {
            if (value == recipeControlStateRow.AdvancedCorrectButtonState) return;
            recipeControlStateRow.AdvancedCorrectButtonState = value;
            Changed(nameof(AdvancedCorrectButtonState));
        }
    }

    /// <summary>
    /// ShadeView through SpectrumConditions are stored as ints like the button states. Each reads 0
    /// when its column is DBNull.
    /// </summary>
    public int ShadeView
    {
        get => recipeControlStateRow.IsShadeViewNull()
            ? 0
            : recipeControlStateRow.ShadeView;
        set
        {
            if (value == recipeControlStateRow.ShadeView) return;
            recipeControlStateRow.ShadeView = value;
            Changed(nameof(ShadeView));
        }
    }

    public int SpectraView
    {
        get => recipeControlStateRow.IsSpectraViewNull()
            ? 0
            : recipeControlStateRow.SpectraView;
        set
        {
            if (value == recipeControlStateRow.SpectraView) return;
            recipeControlStateRow.SpectraView = value;
            Changed(nameof(SpectraView));
        }
    }

    public int LabView
    {
        get => recipeControlStateRow.IsLabViewNull()
            ? 0
            : recipeControlStateRow.LabView;
        set
        {
            if (value == recipeControlStateRow.LabView) return;
            recipeControlStateRow.LabView = value;
            Changed(nameof(LabView));
        }
    }

    /// <summary>
    /// Plain int column on the recipe row, handled the same way as the other view states.
    /// </summary>
    public int Lightbox
    {
        get => recipeControlStateRow.IsLightboxNull()
            ? 0
            : recipeControlStateRow.Lightbox;
        set
        {
            if (value == recipeControlStateRow.Lightbox) return;
            recipeControlStateRow.Lightbox = value;
            Changed(nameof(Lightbox));
        }
    }

    public int ColorimetryData
    {
        get => recipeControlStateRow.IsColorimetryDataNull()
            ? 0
            : recipeControlStateRow.ColorimetryData;
        set
        {
            if (value == recipeControlStateRow.ColorimetryData) return;
            recipeControlStateRow.ColorimetryData = value;
            Changed(nameof(ColorimetryData));
        }
    }

    public int DeltaData
    {
        get => recipeControlStateRow.IsDeltaDataNull()
            ? 0
            : recipeControlStateRow.DeltaData;
        set
        {
            if (value == recipeControlStateRow.DeltaData) return;
            recipeControlStateRow.DeltaData = value;
            Changed(nameof(DeltaData));
        }
    }

    public int SpectraTable
    {
        get => recipeControlStateRow.IsSpectraTableNull()
            ? 0
            : recipeControlStateRow.SpectraTable;
        set
        {
            if (value == recipeControlStateRow.SpectraTable) return;
            recipeControlStateRow.SpectraTable = value;
            Changed(nameof(SpectraTable));
        }
    }

    /// <summary>
    /// This column is separate from SpectrumConditionsState on the colorant-set row. Changing one
    /// leaves the other as it was.
    /// </summary>
    public int SpectrumConditions
    {
        get => recipeControlStateRow.IsSpectrumConditionsNull()
            ? 0
            : recipeControlStateRow.SpectrumConditions;
        set
        {
            if (value == recipeControlStateRow.SpectrumConditions) return;
            recipeControlStateRow.SpectrumConditions = value;
            Changed(nameof(SpectrumConditions));
        }
    }

    /// <summary>
    /// Last recipe-row property. Its change is reported as "DispenseButtonState".
    /// </summary>
    public int DispenseButtonState
    {
        get => recipeControlStateRow.IsDispenseButtonStateNull()
            ? 0
            : recipeControlStateRow.DispenseButtonState;
        set
        {
            if (value == recipeControlStateRow.DispenseButtonState) return;
            recipeControlStateRow.DispenseButtonState = value;
            Changed(nameof(DispenseButtonState));
        }
    }

    #endregion

    #region implement BOImpl abstract properties and methods

    /// <summary>
    /// OID, Save and RowState each throw NotSupportedException. Code that handles BOImpl in general
    /// must not call them on this type; Template_OID is the identifier this class does expose.
    /// </summary>
    public override Guid OID => throw new NotSupportedException();

    /// <summary>
    /// Calling Save always throws. Values set through the properties stay in the cached rows of the
    /// wrapped BO's DataSet.
    /// </summary>
    public override bool Save() => throw new NotSupportedException();

    /// <summary>
    /// RowState is not reported for this wrapper. The state of each individual row can still be
    /// read from the row accessors below.
    /// </summary>
    public override System.Data.DataRowState RowState => throw new NotSupportedException();

    #endregion

    #region Properties

    /// <summary>
    /// Returns the BO that was passed to the constructor, or null.
    /// </summary>
    public ColormatchTemplateBO ColormatchTemplate => colormatchTemplate;

    /// <summary>
    /// These accessors hand out the cached rows themselves. Writing a column through them changes
    /// the same data as the properties above, but it skips the equality check and the call to
    /// Changed.
    /// </summary>
    public ColormatchTemplateDS.ColorantsControlStateRow ColorantsControlStateRow => colorantsControlStateRow;

    public ColormatchTemplateDS.CustomPropertiesControlStateRow CustomPropertiesControlStateRow => customPropertiesControlStateRow;

    public ColormatchTemplateDS.ExpertSystemControlStateRow ExpertSystemControlStateRow => expertSystemControlStateRow;

    public ColormatchTemplateDS.QualityControlStateRow QualityControlStateRow => qualityControlStateRow;

    public ColormatchTemplateDS.ColorantSetSelectionControlStateRow ColorantSetSelectionControlStateRow =>
        colorantSetSelectionControlStateRow;

    public ColormatchTemplateDS.TemplateDataRow TemplateDataRow => templateDataRow;

    public ColormatchTemplateDS.FormulationControlStateRow FormulationControlStateRow => formulationControlStateRow;

    /// <summary>
    /// Returns null in the same cases in which the recipe-row properties above would throw.
    /// </summary>
    public ColormatchTemplateDS.RecipeControlStateRow RecipeControlStateRow => recipeControlStateRow;

    #endregion
}
