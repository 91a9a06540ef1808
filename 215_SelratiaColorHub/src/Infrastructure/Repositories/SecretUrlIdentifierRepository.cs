using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

/// <inheritdoc />
public class SecretUrlIdentifierRepository : BaseRepository<SecretUrlIdentifier>, ISecretUrlIdentifierRepository
{
    /// <inheritdoc />
    public SecretUrlIdentifierRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<SecretUrlIdentifierRepository> logger)
        : base(contextProvider, () => contextProvider.GetDbContext().SecretUrlIdentifier, logger) { }
}
