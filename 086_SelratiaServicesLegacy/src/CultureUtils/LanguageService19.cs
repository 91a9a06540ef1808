/*
 * Applies and stores a user's language. CheckChangeAndStoreUserLanguageAsync first runs
 * SaveUserLanguageAsync, which looks up the current database user and records the language code
 * under that user's name when one exists. Outside the web case it also writes the language to the
 * classic user settings. The same language is then applied through SetUserLanguage, which changes
 * the running thread's culture and, outside the web case, the process-wide defaults too. The user
 * state that the lookup needs is created once in the constructor and reused by every call.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

using System.Globalization;

using Selratia.Framework.DependencyInjection;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain.Tuples;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;

using Microsoft.Identity.Client;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Exceptions;

namespace Selratia.Services.Legacy.CultureUtils
{
    /// <summary>
    /// Immediatelly sets culture of current Appdomain(thread)
    /// Is meant as singleton.
    /// </summary>
    public class LanguageService19 : ILanguageService19
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IClassicUserSettings userSettings;
        private readonly IUserRepository userRepository;
        private readonly IAppType appType;
        private readonly IUserLanguageChangeRepository userLanguageChangeRepository;
        private readonly IUserState userState;

        public LanguageService19
            (
              IColibriLoggerSingleton log,
              IClassicUserSettings userSettings,
               IUserRepository userRepository,
                 IAppType appType,
                  IUserLanguageChangeRepository userLanguageChangeRepository,
             IObjectFactory objectFactory
          )
        {
            this.log = log;
            this.userSettings = userSettings;
            this.userRepository = userRepository;
            this.appType = appType;
            this.userLanguageChangeRepository = userLanguageChangeRepository;
            // Created once here rather than per call, so every lookup of the current user passes
            // the same state object.
            userState = objectFactory.Create<IUserState>();
        }

       

        public async Task<ColibriLanguage> CheckChangeAndStoreUserLanguageAsync(ColibriLanguage newUserLanguage, CancellationToken ct = default)
        {
            // Saving runs before applying, so if the save throws, the culture stays unchanged. The
            // language applied is the one passed in, because SaveUserLanguageAsync returns it as
            // is.
            var changedLanguage = await SaveUserLanguageAsync(newUserLanguage, ct).ConfigureAwait(false);
            return SetUserLanguage(changedLanguage);
        }

        private async Task<ColibriUser> CurrentDbUserAsync(CancellationToken ct = default)
        {
            var currentUser = await userRepository.GetCurrentAsync(userState,true, ct).ConfigureAwait(false);
            if (currentUser is not null)
                return currentUser;

            // A missing user is logged and turned into null rather than an error, so saving can
            // still go on to the settings file.
            log.Info("CurrentDbUserAsync can't read into DB, because no ColibriUser found! Not yet logged in?!");

            return null;
        }

        private async Task<int> SaveLanguageInDbAsync(ColibriLanguage language, ColibriUser user, CancellationToken ct)
        {
            log.InfoFormat("SaveLanguageInDbAsync iso639Code: {0}", language);
            // Returns 0 when no user is given and 1 after the repository call; the count only
            // feeds the debug log in SaveUserLanguageAsync.
            if (user is null)
            {
                log.WarnFormat("SaveLanguageInDbAsync NO user -> can't store language '{0}' in DB!", language);
                return 0; //nothing saved
            }

            await userLanguageChangeRepository.ChangeLanguageAsync(user.Name, language.LanguageCode, ct);
            return 1; //entry affected
        }

        public ColibriLanguage SetUserLanguage(ColibriLanguage language)
        {
            log.DebugFormat("Current Culture {0}", CultureInfo.CurrentUICulture);
            log.DebugFormat("SetUserLanguage: {0}", language);

            var cultureInfo = language.GetCultureInfo();

            // The defaults also set the culture of threads started later. In the web case they are
            // left alone, so the change stays with the calling thread instead of becoming
            // process-wide.
            if (!appType.IsWebCase)
            {
                log.DebugFormat("SetUserLanguage DefaultThreadCurrentUICulture: {0}", language);
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            }
            // Applied in every case, so the caller's own thread switches immediately.
            CultureInfo.CurrentUICulture = cultureInfo;
            CultureInfo.CurrentCulture = cultureInfo;
            log.DebugFormat("culture changed to {0}", cultureInfo);

            return language;
        }

        /// <summary>
        /// Saves language into DB (if DB user available) and into ClassicSoftwareUserSettings (e.g. idle setup, or the mixer, or when user is not available in DB)
        /// </summary>
        public async Task<ColibriLanguage> SaveUserLanguageAsync(ColibriLanguage language, CancellationToken cancellationToken = default)
        {
            var user = await CurrentDbUserAsync(cancellationToken).ConfigureAwait(false);

            if (user is not null)
            {
                var rowsMod = await SaveLanguageInDbAsync(language, user, cancellationToken).ConfigureAwait(false);
                log.DebugFormat("SaveUserLanguageAsync saved rows: {0}", rowsMod);
            }
            else
                log.DebugFormat("SaveUserLanguageAsync no DB user (yet) -> couldn't save langCode '{0}' into DB", language);

            // The settings file is written only outside the web case, whether or not a database
            // user was found; a null userSettings skips the write without error.
            if (!appType.IsWebCase)
            {
                userSettings?.SetLanguageCodeAndSave(language);
                log.DebugFormat("SaveUserLanguageAsync iso639Code: {0} - data written to file.", language);
            }

            return language;
        }
    }
}
