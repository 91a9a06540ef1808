/*
 * Loads color quality templates by oid through the library backend provider and turns each into a
 * ColorQualityJobTemplateDpo sorted by name, logging the requested and returned counts at Debug
 * level.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class FromColibriColorQualityTemplateRepository : IFromColibriColorQualityTemplateRepository
{
    private readonly IExternalColorQualityTemplateApi externalColorQualityTemplateApi;
    private readonly ILogger<FromColibriColorQualityTemplateRepository> logger;
    private readonly ISelratiaLibraryBackendProvider colibriLibraryBackendProvider;
    public FromColibriColorQualityTemplateRepository(
        IExternalColorQualityTemplateApi externalColorQualityTemplateApi,
        ILogger<FromColibriColorQualityTemplateRepository> logger,
        ISelratiaLibraryBackendProvider colibriLibraryBackendProvider)
    {
        this.externalColorQualityTemplateApi = externalColorQualityTemplateApi;
        this.logger = logger;
        this.colibriLibraryBackendProvider = colibriLibraryBackendProvider;
    }

    public async Task<List<ColorQualityJobTemplateDpo>> GetColorQualityJobTemplatesAsync(IEnumerable<Guid> oids)
    {
        // The sequence is materialized once, so the logged count and the request use the same ids
        // and a lazy sequence is not enumerated twice.
        var array = oids.ToArray();
        if (this.logger.IsEnabled(LogLevel.Debug))
        {
            this.logger.LogDebug("Loading '{number}' templates.", array.Length);
        }
        var items = await this.colibriLibraryBackendProvider.GetColorQualityTemplateMultipleDetailsAsync(array);
        if (this.logger.IsEnabled(LogLevel.Debug))
        {
            this.logger.LogDebug("Loaded '{number}' color quality items.", items.Count);
        }
        // Sorted by Name descending with the default culture-sensitive string comparison, so "Z"
        // comes before "A"; the backend's order is not kept.
        return items.OrderByDescending(i => i.Name)
            .Select(i => new ColorQualityJobTemplateDpo(i.Oid, i.Name, i.UserModified, i.ModificationDate))
            .ToList();
    }
}
