/*
 * Loads color quality jobs through the library backend provider and maps each returned job into a
 * ColorQualityJobDpo. One method asks about a single template and brand item. The other sends all
 * given template and brand item oids in one request and groups the result by pair. Debug logging
 * is guarded by IsEnabled, so the log call and its arguments are skipped when Debug is off.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class FromColibriColorQualityJobRepository : IFromColibriColorQualityJobRepository
{
    private readonly ILogger<FromColibriColorQualityJobRepository> logger;
    private readonly ISelratiaLibraryBackendProvider colibriLibraryBackendProvider;

    public FromColibriColorQualityJobRepository(ILogger<FromColibriColorQualityJobRepository> logger,
        ISelratiaLibraryBackendProvider colibriLibraryBackendProvider)
    {
        this.logger = logger;
        this.colibriLibraryBackendProvider = colibriLibraryBackendProvider;
    }

    /// <summary>
    /// Returns one DPO per job, in the order the provider returns them; an empty reply gives an
    /// empty list.
    /// </summary>
    public async Task<List<ColorQualityJobDpo>> SearchByBrandItemAndTemplateAsync(Guid colorQualityTemplateOid, Guid brandItemOid, CancellationToken ct = default)
    {
        if (this.logger.IsEnabled(LogLevel.Debug))
        {
            this.logger.LogDebug("Searching CQ jobs for templateOid '{templateOid}' and brandItemOid '{brandItemOid}'.", colorQualityTemplateOid, brandItemOid);
        }
        var items = await this.colibriLibraryBackendProvider.SearchColorQualityJobsByBrandItemAndTemplateAsync(colorQualityTemplateOid, brandItemOid);
        if (this.logger.IsEnabled(LogLevel.Debug))
        {
            this.logger.LogDebug("Found '{number}' CQ jobs for templateOid '{templateOid}' and brandItemOid '{brandItemOid}'.", items.Count, colorQualityTemplateOid, brandItemOid);
        }
        return items.Select(i => new ColorQualityJobDpo(
            i.Oid, i.Name, i.UserModified,
            i.ModificationDate, i.Passed, i.Status)).ToList();
    }

    public async Task<Dictionary<(Guid TemplateOid, Guid BrandItemOid), List<ColorQualityJobDpo>>> SearchByBrandItemsAndTemplatesAsync(
        IReadOnlyCollection<Guid> colorQualityTemplateOids,
        IReadOnlyCollection<Guid> brandItemOids,
        CancellationToken ct = default)
    {
        var jobsByKey = new Dictionary<(Guid ColorQualityTemplateOid, Guid BrandItemOid), List<ColorQualityJobDpo>>();
        // If either list is empty, no request is made and an empty dictionary is returned; for
        // example, 3 templates and 0 brand items give no entries.
        if (colorQualityTemplateOids.Count == 0 || brandItemOids.Count == 0)
        {
            return jobsByKey;
        }

        if (this.logger.IsEnabled(LogLevel.Debug))
        {
            this.logger.LogDebug("Searching CQ jobs for '{templateCount}' templates and '{brandItemCount}' brand items in a single batch.",
                colorQualityTemplateOids.Count, brandItemOids.Count);
        }

        var responses = await this.colibriLibraryBackendProvider.SearchColorQualityJobsByBrandItemsAndTemplatesAsync(
            colorQualityTemplateOids.ToArray(),
            brandItemOids.ToArray());

        // A pair the backend returns no entry for is absent from the result. If the same pair
        // appears twice, the later entry replaces the earlier one.
        foreach (var response in responses)
        {
            jobsByKey[(response.ColorQualityTemplateOid, response.BrandItemOid)] = response.Jobs
                .Select(i => new ColorQualityJobDpo(
                    i.Oid, i.Name, i.UserModified,
                    i.ModificationDate, i.Passed, i.Status))
                .ToList();
        }

        if (this.logger.IsEnabled(LogLevel.Debug))
        {
            // Counts the pairs that came back, not the individual jobs.
            this.logger.LogDebug("Found CQ jobs for '{pairCount}' template/brand-item pairs.", jobsByKey.Count);
        }

        return jobsByKey;
    }
}
