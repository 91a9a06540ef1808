/*
 * Collects startup warnings by running two independent checks in a fixed order and concatenating
 * their results. Dependencies are resolved through the object factory on each call. Each helper
 * catches its own exceptions, logs them and turns them into a single error-named warning, so one
 * failing check does not hide the other's result. The whole check is skipped, with an empty
 * result, while the user database connection reports a restore in progress.
 */
using Selratia.Domain;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using System.Diagnostics.CodeAnalysis;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Legacy.HealthCheck;

public class StartupChecker : IStartupChecker
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IObjectFactory objectFactory;

    public StartupChecker(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
    {
        this.logger = logger;
        this.objectFactory = objectFactory;
    }

    [SuppressMessage("ReSharper", "MemberCanBeProtected.Global")]
    public virtual async Task<IReadOnlyCollection<ColibriWarning>> CheckAsync(CancellationToken ct = default)
    {
        // The restore flag is read before the try block, so a failure creating the connection or
        // reading the flag goes to the caller instead of becoming a warning.
        var isRestoreInProgress = objectFactory.Create<IUserDbConnection>().IsRestoreInProgress;

        if (isRestoreInProgress) { return []; }

        var warnings = new List<ColibriWarning>();

        try
        {
            warnings.AddRange(CheckDefaultGroupSettings());
            // Appended after the default-group result, so warnings keep that order; the helper
            // catches every exception, cancellation included, so a cancelled token yields an error
            // warning rather than the debug log below.
            warnings.AddRange(await CheckAdditionalStartupSettingsAsync(ct).ConfigureAwait(false));
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            logger.Error("Problems during startup check!", e);
            warnings.Add(CreateErrorMessage(e));
        }

        return warnings;
    }

    private static ColibriWarning CreateErrorMessage(Exception e)
    {
        return new ColibriWarning
        {
            Name = LiteralsResx.ERROR,
            Description = e.Message
        };
    }

    private List<ColibriWarning> CheckDefaultGroupSettings()
    {
        try
        {
            var userState = objectFactory.Create<IUserState>();

            var defaultGroupOid = userState.GetFolderAccessDefaultGroupOid(logger);
            // An empty Guid from the user state means no default group is configured; any other
            // value passes with no warning.
            if (defaultGroupOid == Guid.Empty)
            {
                return
                [
                    new ColibriWarning()
                    {
                        Name = LiteralsResx.WARNING,
                        Description = LiteralsResx.MissingFolderAccessDefaultGroup
                    }
                ];
            }
        }
        catch (Exception e)
        {
            logger.Error("Problems during CheckDefaultGroupSettings check!", e);

            return [ CreateErrorMessage(e) ];
        }

        return [];
    }

    private async Task<List<ColibriWarning>> CheckAdditionalStartupSettingsAsync(CancellationToken ct = default)
    {
        try
        {
            var repo = objectFactory.Create<ILibraryRecipeRepository>(); 
            var warningMessage = await repo.GetLongResultCodeWarningAsync(ct).ConfigureAwait(false);
            // A null or empty message means nothing to report; any other text becomes the warning
            // description unchanged.
            if (!string.IsNullOrEmpty(warningMessage))
            {
                return
                [
                    new ColibriWarning
                    {
                        Name = LiteralsResx.WARNING,
                        Description = warningMessage
                    }
                ];
            }
        }
        catch (Exception e)
        {
            logger.Error("Problems during CheckAdditionalStartupSettings check!", e);

            return [ CreateErrorMessage(e) ];
        }

        return [];
    }
}
