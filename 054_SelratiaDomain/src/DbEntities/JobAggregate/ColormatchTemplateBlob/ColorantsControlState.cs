/*
 * Stores ten settings, two bool flags and eight int state codes, as properties of a ModelBase
 * entity. Every setter passes its own backing field by ref to the inherited SetValuePersistent, so
 * any change handling lives in ModelBase rather than here.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

public class ColorantsControlState : ModelBase
{
    /// <summary>
    /// Backing fields start at false or 0 on construction, because a DefaultValue attribute on a
    /// property never assigns the field itself.
    /// </summary>
    private bool isColorantControlEnabled;
    private int measureLeftoverButtonState;
    private bool isAdvancedCombinatoricsEnabled;
    private int configureLeftoverButtonState;
    private int limitsUnitState;
    private int bindersAdditivesState;
    private int blackWhiteEffectsState;
    private int colorantsState;
    private int leftoverState;
    private int excludeListState;

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "IsCoCoEn")]
    public bool IsColorantControlEnabled
    {
        get => isColorantControlEnabled;
        // Passing the field by ref lets SetValuePersistent do the assignment, so writing
        // isColorantControlEnabled directly anywhere in the class would skip whatever the base
        // class does on a change.
        set => SetValuePersistent(ref isColorantControlEnabled, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "MeLeBuSt")]
    public int MeasureLeftoverButtonState
    {
        get => measureLeftoverButtonState;
        // No range check is made here, so any int, including negative values, is stored exactly as
        // given.
        set => SetValuePersistent(ref measureLeftoverButtonState, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "IsAdCoEn")]
    public bool IsAdvancedCombinatoricsEnabled
    {
        get => isAdvancedCombinatoricsEnabled;
        set => SetValuePersistent(ref isAdvancedCombinatoricsEnabled, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "CoLeBuSt")]
    public int ConfigureLeftoverButtonState
    {
        get => configureLeftoverButtonState;
        set => SetValuePersistent(ref configureLeftoverButtonState, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "LiUnSt")]
    public int LimitsUnitState
    {
        get => limitsUnitState;
        set => SetValuePersistent(ref limitsUnitState, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "BiAdSt")]
    public int BindersAdditivesState
    {
        get => bindersAdditivesState;
        set => SetValuePersistent(ref bindersAdditivesState, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "BlWhEfSt")]
    public int BlackWhiteEffectsState
    {
        get => blackWhiteEffectsState;
        set => SetValuePersistent(ref blackWhiteEffectsState, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "CoSt")]
    public int ColorantsState
    {
        get => colorantsState;
        set => SetValuePersistent(ref colorantsState, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "LeSt")]
    public int LeftoverState
    {
        get => leftoverState;
        set => SetValuePersistent(ref leftoverState, value);
    }
    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "ExLiSt")]
    public int ExcludeListState
    {
        get => excludeListState;
        // No getter or setter here reads another property, so the ten setters can be called in any
        // order without affecting each other.
        set => SetValuePersistent(ref excludeListState, value);
    }
}
