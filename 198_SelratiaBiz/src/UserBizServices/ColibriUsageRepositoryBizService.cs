/*
 * Records user login and logout events as saved usage entries. Each public method fixes the event
 * kind and hands off to the private AddColibriUsageEntryAsync. AddLoginEntryAsync and
 * AddLogoutEntryAsync choose between the web and desktop events from appType.IsWebCase, while the
 * others always use one event. The private method checks its arguments, reads the machine's IP
 * address and builds the entry through the factory. It then saves the entry through the repository
 * and returns it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Biz.UserBizServices;

public class ColibriUsageRepositoryBizService : IColibriUsageRepositoryBizService
{
    private readonly IColibriUsageRepository colibriUsageRepository;
    private readonly IColibriUsageFactory colibriUsageFactory;
    private readonly Domain.Interfaces.Services.IColibriLoggerSingleton logger;

    public ColibriUsageRepositoryBizService(IColibriUsageRepository colibriUsageRepository,
        IColibriUsageFactory colibriUsageFactory, Domain.Interfaces.Services.IColibriLoggerSingleton logger)
    {
        this.colibriUsageRepository = colibriUsageRepository;
        this.colibriUsageFactory = colibriUsageFactory;
        this.logger = logger;
    }

    /// <summary>
    /// Picks WebLogin when the app type reports a web case and ColibriLogin otherwise;
    /// AddLogoutEntryAsync below follows the same rule for logout events.
    /// </summary>
    public async Task<ColibriUsage> AddLoginEntryAsync(string colibriUserName, IAppType appType, CancellationToken cancellationToken = default)
    {
        if (appType.IsWebCase)
        {
            return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.WebLogin, cancellationToken)
                .ConfigureAwait(false);
        }
        else
        {
            return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.ColibriLogin, cancellationToken)
                .ConfigureAwait(false);
        }
    }

    public async Task<ColibriUsage> AddLogoutEntryAsync(string colibriUserName, IAppType appType, CancellationToken cancellationToken = default)
    {
        if (appType.IsWebCase)
        {
            return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.WebLogout, cancellationToken)
                .ConfigureAwait(false);
        }
        else
        {
            return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.ColibriLogout, cancellationToken)
                .ConfigureAwait(false);
        }
    }

    public async Task<ColibriUsage> AddColibriLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken = default)
    {
        return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.ColibriLogin, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<ColibriUsage> AddColibriLogoutEntryAsync(string colibriUserName, CancellationToken cancellationToken = default)
    {
        return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.ColibriLogout, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<ColibriUsage> AddWebLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken = default)
    {
        return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.WebLogin, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<ColibriUsage> AddWebLogoutEntryAsync(string colibriUserName, CancellationToken cancellationToken = default)
    {
        return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.WebLogout, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<ColibriUsage> AddCgwLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken = default)
    {
        return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.CgwLogin, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<ColibriUsage> AddCgwLogoutEntryAsync(string colibriUserName, CancellationToken cancellationToken = default)
    {
        return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.CgwLogout, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Brand-color web service usage has only a login event here; there is no matching logout
    /// method.
    /// </summary>
    public async Task<ColibriUsage> AddBrandColorWsLoginEntryAsync(string colibriUserName, CancellationToken cancellationToken = default)
    {
        return await AddColibriUsageEntryAsync(colibriUserName, ColibriUsageEvent.BrandColorWsLogin, cancellationToken)
            .ConfigureAwait(false);
    }

    private async Task<ColibriUsage> AddColibriUsageEntryAsync(string colibriUserName, ColibriUsageEvent colibriUsageEvent, CancellationToken cancellationToken)
    {
        // The arguments are checked before any IP lookup or save takes place.
        Check.ArgumentNullCheck(colibriUserName, nameof(colibriUserName), nameof(AddColibriUsageEntryAsync));
        Check.ArgumentNullCheck(colibriUsageEvent, nameof(colibriUsageEvent), nameof(AddColibriUsageEntryAsync));

        // A failed IP lookup does not stop the entry from being recorded; the exception is only
        // written to the debug log. The address is cut to 50 characters, so a 64-character value
        // keeps its first 50.
        var (ipAdr, ex) = IpAddressGetter.GetIpAddress();
        var ipAddress = ipAdr.Length > 50 ? ipAdr.Substring(0, 50) : ipAdr;
        if (ex != null)
        {
            ((IColibriLogger)logger).Debug("Exception in colibri usage:", ex);
        }

        // The user name is lower-cased with the invariant culture, so "Alice" and "ALICE" are
        // stored the same way. The timestamp is UTC, and the OS user name and machine name come
        // from the process running this code.
        var colibriUsage = colibriUsageFactory.Create(colibriUserName.ToLowerInvariant(), colibriUsageEvent, DateTime.UtcNow, Environment.UserName, Environment.MachineName, ipAddress);

        // The entry is saved before it is returned, and the token is passed to the repository; if
        // saving fails, the exception reaches the caller and nothing is returned.
        await colibriUsageRepository.SaveAsync(colibriUsage, cancellationToken).ConfigureAwait(false);

        return colibriUsage;
    }
}
