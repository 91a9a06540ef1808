/*
 * Persists the formulation panel's enabled flag and seven element states as ModelBase properties.
 * Each setter passes its value through SetValuePersistent rather than writing the field. The
 * states are plain ints, so any number can be stored, and nothing in this class checks them
 * against a set of allowed values.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Holds the on/off flag and the element states of the formulation panel, saved with the recipe
/// template blob. The short aliases are the stored keys.
/// </summary>
public class FormulationControlState : ModelBase
{
    /// <summary>
    /// The fields start at false and 0. DefaultValue(true) on the flag declares true as its default
    /// for whatever reads that attribute, but the attribute does not assign the field by itself.
    /// </summary>
    private bool isFormulationControlEnabled;
    private int sumBindersColorantsState;
    private int useTintStrengthState;
    private int recipeRankingState;
    private int allowLeftoverOptionState;
    private int unitDefinitionState;
    private int canSizeState;
    private int modelState;

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "IsFoCoEn")]
    public bool IsFormulationControlEnabled
    {
        get => isFormulationControlEnabled;
        set => SetValuePersistent(ref isFormulationControlEnabled, value);
    }

    /// <summary>
    /// The int states carry no enum type here, so readers must interpret the number themselves. The
    /// alias is the key the number is saved under.
    /// </summary>
    [ModelProperty(PropertyAlias = "SuBiCoSt")]
    public int SumBindersColorantsState
    {
        get => sumBindersColorantsState;
        set => SetValuePersistent(ref sumBindersColorantsState, value);
    }

    [ModelProperty(PropertyAlias = "UsTiStSt")]
    public int UseTintStrengthState
    {
        get => useTintStrengthState;
        set => SetValuePersistent(ref useTintStrengthState, value);
    }

    [ModelProperty(PropertyAlias = "ReRaSt")]
    public int RecipeRankingState
    {
        get => recipeRankingState;
        set => SetValuePersistent(ref recipeRankingState, value);
    }

    [ModelProperty(PropertyAlias = "AlLeOpSt")]
    public int AllowLeftoverOptionState
    {
        get => allowLeftoverOptionState;
        set => SetValuePersistent(ref allowLeftoverOptionState, value);
    }

    [ModelProperty(PropertyAlias = "UnDeSt")]
    public int UnitDefinitionState
    {
        get => unitDefinitionState;
        set => SetValuePersistent(ref unitDefinitionState, value);
    }

    [ModelProperty(PropertyAlias = "CaSiSt")]
    public int CanSizeState
    {
        get => canSizeState;
        set => SetValuePersistent(ref canSizeState, value);
    }

    [ModelProperty(PropertyAlias = "MoSt")]
    public int ModelState
    {
        // The getter reads the backing field directly, so each state reports 0 until its setter is
        // called.
        get => modelState;
        set => SetValuePersistent(ref modelState, value);
    }
}
