/*
 * Issues short-lived identifiers that stand in for a resource id, each of which can be redeemed
 * once. GenerateSecretUrl stores an identifier that expires five minutes after the current time
 * from the injected TimeProvider and returns the saved Id. RetrieveSecretUrl loads that record and
 * deletes it whether or not it has expired. It then throws if the record had expired and otherwise
 * returns the resource id.
 */
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class SecretService : ISecretService
{
    private readonly ISecretUrlIdentifierRepository secretUrlIdentifierRepository;
    private readonly TimeProvider timeProvider;
    /// <summary>
    /// Fixed lifetime added to the creation time to get each identifier's expiration.
    /// </summary>
    private readonly TimeSpan secretLifetime = TimeSpan.FromMinutes(5);

    public SecretService(ISecretUrlIdentifierRepository secretUrlIdentifierRepository, TimeProvider timeProvider)
    {
        this.secretUrlIdentifierRepository = secretUrlIdentifierRepository;
        this.timeProvider = timeProvider;
    }

    public async Task<Guid> GenerateSecretUrl(Guid resourceId)
    {
        var expirationDate = timeProvider.GetUtcNow().Add(secretLifetime);
        var identifier = new SecretUrlIdentifier(resourceId) { Expiration = expirationDate.UtcDateTime };
        var savedIdentifier = await secretUrlIdentifierRepository.Save(identifier);
        return savedIdentifier.Id;
    }

    public async Task<Guid> RetrieveSecretUrl(Guid id)
    {
        var secret = await secretUrlIdentifierRepository.FindById(id);
        if (secret == null)
            throw new InvalidOperationException("Secret is null");

        var resourceId = secret.ResourceId;

        // Expiry is worked out before the delete so an expired record is still removed, and any
        // later lookup of the same id then fails with "Secret is null".
        var isExpired = !IsValid(secret.Expiration);
        await secretUrlIdentifierRepository.Delete(secret);

        ThrowIfExpired(isExpired);

        return resourceId;
    }

    private bool IsValid(DateTime expirationDate)
    {
        // Inclusive check: an identifier made at time T expires at T plus five minutes and is
        // still valid when read at exactly that instant.
        return timeProvider.GetUtcNow().UtcDateTime <= expirationDate;
    }

    private static void ThrowIfExpired(bool isExpired)
    {
        if (isExpired)
            throw new InvalidOperationException("Secret is expired");
    }
}
