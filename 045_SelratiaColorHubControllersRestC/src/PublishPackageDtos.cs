namespace Selratia.ColorHub.Controllers.RestControllers;

public class PublishPackageDto
{
    public string Version { get; set; }
    public string? Description { get; set; }
}

/// <summary>
/// Carries the same fields as PublishPackageDto, plus the tenant that the version is published to.
/// </summary>
public class PublishVersionToStorageDto
{
    public string Version { get; set; }
    public string? Description { get; set; }

    /// <summary>
    /// The tenant id to publish the version to.
    /// </summary>
    public string TenantId { get; set; }
}
