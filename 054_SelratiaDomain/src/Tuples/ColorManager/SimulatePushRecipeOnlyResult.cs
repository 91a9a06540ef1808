/*
 * Immutable result of a simulated recipe push: the response DTO, the recipe oids involved, and
 * local recipe previews keyed by source id. The constructor stores the references as given, with
 * no checks or copying.
 */
using System;
using System.Collections.Generic;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

namespace Selratia.Domain.Tuples.ColorManager;

public class SimulatePushRecipeOnlyResult
{
    public SimulatePushRecipeOnlyResult(SimulatePushResponseDto response, IReadOnlyList<Guid> recipeOids, IReadOnlyDictionary<Guid, RecipePreview> localRecipesBySourceId)
    {
        this.Response = response;
        this.RecipeOids = recipeOids;
        this.LocalRecipesBySourceId = localRecipesBySourceId;
    }
    
    public SimulatePushResponseDto Response { get; }
    public IReadOnlyList<Guid> RecipeOids { get; }
    public IReadOnlyDictionary<Guid, RecipePreview> LocalRecipesBySourceId { get; }
}
