namespace Selratia.ColorHub.Services.Interfaces;

/// <summary>
/// Service for ShadeController
/// </summary>
public interface ISecretService
{
    /// <summary>
    /// Stores a Csv of a certain CollectionAliasId for a limited time frame
    /// </summary>
    Task<Guid> GenerateSecretUrl(Guid resourceId);

    /// <summary>
    /// Retrieves the secret for a limited number of times
    /// </summary>
    Task<Guid> RetrieveSecretUrl(Guid id);
}
