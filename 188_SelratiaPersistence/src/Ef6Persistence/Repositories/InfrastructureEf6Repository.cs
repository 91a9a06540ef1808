/*
 * Reads SQL Server metadata, namely the version string and the current database's compatibility
 * level, through an injected script runner. Each query has an overload that takes an explicit
 * read-only connection. The overload without one uses the user's read-only connection.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Common;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class InfrastructureEf6Repository : IEf6Repository, IInfrastructureRepository
{
    private readonly IUserDbConnection _userDbConnection;
    private readonly ISqlScriptRunner _sqlScriptRunner;

    public InfrastructureEf6Repository(IUserDbConnection userDbConnection, ISqlScriptRunner sqlScriptRunner)
    {
        _userDbConnection = userDbConnection;
        _sqlScriptRunner = sqlScriptRunner;
    }

    public async Task<string> GetSqlServerVersionStringAsync(CancellationToken ct)
    {
        // A null result from the runner becomes an empty string, so callers of this overload never
        // receive null.
        return await GetSqlServerVersionStringAsync(_userDbConnection.ReadonlyColibriDbConnection, ct) ?? "";
    }

    public Task<string> GetSqlServerVersionStringAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default)
    {
        FormattableString sqlQuery = $"SELECT @@VERSION";

        return _sqlScriptRunner.ExecuteScriptWithResultAsTypeAsync<string>(dbConnection, true, sqlQuery, timeOutFactor: null, ct: ct);
    }

    public async Task<byte?> GetSqlServerCompatibilityLevelAsync(CancellationToken ct)
    {
        var dbConnection = _userDbConnection.ReadonlyColibriDbConnection;
        return await GetSqlServerCompatibilityLevelAsync(dbConnection, ct);
    }

    public Task<byte?> GetSqlServerCompatibilityLevelAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default)
    {
        // Because it is typed as FormattableString, the catalog name stays a separate argument and
        // is not pasted into the SQL text; how it is bound is left to the runner.
        FormattableString sqlQuery = $"SELECT compatibility_level FROM sys.databases WHERE name = {dbConnection.Catalog}";

        return _sqlScriptRunner.ExecuteScriptWithResultAsValueAsync<byte>(dbConnection, true, sqlQuery, timeOutFactor: null, ct: ct);
    }
}
