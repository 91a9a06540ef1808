/*
 * Maps the first live row of the template data set's RecipeControlState,
 * CustomPropertiesControlState and QualityControlState tables onto typed properties. Getters read
 * the first row whose RowState is not Deleted and fall back to a default when there is no such row
 * or the column is DBNull, so reading never adds a row. The recipe setters go through
 * TheRecipeControlStateRow, which creates the row on the first write. Any assignment, even of
 * ENABLED, therefore leaves a row in the table. States are kept as ints in the rows and cast to
 * and from GUI_ELEMENT_STATE at this boundary.
 */
using System.Linq;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// The template's control states as values (used by the classic client): the states of the recipe step's
/// buttons and views (ENABLED when the template has no recipe state or leaves one unset) and the
/// enabled flags of the custom properties and quality control steps (off when unset).
/// </summary>
public partial class ColormatchTemplateDS
{
    /// <summary>
    /// Deleted rows are skipped because reading a column of a Deleted row throws. When several live
    /// rows exist, only the first counts, and every getter and setter in this class ignores the
    /// rest.
    /// </summary>
    private RecipeControlStateRow FirstRecipeControlState => RecipeControlState.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted);

    /// <summary>
    /// The recipe state row the setters write to; an empty row is added when there is none yet.
    /// </summary>
    private RecipeControlStateRow TheRecipeControlStateRow
    {
        get
        {
            // Reusing the first live row keeps all setters writing to one row, so a getter returns
            // exactly what a setter wrote.
            var row = FirstRecipeControlState;
            if (row == null)
            {
                // The new row is added to the table before it is returned, so the value the caller
                // then writes lands in a row that is already part of RecipeControlState.
                row = RecipeControlState.NewRecipeControlStateRow();
                RecipeControlState.AddRecipeControlStateRow(row);
            }
            return row;
        }
    }

    /// <summary>
    /// Example: with no live row the getter gives ENABLED. A row holding 2 in PrintButtonState
    /// gives (GUI_ELEMENT_STATE)2, whether or not 2 names a defined member, because the cast does
    /// not check.
    /// </summary>
    public GUI_ELEMENT_STATE PrintButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsPrintButtonStateNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.PrintButtonState;
        // Stores the enum's underlying int in the first live row, creating that row first when the
        // table has none.
        set => TheRecipeControlStateRow.PrintButtonState = (int)value;
    }

    public GUI_ELEMENT_STATE CopyButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsCopyButtonStateNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.CopyButtonState;
        set => TheRecipeControlStateRow.CopyButtonState = (int)value;
    }

    public GUI_ELEMENT_STATE LeftoverButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsLeftoverButtonStateNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.LeftoverButtonState;
        set => TheRecipeControlStateRow.LeftoverButtonState = (int)value;
    }

    public GUI_ELEMENT_STATE ExportButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsExportButtonStateNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.ExportButtonState;
        set => TheRecipeControlStateRow.ExportButtonState = (int)value;
    }

    public GUI_ELEMENT_STATE SaveAsStandardButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsSaveAsStandardButtonStateNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.SaveAsStandardButtonState;
        set => TheRecipeControlStateRow.SaveAsStandardButtonState = (int)value;
    }

    public GUI_ELEMENT_STATE AdvancedCorrectButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsAdvancedCorrectButtonStateNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.AdvancedCorrectButtonState;
        set => TheRecipeControlStateRow.AdvancedCorrectButtonState = (int)value;
    }

    public GUI_ELEMENT_STATE DispenseButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsDispenseButtonStateNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.DispenseButtonState;
        set => TheRecipeControlStateRow.DispenseButtonState = (int)value;
    }

    public GUI_ELEMENT_STATE ShadeViewButtonState
    {
        // From here on the view and table states live in columns without a ButtonState suffix,
        // here ShadeView, even though the properties keep the ButtonState name.
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsShadeViewNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.ShadeView;
        set => TheRecipeControlStateRow.ShadeView = (int)value;
    }

    public GUI_ELEMENT_STATE SpectraViewButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsSpectraViewNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.SpectraView;
        set => TheRecipeControlStateRow.SpectraView = (int)value;
    }

    public GUI_ELEMENT_STATE LabViewButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsLabViewNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.LabView;
        set => TheRecipeControlStateRow.LabView = (int)value;
    }

    public GUI_ELEMENT_STATE LightboxButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsLightboxNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.Lightbox;
        set => TheRecipeControlStateRow.Lightbox = (int)value;
    }

    public GUI_ELEMENT_STATE ColorimetryDataButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsColorimetryDataNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.ColorimetryData;
        set => TheRecipeControlStateRow.ColorimetryData = (int)value;
    }

    public GUI_ELEMENT_STATE DeltaDataButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsDeltaDataNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.DeltaData;
        set => TheRecipeControlStateRow.DeltaData = (int)value;
    }

    public GUI_ELEMENT_STATE SpectraTableButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsSpectraTableNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.SpectraTable;
        set => TheRecipeControlStateRow.SpectraTable = (int)value;
    }

    public GUI_ELEMENT_STATE SpectrumConditionsButtonState
    {
        get => FirstRecipeControlState == null || FirstRecipeControlState.IsSpectrumConditionsNull() ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)FirstRecipeControlState.SpectrumConditions;
        set => TheRecipeControlStateRow.SpectrumConditions = (int)value;
    }

    /// <summary>
    /// The one custom properties state row; an empty row is added when there is none yet.
    /// </summary>
    public CustomPropertiesControlStateRow TheCustomPropertiesControlStateRow
    {
        get
        {
            // This follows the same first-live-row rule as the recipe row. Because the accessor is
            // public, callers can write custom property columns directly, and just reading it adds
            // a row when there is none.
            var row = CustomPropertiesControlState.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted);
            if (row == null)
            {
                row = CustomPropertiesControlState.NewCustomPropertiesControlStateRow();
                CustomPropertiesControlState.AddCustomPropertiesControlStateRow(row);
            }
            return row;
        }
    }

    /// <summary>
    /// Unlike TheCustomPropertiesControlStateRow, this never creates a row, so checking the flag
    /// leaves the table unchanged.
    /// </summary>
    public bool IsCustomPropertiesControlEnabled
    {
        get
        {
            var row = CustomPropertiesControlState.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted);
            // The DBNull check must come before the bool read, because a DBNull value cannot be
            // returned as bool. The short-circuit order keeps that read from running on an unset
            // column.
            return row != null && !row.IsIsCustomPropertiesControlEnabledNull() && row.IsCustomPropertiesControlEnabled;
        }
    }

    public bool IsQualityControlEnabled
    {
        get
        {
            // Quality control has no row-creating accessor in this class. This getter reads the
            // first live QualityControlState row in the same way, with the same Deleted-row skip.
            var row = QualityControlState.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted);
            return row != null && !row.IsIsQualityControlEnabledNull() && row.IsQualityControlEnabled;
        }
    }
}
