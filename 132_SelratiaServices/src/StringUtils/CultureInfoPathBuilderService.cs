/*
 * Resolves a file under a folder, preferring a copy tagged with the current user's two-letter
 * language code and falling back to the untagged one. A blank input, or no matching file on disk,
 * yields an empty string.
 */
using System.IO;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.StringUtils;

public class CultureInfoPathBuilderService : ICultureInfoPathBuilderService
{
    private readonly IObjectFactory objectFactory;

    public CultureInfoPathBuilderService(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc />
    public string ComposeAbsoluteFileName(string path, string fileName, string extension)
    {
        if (
            string.IsNullOrWhiteSpace(path)
            || string.IsNullOrWhiteSpace(fileName)
            || string.IsNullOrWhiteSpace(extension)
        )
        {
            return string.Empty;
        }
        // The provider is created on every call, so the culture is read from the principal at call
        // time. When no culture is found, the code is an empty string.
        var selratiaClaimsPrincipalProvider = objectFactory.Create<IColibriClaimsPrincipalProvider>();
        string cultureIsoName = selratiaClaimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault()?.TwoLetterISOLanguageName ?? "";

        // For path C:\docs, name help, extension pdf and a German culture, this checks
        // C:\docs\help.de.pdf. With an empty code the candidate becomes C:\docs\help..pdf.
        string fileNameWithCulture = path + "\\" + fileName + "." + cultureIsoName + "." + extension;
        if (File.Exists(fileNameWithCulture))
        {
            return fileNameWithCulture;
        }

        // The untagged name is only returned if it exists; otherwise the caller gets an empty
        // string rather than a path.
        fileNameWithCulture = path + "\\" + fileName + "." + extension;
        if (!File.Exists(fileNameWithCulture))
        {
            return string.Empty;
        }

        return fileNameWithCulture;
    }
}
