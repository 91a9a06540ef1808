using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Startup.PdfCreator;

/// <summary>
/// This platform provider always reports "local" as the platform id and ignores any attempt to set
/// another one.
/// </summary>
public class PdfCreatorPlatformProvider : IColibriPlatformProvider
{
    public string GetPlatformId()
    {
        return "local";
    }

    public void SetPlatformId(string platformId)
    {
    }
}
