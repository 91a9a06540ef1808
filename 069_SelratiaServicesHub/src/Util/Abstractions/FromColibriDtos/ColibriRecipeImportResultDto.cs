/*
 * Mutable result of a recipe import: recipes, error messages and a Guid-to-Guid map from recipe to
 * standard sample. The parameterless constructor starts with empty collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

public class ColibriRecipeImportResultDto
{
  public ColibriRecipeImportResultDto() : this([], [],
    new Dictionary<Guid, Guid>())
  {
  }

  public ColibriRecipeImportResultDto(IList<ColibriRecipeDto> recipes, IList<string> errors,
    IDictionary<Guid, Guid> dict)
  {
    // Both lists are copied with ToList, so later changes to the caller's lists don't show here;
    // the dictionary, by contrast, is kept by reference.
    Recipes = recipes.ToList();
    Errors = errors.ToList();
    RecipeToStandardSampleDict = dict;
  }

  public List<ColibriRecipeDto> Recipes { get; set; }
  public IDictionary<Guid, Guid> RecipeToStandardSampleDict { get; set; }
  public List<string> Errors { get; set; }
}
