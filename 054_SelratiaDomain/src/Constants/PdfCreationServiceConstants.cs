namespace Selratia.Domain.Constants;

/// <summary>
/// Defines constants used for configuring the PDF creation service.
/// </summary>
public static class PdfCreationServiceConstants
{
    /// <summary>
    /// The default base URL for the PDF creation service.
    /// </summary>
    public const string DefaultBaseUrl = "https://pdf.rendering.example/";
}
