/*
 * Asynchronously sets a user's language code. It builds on ISuperBaseRepository rather than the
 * generic entity repository.
 */
namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IUserLanguageChangeRepository : ISuperBaseRepository
{
    Task ChangeLanguageAsync(string userId, string languageCode, CancellationToken ct);
}
