/*
 * Stores column visibility and column width settings for recipe ingredient tables. There is one
 * pair of string-keyed dictionaries per table: target, no-batch, with-batch, physical and
 * additional ingredients. Each dictionary is a model property with a short alias and is assigned
 * through SetValue. The model also carries a blob version taken from ConstBlobVersion.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class EditRecipeSettingsModel : ModelBase, IEditRecipeSettingsModel, IHasBlobVersion
{
    /// <summary>
    /// Version number reported by BlobVersion; every instance starts with this value.
    /// </summary>
    public const int ConstBlobVersion = 1;

    /// <summary>
    /// Visibility maps hold a bool per string key and width maps hold a string per key; all of them
    /// start empty.
    /// </summary>
    private Dictionary<string, bool>
        recipeIngredientTargetColumnVisibility = new Dictionary<string, bool>();

    private Dictionary<string, string>
        recipeIngredientTargetColumnWidths = new Dictionary<string, string>();

    private Dictionary<string, bool> recipeIngredientNoBatchVisibility = new Dictionary<string, bool>();

    private Dictionary<string, string>
        recipeIngredientNoBatchColumnWidths = new Dictionary<string, string>();

    private Dictionary<string, bool> recipeIngredientWithBatchColumnVisibility = new Dictionary<string, bool>();

    private Dictionary<string, string>
        recipeIngredientWithBatchColumnWidths = new Dictionary<string, string>();

    private Dictionary<string, bool> recipeIngredientPhysicalColumnVisibility = new Dictionary<string, bool>();

    private Dictionary<string, string>
        recipeIngredientPhysicalColumnWidths = new Dictionary<string, string>();

    private Dictionary<string, bool> additionalIngredientColumnVisibility = new Dictionary<string, bool>();

    private Dictionary<string, string>
        additionalIngredientColumnWidths = new Dictionary<string, string>();

    [ModelProperty(PropertyAlias = "TaCoVi")]
    public Dictionary<string, bool> RecipeIngredientTargetColumnVisibility
    {
        get => recipeIngredientTargetColumnVisibility;
        // Visibility setters store the value as given, so assigning null makes the getter return
        // null. Width setters instead swap null for an empty dictionary.
        set => SetValue(ref recipeIngredientTargetColumnVisibility, value);
    }

    [ModelProperty(PropertyAlias = "TaCoWi")]
    public Dictionary<string, string> RecipeIngredientTargetColumnWidths
    {
        get => recipeIngredientTargetColumnWidths;
        // Null becomes a new empty dictionary, so after any set, readers of a width map never see
        // null.
        set => SetValue(ref recipeIngredientTargetColumnWidths, value ?? new Dictionary<string, string>());
    }

    [ModelProperty(PropertyAlias = "NBCoVi")]
    public Dictionary<string, bool> RecipeIngredientNoBatchColumnVisibility
    {
        // Backed by recipeIngredientNoBatchVisibility, whose name lacks the word Column that the
        // property name has.
        get => recipeIngredientNoBatchVisibility;
        set => SetValue(ref recipeIngredientNoBatchVisibility, value);
    }

    [ModelProperty(PropertyAlias = "NBCoWi")]
    public Dictionary<string, string> RecipeIngredientNoBatchColumnWidths
    {
        get => recipeIngredientNoBatchColumnWidths;
        set => SetValue(ref recipeIngredientNoBatchColumnWidths, value ?? new Dictionary<string, string>());
    }

    [ModelProperty(PropertyAlias = "WBCoVi")]
    public Dictionary<string, bool> RecipeIngredientWithBatchColumnVisibility
    {
        get => recipeIngredientWithBatchColumnVisibility;
        set => SetValue(ref recipeIngredientWithBatchColumnVisibility, value);
    }

    [ModelProperty(PropertyAlias = "WBCoWi")]
    public Dictionary<string, string> RecipeIngredientWithBatchColumnWidths
    {
        get => recipeIngredientWithBatchColumnWidths;
        set => SetValue(ref recipeIngredientWithBatchColumnWidths, value ?? new Dictionary<string, string>());
    }

    [ModelProperty(PropertyAlias = "PhCoVi")]
    public Dictionary<string, bool> RecipeIngredientPhysicalColumnVisibility
    {
        get => recipeIngredientPhysicalColumnVisibility;
        set => SetValue(ref recipeIngredientPhysicalColumnVisibility, value);
    }

    [ModelProperty(PropertyAlias = "PhCoWi")]
    public Dictionary<string, string> RecipeIngredientPhysicalColumnWidths
    {
        get => recipeIngredientPhysicalColumnWidths;
        set => SetValue(ref recipeIngredientPhysicalColumnWidths, value ?? new Dictionary<string, string>());
    }

    [ModelProperty(PropertyAlias = "AdCoVi")]
    public Dictionary<string, bool> AdditionalIngredientColumnVisibility
    {
        get => additionalIngredientColumnVisibility;
        set => SetValue(ref additionalIngredientColumnVisibility, value);
    }

    [ModelProperty(PropertyAlias = "AdCoWi")]
    public Dictionary<string, string> AdditionalIngredientColumnWidths
    {
        get => additionalIngredientColumnWidths;
        set => SetValue(ref additionalIngredientColumnWidths, value ?? new Dictionary<string, string>());
    }

    /// <summary>
    /// Leaves the state unchanged; the empty dictionaries from the field initializers are the only
    /// defaults.
    /// </summary>
    public void InitializeDefaults()
    {
    }
    
    /// <summary>
    /// Get-only and initialized from ConstBlobVersion, so code here never changes it after
    /// construction.
    /// </summary>
    [ModelProperty(PropertyAlias = "_BlVe")]
    public int BlobVersion { get; } = ConstBlobVersion;
}
