/*
 * Declares asynchronous recording of login and logout entries for a user name, each returning a
 * ColibriUsage and taking a cancellation token. One pair takes an IAppType to name the
 * application, and the other methods name a fixed kind of client in the method itself.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Interfaces.Biz;

public interface IColibriUsageRepositoryBizService
{
    /// <summary>
    /// Generic forms: the caller passes the application as an IAppType, while the named methods
    /// below take only the user name and the token.
    /// </summary>
    Task<ColibriUsage> AddLoginEntryAsync(string colibriUserName, IAppType appType, CancellationToken cancellationToken);
    Task<ColibriUsage> AddLogoutEntryAsync(string colibriUserName, IAppType appType, CancellationToken cancellationToken);
    Task<ColibriUsage> AddColibriLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken);
    Task<ColibriUsage> AddColibriLogoutEntryAsync(string colibriUserName, CancellationToken cancellationToken);
    Task<ColibriUsage> AddWebLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken);
    Task<ColibriUsage> AddWebLogoutEntryAsync(string colibriUserName, CancellationToken cancellationToken);
    Task<ColibriUsage> AddCgwLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken);
    Task<ColibriUsage> AddCgwLogoutEntryAsync(string colibriUserName, CancellationToken cancellationToken);
    Task<ColibriUsage> AddBrandColorWsLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken);
}
