using Selratia.ColorHub.DomainEx;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

/// <summary>
/// Stores the secret url identifiers handed out by the secret service.
/// </summary>
public interface ISecretUrlIdentifierRepository : IBaseRepository<SecretUrlIdentifier>
{
}
