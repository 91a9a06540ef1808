/*
 * Holds the parameters for one combinatorics setup. These are lists of ingredients, attached
 * ingredients, ingredient groups, constraints and leftovers, plus sum limits and combi-list data.
 * It also keeps one order counter per ingredient category. The constructor seeds the counters
 * through ResetIndices, and the Increment methods then step them by one. Each list is exposed as a
 * mutable List property alongside Add and Remove helpers. AttachedIngredients and SumLimits are
 * also exposed through the read-only interface by explicit implementations.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public class CombinatoricsParameters : ModelBase, IReadonlyCombinatoricsParameters {

    private SumLimits sumLimits;
    private IngredientCombiListData ingredientCombiListData;
    private readonly List<Ingredient> ingredients = [];
    private readonly List<AttachedIngredient> attachedIngredients = [];
    private readonly List<IngredientGroup> ingredientGroups = [];
    private List<Constraint> constraints = [];
    private List<Leftover> leftovers = [];

    public CombinatoricsParameters() {
        ResetIndices();
    }

    /// <summary>
    /// Empties only the ingredient, group and attached-ingredient lists. Constraints, leftovers,
    /// the order counters, SumLimits and IngredientCombiListData are left as they are.
    /// </summary>
    public void Clear() {
        ingredients.Clear();
        ingredientGroups.Clear();
        attachedIngredients.Clear();
    }

    /// <summary>
    /// Sets each counter to a base spaced 20 apart. For example, three IncrementOrderAdditive calls
    /// after a reset take OrderAdditive from 20 to 23. ManuallyChanged is not touched.
    /// </summary>
    public void ResetIndices() {
        OrderBinder = 0;
        OrderAdditive = 20;
        OrderLeftover = 40;
        OrderEffect = 60;
        OrderBlackWhite = 80;
        OrderColorant = 100;
        OrderSolvent = 120;
    }

    /// <summary>
    /// The order counters are plain auto-properties, so unlike SumLimits their changes do not pass
    /// through ModelBase.
    /// </summary>
    [ModelProperty(PropertyAlias = "OrBi")]
    public int OrderBinder { get; set; }

    public void IncrementOrderBinder() {
        this.OrderBinder += 1;
    }

    [ModelProperty(PropertyAlias = "OrAd")]
    public int OrderAdditive { get; set; }

    public void IncrementOrderAdditive() {
        this.OrderAdditive += 1;
    }

    [ModelProperty(PropertyAlias = "OrLe")]
    public int OrderLeftover { get; set; }

    public void IncrementOrderLeftover() {
        this.OrderLeftover += 1;
    }

    [ModelProperty(PropertyAlias = "OrEf")]
    public int OrderEffect { get; set; }

    public void IncrementOrderEffect() {
        this.OrderEffect += 1;
    }

    [ModelProperty(PropertyAlias = "OrBlWh")]
    public int OrderBlackWhite { get; set; }

    public void IncrementOrderBlackWhite() {
        this.OrderBlackWhite += 1;
    }

    [ModelProperty(PropertyAlias = "OrCo")]
    public int OrderColorant { get; set; }

    public void IncrementOrderColorant() {
        this.OrderColorant += 1;
    }

    /// <summary>
    /// Unlike the other counters, OrderSolvent has no increment method here. It changes only
    /// through ResetIndices or its setter.
    /// </summary>
    [ModelProperty(PropertyAlias = "OrSo")]
    public int OrderSolvent { get; set; }

    [ModelProperty(PropertyAlias = "MaCh")]
    public bool ManuallyChanged { get; set; }

    [DefaultValue(null)]
    [ModelProperty(PropertyAlias = "In")]
    public virtual List<Ingredient> Ingredients { get { return ingredients; } }

    public void AddIngredient(Ingredient ingredient) { ingredients.Add(ingredient); }

    /// <summary>
    /// List.Remove drops the first item that equals the argument. If there is no match, nothing
    /// changes.
    /// </summary>
    public void RemoveIngredient(Ingredient ingredient) { ingredients.Remove(ingredient); }

    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "AtIn")]
    public virtual List<AttachedIngredient> AttachedIngredients { get { return attachedIngredients; } }

    public void AddAttachedIngredient(AttachedIngredient attachedIngredient) { attachedIngredients.Add(attachedIngredient); }

    /// <summary>
    /// Hands out the same list viewed as a read-only collection, not a copy. Readers through the
    /// interface therefore see later additions.
    /// </summary>
    IReadOnlyCollection<IReadOnlyAttachedIngredient> IReadonlyCombinatoricsParameters.AttachedIngredients => AttachedIngredients;

    [DefaultValue(null)]
    [ModelProperty(PropertyAlias = "InGr")]
    public virtual List<IngredientGroup> IngredientGroups { get { return ingredientGroups; } }

    public void AddIngredientGroup(IngredientGroup ingredientGroup) { ingredientGroups.Add(ingredientGroup); }

    public void RemoveIngredientGroup(IngredientGroup ingredientGroup) { ingredientGroups.Remove(ingredientGroup); }

    [DefaultValue(null)]
    [ModelProperty(PropertyAlias = "SuLi")]
    public SumLimits SumLimits {
        get { return sumLimits; }
        // Uses SetValue rather than SetValuePersistent, unlike the setters on the attached
        // ingredient.
        set { SetValue(ref sumLimits, value, nameof(SumLimits)); }
    }

    ISumLimits IReadonlyCombinatoricsParameters.SumLimits => this.SumLimits;

    [DefaultValue(null)]
    [ModelProperty(PropertyAlias = "InCoLi")]
    public IngredientCombiListData IngredientCombiListData {
        get { return ingredientCombiListData; }
        // A plain assignment with no ModelBase call, so changing this value is not reported to the
        // base class.
        set { ingredientCombiListData = value; }
    }

    /// <summary>
    /// Returns a new list, so adding to or removing from the result leaves Ingredients unchanged.
    /// The elements are still the same objects.
    /// </summary>
    public IReadOnlyCollection<IReadonlyCombiParamIngredient> GetIngredients()
        => new List<IReadonlyCombiParamIngredient>(Ingredients);

    [DefaultValue(null)]
    [ModelProperty(PropertyAlias = "Con")]
    public List<Constraint> Constraints { get { return constraints; } }

    [DefaultValue(null)]
    [ModelProperty(PropertyAlias = "LeOv")]
    public List<Leftover> Leftovers { get { return leftovers; } }

    public void AddConstraint(Constraint ingredientGroup) {
        constraints.Add(ingredientGroup);
    }

    public void RemoveConstraint(Constraint ingredientGroup) {
        constraints.Remove(ingredientGroup);
    }

    public void AddLeftover(Leftover ingredientGroup) {
        leftovers.Add(ingredientGroup);
    }

    public void RemoveLeftover(Leftover ingredientGroup) {
        leftovers.Remove(ingredientGroup);
    }

    /// <summary>
    /// Prints the counts of ingredients, attached ingredients and groups. For example, "3|1|2".
    /// </summary>
    public override string ToString() {
        return $"{ingredients.Count}|{attachedIngredients.Count}|{ingredientGroups.Count}";
    }
}
