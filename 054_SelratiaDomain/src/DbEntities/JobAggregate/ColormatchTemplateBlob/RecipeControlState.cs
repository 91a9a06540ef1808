/*
 * Persists the recipe panel's enabled flag and fifteen element states through ModelBase. Each
 * setter calls SetValuePersistent rather than writing its field. The states are untyped ints, one
 * per button or view of the panel, and nothing here validates their range.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Holds the on/off flag and the element states of the recipe panel, saved with the recipe
/// template blob. The short aliases are the stored keys.
/// </summary>
public class RecipeControlState : ModelBase
{
    /// <summary>
    /// The backing fields start at false and 0. DefaultValue(true) on the flag only declares a
    /// default for code that reads the attribute.
    /// </summary>
    private bool isRecipeControlEnabled;
    private int printButtonState;
    private int copyButtonState;
    private int leftoverButtonState;
    private int exportButtonState;
    private int saveAsStandardButtonState;
    private int advancedCorrectButtonState;
    private int shadeView;
    private int spectraView;
    private int labView;
    private int lightbox;
    private int colorimetryData;
    private int deltaData;
    private int spectraTable;
    private int spectrumConditions;
    private int dispenseButtonState;

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "IsReCoEn")]
    public bool IsRecipeControlEnabled
    {
        // The getter returns the field directly, so until something sets it the flag reads false
        // despite the declared default of true.
        get => isRecipeControlEnabled;
        set => SetValuePersistent(ref isRecipeControlEnabled, value);
    }

    /// <summary>
    /// Each alias takes the first two letters of every word of the property name; for example,
    /// PrintButtonState gives PrBuSt and SaveAsStandardButtonState gives SaAsStBuSt.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrBuSt")]
    public int PrintButtonState
    {
        get => printButtonState;
        set => SetValuePersistent(ref printButtonState, value);
    }

    [ModelProperty(PropertyAlias = "CoBuSt")]
    public int CopyButtonState
    {
        get => copyButtonState;
        set => SetValuePersistent(ref copyButtonState, value);
    }

    [ModelProperty(PropertyAlias = "LeBuSt")]
    public int LeftoverButtonState
    {
        get => leftoverButtonState;
        set => SetValuePersistent(ref leftoverButtonState, value);
    }

    [ModelProperty(PropertyAlias = "ExBuSt")]
    public int ExportButtonState
    {
        get => exportButtonState;
        set => SetValuePersistent(ref exportButtonState, value);
    }

    [ModelProperty(PropertyAlias = "SaAsStBuSt")]
    public int SaveAsStandardButtonState
    {
        get => saveAsStandardButtonState;
        set => SetValuePersistent(ref saveAsStandardButtonState, value);
    }

    [ModelProperty(PropertyAlias = "AdCoBuSt")]
    public int AdvancedCorrectButtonState
    {
        get => advancedCorrectButtonState;
        set => SetValuePersistent(ref advancedCorrectButtonState, value);
    }

    /// <summary>
    /// The view and table states drop the ButtonState suffix, so their aliases are shorter, such as
    /// ShVi for ShadeView and Li for Lightbox.
    /// </summary>
    [ModelProperty(PropertyAlias = "ShVi")]
    public int ShadeView
    {
        get => shadeView;
        set => SetValuePersistent(ref shadeView, value);
    }

    [ModelProperty(PropertyAlias = "SpVi")]
    public int SpectraView
    {
        get => spectraView;
        set => SetValuePersistent(ref spectraView, value);
    }

    [ModelProperty(PropertyAlias = "LaVi")]
    public int LabView
    {
        get => labView;
        set => SetValuePersistent(ref labView, value);
    }

    [ModelProperty(PropertyAlias = "Li")]
    public int Lightbox
    {
        get => lightbox;
        set => SetValuePersistent(ref lightbox, value);
    }

    [ModelProperty(PropertyAlias = "CoDa")]
    public int ColorimetryData
    {
        get => colorimetryData;
        set => SetValuePersistent(ref colorimetryData, value);
    }

    [ModelProperty(PropertyAlias = "DeDa")]
    public int DeltaData
    {
        get => deltaData;
        set => SetValuePersistent(ref deltaData, value);
    }

    [ModelProperty(PropertyAlias = "SpTa")]
    public int SpectraTable
    {
        get => spectraTable;
        set => SetValuePersistent(ref spectraTable, value);
    }

    [ModelProperty(PropertyAlias = "SpCo")]
    public int SpectrumConditions
    {
        get => spectrumConditions;
        set => SetValuePersistent(ref spectrumConditions, value);
    }

    /// <summary>
    /// Like the other states, the dispense state accepts any int, because the setter does no range
    /// check before passing it on.
    /// </summary>
    [ModelProperty(PropertyAlias = "DiBuSt")]
    public int DispenseButtonState
    {
        get => dispenseButtonState;
        set => SetValuePersistent(ref dispenseButtonState, value);
    }
}
