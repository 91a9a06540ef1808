/*
 * Declares how a read-only connection or a connection DTO is turned into a normal or privileged
 * connection string, and how a connection string error message is retrieved.
 */
using Selratia.Domain.FileEntities.Settings;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IColibriDbConnectionStringBuilder
{
    string CreateConnectionString(IReadonlyColibriDbConnection readonlyColibriDbConnection);
    string CreateConnectionString(ColibriDbConnection colibriDbConnectionDto);
    string CreateConnectionStringPrivileged(IReadonlyColibriDbConnection colibriDbConnection);
    /// <summary>
    /// The DTO privileged overload also needs the current user state.
    /// </summary>
    string CreateConnectionStringPrivileged(ColibriDbConnection colibriDbConnectionDto, Selratia.Domain.Interfaces.Biz.AppState.IUserState userState);
    string GetConnectionStringError();
}
