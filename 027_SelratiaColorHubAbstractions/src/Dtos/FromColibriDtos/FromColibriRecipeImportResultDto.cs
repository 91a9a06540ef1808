/*
 * Collects the outcome of a recipe import: the recipes, error strings and a Guid-to-Guid map
 * exposed as RecipeToStandardSampleDict.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriRecipeImportResultDto
{
    /// <summary>
    /// Chains to the full constructor with an empty recipe list, an empty error list and an empty
    /// dictionary, so a default instance starts with no null collections.
    /// </summary>
    public FromColibriRecipeImportResultDto() : this(new List<FromColibriRecipeDto>(), new List<string>(), new Dictionary<Guid, Guid>())
    {
    }

    public FromColibriRecipeImportResultDto(IList<FromColibriRecipeDto>  recipes, IList<string> errors,  IDictionary<Guid, Guid>  dict)
    {
        this.Recipes = recipes;
        this.Errors = errors;
        this.RecipeToStandardSampleDict = dict;
    }
    public IList<FromColibriRecipeDto> Recipes { get; set; }
    public IDictionary<Guid, Guid> RecipeToStandardSampleDict { get; set; }
    public IList<string> Errors { get; set; }
}
