namespace Selratia.Domain.DbEntities.Settings;

using global::Selratia.Domain.Abstractions;

/// <summary>
/// Grid layouts for the production assessment result views.
/// </summary>
public class ProductionAssessmentUserSettings
{
    private GridColumnDefinitions searchResultGridColumnDefinitions;
    private GridColumnDefinitions recipeResultGridColumnDefinitions;

    /// <summary>
    /// The settings that define the search result grid.
    /// </summary>
    [ModelProperty(PropertyAlias = "SeGrCoDe")]
    public GridColumnDefinitions SearchResultGridColumnDefinitions
    {
        // Lazily created so each grid always has a layout object to write into.
        get => searchResultGridColumnDefinitions ??= new GridColumnDefinitions();
        set => searchResultGridColumnDefinitions = value;
    }

    /// <summary>
    /// The settings that define the recipe result grid.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReGrCoDe")]
    public GridColumnDefinitions RecipeResultGridColumnDefinitions
    {
        get => recipeResultGridColumnDefinitions ??= new GridColumnDefinitions();
        set => recipeResultGridColumnDefinitions = value;
    }
}
