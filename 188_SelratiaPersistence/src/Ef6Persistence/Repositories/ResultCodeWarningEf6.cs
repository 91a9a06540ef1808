/*
 * Counts Results rows whose ResultCode is longer than 50 characters and turns the count into a
 * localized warning, or returns an empty string when none match.
 */
using System.Data.Entity;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.Ef6Persistence.Context;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class ResultCodeWarningEf6 : IResultCodeWarning
{
    public async Task<string> GetLongResultCodeWarningAsync(IReadonlyColibriDbConnection selratiaDbConnection,
        CancellationToken ct = default)
    {
        // The context is opened on the given connection for this call only and disposed when the
        // method returns.
        using var ctx = new ColibriDbContext(selratiaDbConnection);
        var totalRecords = await ctx.Results.AsNoTracking()
            .CountAsync(r => r.ResultCode.Length > 50, ct)
            .ConfigureAwait(false);

        // Example: 3 matching rows give the warning text formatted with 3.
        return totalRecords > 0
            ? string.Format(LiteralsResx.NRecipesWithResultCodeGreaterThan50Warning, totalRecords)
            : string.Empty;
    }
}
