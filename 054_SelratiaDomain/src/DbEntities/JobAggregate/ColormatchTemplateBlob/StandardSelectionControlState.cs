/*
 * Persists thirteen int element states of the standard selection panel through ModelBase, with
 * each setter passing its value to SetValuePersistent. Unlike the recipe and formulation state
 * classes, this class has no bool enabled property, so the panel is described only element by
 * element. The values are raw ints, and nothing here checks their range.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Holds the on/off flag and the element states of the standard selection panel, saved with the recipe
/// template blob. The short aliases are the stored keys.
/// </summary>
public class StandardSelectionControlState : ModelBase
{
    /// <summary>
    /// All fields start at 0, and unlike the flags of the sibling state classes, none of them
    /// carries a DefaultValue attribute.
    /// </summary>
    private int backingSelectionButtonState;
    private int catalogButtonState;
    private int measureButtonState;
    private int manualButtonState;
    private int labButtonState;
    private int contrastEditState;
    private int contrastButtonState;
    private int thicknessEditState;
    private int labLChOffsetState;
    private int contrastOptimizationEditState;
    private int renderCorrectionEditState;
    private int thicknessDefinitionEditState;
    private int shadeSelectionButtonState;

    [ModelProperty(PropertyAlias = "BaSeBuSt")]
    public int BackingSelectionButtonState
    {
        get => backingSelectionButtonState;
        set => SetValuePersistent(ref backingSelectionButtonState, value);
    }

    [ModelProperty(PropertyAlias = "CaBuSt")]
    public int CatalogButtonState
    {
        get => catalogButtonState;
        set => SetValuePersistent(ref catalogButtonState, value);
    }

    [ModelProperty(PropertyAlias = "MeBuSt")]
    public int MeasureButtonState
    {
        get => measureButtonState;
        set => SetValuePersistent(ref measureButtonState, value);
    }

    [ModelProperty(PropertyAlias = "MaBuSt")]
    public int ManualButtonState
    {
        get => manualButtonState;
        set => SetValuePersistent(ref manualButtonState, value);
    }

    [ModelProperty(PropertyAlias = "LaBuSt")]
    public int LabButtonState
    {
        get => labButtonState;
        set => SetValuePersistent(ref labButtonState, value);
    }

    [ModelProperty(PropertyAlias = "CoEdSt")]
    public int ContrastEditState
    {
        get => contrastEditState;
        set => SetValuePersistent(ref contrastEditState, value);
    }

    /// <summary>
    /// ContrastButtonState and ContrastEditState share a prefix but have different aliases, CoBuSt
    /// and CoEdSt, so their stored keys stay apart.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoBuSt")]
    public int ContrastButtonState
    {
        get => contrastButtonState;
        set => SetValuePersistent(ref contrastButtonState, value);
    }

    [ModelProperty(PropertyAlias = "ThEdSt")]
    public int ThicknessEditState
    {
        get => thicknessEditState;
        set => SetValuePersistent(ref thicknessEditState, value);
    }

    /// <summary>
    /// This alias keeps LCh as one unit, LaLChOfSt, instead of cutting it to two letters as it does
    /// for the other words.
    /// </summary>
    [ModelProperty(PropertyAlias = "LaLChOfSt")]
    public int LabLChOffsetState
    {
        get => labLChOffsetState;
        set => SetValuePersistent(ref labLChOffsetState, value);
    }

    /// <summary>
    /// Edit states such as this one sit alongside the button states, and both kinds are stored the
    /// same way, as a plain int.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoOpEdSt")]
    public int ContrastOptimizationEditState
    {
        get => contrastOptimizationEditState;
        set => SetValuePersistent(ref contrastOptimizationEditState, value);
    }

    [ModelProperty(PropertyAlias = "ReCoEdSt")]
    public int RenderCorrectionEditState
    {
        get => renderCorrectionEditState;
        set => SetValuePersistent(ref renderCorrectionEditState, value);
    }

    [ModelProperty(PropertyAlias = "ThDeEdSt")]
    public int ThicknessDefinitionEditState
    {
        get => thicknessDefinitionEditState;
        set => SetValuePersistent(ref thicknessDefinitionEditState, value);
    }

    /// <summary>
    /// The field is private, so code outside the class can change it only through this setter and
    /// SetValuePersistent.
    /// </summary>
    [ModelProperty(PropertyAlias = "ShSeBuSt")]
    public int ShadeSelectionButtonState
    {
        get => shadeSelectionButtonState;
        set => SetValuePersistent(ref shadeSelectionButtonState, value);
    }
}
