using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Calls a REST service that renders a DOM to a PDF.
/// </summary>
public interface IPdfCreatorRestClientService
{
    /// <summary>
    /// Converts a dom to a base64 encoded pdf.
    /// </summary>
    /// <param name="dom">The dom to convert.</param>
    /// <param name="colorQualityReportTemplate">The color quality report template which stores the settings for the export</param>
    /// <param name="baseUrl">The base url of the rest api.</param>
    /// <param name="secret">The client secret of to call the rest client</param>
    /// <param name="delay">An optional time after the pdf is converted from the dom.</param>
    /// <param name="cancellationToken">The token to cancel the request</param>
    /// <returns>The base64 encoded pdf file content as a string.</returns>
    Task<string?> GetPdfBase64FromDomAsync(string dom, ColorQualityReportTemplate colorQualityReportTemplate, string baseUrl, string secret, TimeSpan? delay,
        CancellationToken cancellationToken = default);
}
