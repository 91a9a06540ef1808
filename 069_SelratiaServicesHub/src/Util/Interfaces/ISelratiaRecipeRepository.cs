/*
 * Declares the recipe import from Selratia by recipe oids, returning one import result DTO; the
 * caller also picks the illuminant/observer pairs, an RGB pair, a physical or predicted mode and
 * an optional property type id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Hub.Util.Interfaces
{
    public interface ISelratiaRecipeRepository
    {
        /// <summary>
        /// The IProgress parameter lets the caller be handed ProgressInformation reports while the
        /// import runs.
        /// </summary>
        Task<ColibriRecipeImportResultDto> GetRecipesFromSelratiaAsync(
            IList<Guid> selratiaRecipeOids,
            IList<IlluminantObserverDtoEnum> illuminantObservers,
            IlluminantObserverDtoEnum rgbIllObs,
            HubPhysicalOrPredictedMode physicalOrPredictedMode,
            string? optionalPropertyTypeIdForRecipe,
            IProgress<ProgressInformation> progress,
            CancellationToken ct);
    }
}
