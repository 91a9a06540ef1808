/*
 * Reads Translation rows through TranslationQueries, opening a new context from the provider for
 * each call. Each method streams the query results into a list and returns it after the context is
 * disposed.
 */
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Selratia.CustomProperties.Infrastructure.Persistence.Queries;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Repositories;

public class TranslationRepository
{
    private readonly IDbContextProvider _dbContextProvider;

    public TranslationRepository(IDbContextProvider dbContextProvider)
    {
        _dbContextProvider = dbContextProvider;
    }

    public async Task<IReadOnlyCollection<Translation>> GetAllAsync()
    {
        // The context is disposed when the method returns, so the async sequence must be read in
        // full here; returning it unread would enumerate it against a disposed context.
        await using var context = await _dbContextProvider.CreateAsync();

        var results = TranslationQueries.GetAllReadOnly(context);

        var translations = new List<Translation>();

        await foreach (var t in results)
            translations.Add(t);

        return translations;
    }

    public async Task<IReadOnlyCollection<Translation>> GetByPropertyTypeIdsAsync(IReadOnlyCollection<string> propertyTypeIds)
    {
        // An empty id collection returns an empty list without creating a context or sending a
        // query.
        if (propertyTypeIds.Count == 0)
            return new List<Translation>();

        await using var context = await _dbContextProvider.CreateAsync();

        var results = TranslationQueries.GetByPropertyTypeIds(context, propertyTypeIds);

        var translations = new List<Translation>();

        await foreach (var t in results)
            translations.Add(t);

        return translations;
    }
}
