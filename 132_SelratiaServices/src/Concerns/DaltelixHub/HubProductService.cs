/*
 * Reads and writes product records on a remote hub over HTTP, scoped to the current platform.
 * Every request URL is the hub base address from the user's settings, followed by
 * "/api/{platformId}/products" and an optional suffix. Listing calls parse the JSON response into
 * ProductPreview entries. The name and template checks POST a small DTO and parse a bare boolean
 * body. The push call loads a product from the local repository and PUTs it. The same serializer
 * settings are used for every request body and for the one manual deserialization.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos.ProductPush;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Hub.Util.Interfaces;

namespace Selratia.Services.Concerns.DaltelixHub;

public class HubProductService : IHubProductService
{
    private readonly IUserState userState;
    private readonly ISerializationService serializationService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IConcernHttpClient concernHttpClient;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    private readonly ISelratiaProductRepository productRepository;

    private readonly IColibriPlatformProvider selratiaPlatformProvider;

    public HubProductService(
        IUserState userState,
        ISerializationService serializationService,
        IColibriLoggerSingleton logger,
        IConcernHttpClient concernHttpClient,
        ISelratiaProductRepository productRepository,
        IColibriPlatformProvider selratiaPlatformProvider,
        IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.userState = userState;
        this.serializationService = serializationService;
        this.logger = logger;
        this.concernHttpClient = concernHttpClient;
        this.productRepository = productRepository;
        this.selratiaPlatformProvider = selratiaPlatformProvider;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    /// <summary>
    /// Read on every call, so a settings change takes effect on the next request. If the settings
    /// are missing this is null and the URL string becomes relative, so new Uri throws
    /// UriFormatException.
    /// </summary>
    private string ExternalUrlPosBackend => userState.GetSettingsDto()?.ExternalUrlColorHubBackend;

    /// <summary>
    /// One settings instance is shared by all serialization in this class, so request bodies and
    /// the parsed product list use the same naming and default-value rules.
    /// </summary>
    private readonly SerializerSettings serializerSettings = new()
    {
        ContractResolverType = SelratiaSerializationContractResolverType.NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver,
        SelratiaTypeNameHandling = SelratiaTypeNameHandling.None,
        DefaultValueHandling = SelratiaDefaultValueHandling.Include
    };

    /// <summary>
    /// Reads the body before checking the status so a failure can be logged with the hub's own
    /// error text.
    /// </summary>
    public async Task<IReadOnlyCollection<ProductPreview>> GetAllProducts(CancellationToken ct = default)
    {
        string uri =
            ExternalUrlPosBackend +
            "/api/" + selratiaPlatformProvider.GetPlatformId() + "/products";

        var response = await concernHttpClient.GetAsync(new Uri(uri), ct);

        string responseContent = await response.Content.ReadAsStringAsync(ct);

        // A non-success status is logged with its code and content, then turned into a generic
        // exception. Callers never receive a partial list.
        if (!response.IsSuccessStatusCode)
        {
            logger.ErrorFormat("Could not load products from the hub. Error code: {0}. Content: '{1}'", response.StatusCode, responseContent);

            throw new Exception("Product loading failed.");
        }

        // The hub returns an array of wrappers, and only each wrapper's Product Id, Name and
        // SourceId are kept.
        var dummyProductDetails = serializationService.Deserialize<DummyProductDetails[]>(responseContent, serializerSettings);

        var products = dummyProductDetails?.Select(i => new ProductPreview(i.Product.Id, i.Product.Name, i.Product.SourceId))
            .ToList();

        // A body that deserializes to null yields an empty collection rather than null.
        return products ?? [];
    }

    /// <summary>
    /// Private shapes used only to deserialize the product list in GetAllProducts.
    /// </summary>
    private class DummyProductDetails
    {
        public DummyProduct Product { get; set; }
    }

    private class DummyProduct
    {
        public Guid Id { get; set; }
        public Guid SourceId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The request body carries the template id, and the hub decides existence.
    /// </summary>
    public async Task<bool> ProductTemplateExistsInHubAsync(Guid templateOid, CancellationToken ct)
    {
        string uri =
            ExternalUrlPosBackend +
            "/api/" + selratiaPlatformProvider.GetPlatformId() + "/products/templateCheck";

        var productCheckDto = new PosProductCheckTemplateOidDto(templateOid);

        // The request body is serialized with the shared settings and sent as the POST content.
        var response = await concernHttpClient.PostAsync(new Uri(uri), serializationService.Serialize(productCheckDto, serializerSettings), ct);

        if (response.IsSuccessStatusCode)
        {
            string responseContent = await response.Content.ReadAsStringAsync(ct);

            // bool.Parse accepts only "true" or "false", case-insensitive, so any other success
            // body throws FormatException.
            return bool.Parse(responseContent);
        }

        logger.ErrorFormat("There was an error when trying to check if the product template exists in the hub. (ProductTemplateExistsInHub in PushProductService). Error code: {0}",
            response.StatusCode);

        throw new Exception(LiteralsResx.ProductPushFailedMessage);
    }

    /// <summary>
    /// Nullable DTO shapes read through the response interpreter in
    /// GetProductsByProductTemplateOidAsync.
    /// </summary>
    internal class DummyProductDetailsDto
    {
        public DummyProductDto Product { get; set; }
    }

    internal class DummyProductDto : DummyBaseWithSourceDto
    {
        public string Name { get; set; }

        public string? TemplateName { get; set; }
    }

    internal class DummyBaseDto
    {
        public Guid? Id { get; set; }
        public DateTime? CreationDate { get; set; }
        public DateTime? ModificationDate { get; set; }
    }

    internal class DummyBaseWithSourceDto : DummyBaseDto
    {
        public Guid? SourceId { get; set; }
    }


    /// <summary>
    /// Fetches the full product list and filters it locally by SourceId, because the URL has no
    /// template filter.
    /// </summary>
    public async Task<IReadOnlyCollection<ProductPreview>> GetProductsByProductTemplateOidAsync(Guid sourceProductTemplateOid,
        CancellationToken ct = default)
    {
        string uri =
            ExternalUrlPosBackend +
            "/api/" + selratiaPlatformProvider.GetPlatformId() + "/products";

        var response = await concernHttpClient.GetAsync(new Uri(uri), ct);


        var products = await httpResponseMessageInterpreter.ReadAsTypeAsync<DummyProductDetailsDto[]>(response, ct);

        // Products without a Product or with a different SourceId are dropped. For example, with
        // template A, entries whose SourceIds are A, B and null keep only the A entry. A kept
        // entry with a null Id throws "No id on product.".
        return products.Where(p => p.Product?.SourceId == sourceProductTemplateOid).ToArray()
            .Select(p => new ProductPreview(p.Product?.Id ?? throw new Exception("No id on product."), p.Product.Name, p.Product?.SourceId ?? throw new Exception("No source id on product.")))
            .ToList();
    }

    public async Task<bool> ProductNameExistsInHubAsync(string name, CancellationToken ct)
    {
        string uri =
            ExternalUrlPosBackend +
            "/api/" + selratiaPlatformProvider.GetPlatformId() + "/products/nameCheck";
        var productCheckDto = new PosProductCheckNameDto(name);


        var response = await concernHttpClient.PostAsync(new Uri(uri), serializationService.Serialize(productCheckDto, serializerSettings), ct);

        if (response.IsSuccessStatusCode)
        {
            string responseContent = await response.Content.ReadAsStringAsync(ct);

            return bool.Parse(responseContent);
        }

        logger.ErrorFormat("There was an error when trying to check if the product name exists in the hub. (ProductNameExistsInHub in PushProductService). Error code: {0}",
            response.StatusCode);

        throw new Exception(LiteralsResx.ProductPushFailedMessage);
    }

    /// <summary>
    /// Reports success only through the return value: a failed PUT returns false without logging or
    /// throwing.
    /// </summary>
    public async Task<bool> PushProductToHubAsync(Guid productTemplateOid, string name, CancellationToken ct)
    {
        var productDto = await productRepository.GetProductAsync(productTemplateOid, name, ct);

        string uri =
            ExternalUrlPosBackend +
            "/api/" + selratiaPlatformProvider.GetPlatformId() + "/products/";

        // The URL ends with "/products/" including the trailing slash, and the repository DTO is
        // sent as the PUT body.
        var result = await concernHttpClient.PutAsync(new Uri(uri), serializationService.Serialize(productDto, serializerSettings), ct);

        return result.IsSuccessStatusCode;
    }
}
