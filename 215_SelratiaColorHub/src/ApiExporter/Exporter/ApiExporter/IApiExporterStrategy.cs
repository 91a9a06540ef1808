/*
 * Strategy contract for writing a dealer package as JSON. It takes the shared data cache, the
 * product and single-shade aliases, a progress context and a cancellation token.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Newtonsoft.Json;

namespace Selratia.ColorHub.ApiExporter.Exporter.ApiExporter;

public interface IApiExporterStrategy
{
    Task ExportDealerPackage(
        ApiDataCache apiDataCache,
        JsonWriter writer,
        IList<ProductAliasDetail> productAliases,
        IList<SingleShadeAliasDetail> singleShadeAliases,
        PublishProgressContext progress,
        CancellationToken ct);
}
