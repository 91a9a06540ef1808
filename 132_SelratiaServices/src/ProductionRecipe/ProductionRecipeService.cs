/*
 * Fetches production recipes from a remote hub over HTTP. The base address comes from the current
 * user's settings, and the path holds this installation's platform id. Both calls deserialize the
 * JSON response with the same settings when the status is successful. On any other status they log
 * it and throw an exception with a localized message.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain.Abstractions.Constants;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ProductionRecipe;
using Selratia.Domain.Extensions;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.ProductionRecipe
{
    public class ProductionRecipeService : IProductionRecipeService
    {
        private readonly IConcernHttpClient httpClient;
        private readonly IUserState userState;
        private readonly ISerializationService serializationService;
        private readonly IColibriLoggerSingleton logger;
        private readonly IColibriPlatformProvider selratiaPlatformProvider;

        /// <summary>
        /// The settings use camel-case property names but leave dictionary keys unchanged. They
        /// write no type names and keep default values, so for example NumResults 0 is still sent.
        /// </summary>
        private readonly SerializerSettings serializerSettings = new SerializerSettings()
        {
            ContractResolverType = SelratiaSerializationContractResolverType.NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver,
            SelratiaTypeNameHandling = SelratiaTypeNameHandling.None,
            DefaultValueHandling = SelratiaDefaultValueHandling.Include,
        };

        public ProductionRecipeService(IConcernHttpClient httpClient, IUserState userState, ISerializationService serializationService, IColibriLoggerSingleton logger, IColibriPlatformProvider selratiaPlatformProvider)
        {
            this.httpClient = httpClient;
            this.userState = userState;
            this.serializationService = serializationService;
            this.logger = logger;
            this.selratiaPlatformProvider = selratiaPlatformProvider;
        }

        /// <summary>
        /// If there are no settings, this is empty, so URLs start with "/api/". A relative string
        /// like that is rejected by the Uri constructor.
        /// </summary>
        public string ExternalUrlPosBackend => userState.GetSettingsDto()?.ExternalUrlColorHubBackend ?? "";

        /// <summary>
        /// Sends the query and the result count in a POST body and returns the matching recipe
        /// summaries as a list.
        /// </summary>
        public async Task<List<PosProductionRecipeSearchDto>> GetRecipesByNameOrSku(string searchQuery, int numResults, CancellationToken ct)
        {
            var url = $"{ExternalUrlPosBackend}/api/{selratiaPlatformProvider.GetPlatformId()}/pool-recipes/production/search";

            var dto = new ProductionRecipeSearchDto
            {
                SearchQuery = searchQuery,
                NumResults = numResults
            };

            // Serialize makes the DTO a camel-case JSON string, such as
            // {"searchQuery":"x","numResults":10}.
            var response = await httpClient.PostAsync(new Uri(url), Serialize(dto), ct);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync(ct);

                // A JSON array is read as IList and copied into a List to match the return type.
                return serializationService.Deserialize<IList<PosProductionRecipeSearchDto>>(responseContent, serializerSettings).ToList();
            }

            // Only the status code is logged; the response body is not read on failure.
            logger.ErrorFormat("There was an error when trying fetch the recipes from the hub. Error code: {0}", response.StatusCode);
            throw new Exception(LiteralsResx.ProductionRecipeSearchFailedMessage);
        }

        public async Task<PosProductionRecipeDto> LoadProductionRecipeAsync(Guid recipeId, CancellationToken ct)
        {
            // The recipe id goes into the query string, and the Guid prints in its default
            // hyphenated form.
            var url = $"{ExternalUrlPosBackend}/api/{selratiaPlatformProvider.GetPlatformId()}/pool-recipes/production/recipe?id={recipeId}";

            var response = await httpClient.GetAsync(new Uri(url), ct);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync(ct);

                return serializationService.Deserialize<PosProductionRecipeDto>(responseContent, serializerSettings);
            }

            logger.ErrorFormat("There was an error when trying fetch the recipes from the hub. Error code: {0}", response.StatusCode);
            throw new Exception(LiteralsResx.ProductionRecipeSearchFailedMessage);
        }

        private string Serialize(object dto)
        {
            return serializationService.Serialize(dto, serializerSettings);
        }

        /// <summary>
        /// This class is only the request body shape for the search POST, and is serialized with
        /// the settings above.
        /// </summary>
        private class ProductionRecipeSearchDto
        {
            public string SearchQuery { get; set; }
            public int NumResults { get; set; }
        }
    }
}
