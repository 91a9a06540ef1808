/*
 * Applies a culture to a controller's application model according to the configured
 * CultureStrategy, using locale strings taken from a request, such as those LocaleRetriever
 * returns. TakeFromRequestIfNull sets the first locale that CultureInfo accepts, and only when no
 * culture is set yet. SuggestFromRequest passes the model a callback that builds the list of valid
 * cultures when it runs. None leaves the model unchanged. In both active strategies, locales that
 * CultureInfo rejects are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Threading;

namespace ObriLin.Web.Globalization
{
    public class CultureService
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(CultureService));

        public static void EnsureCulture(IHasWindowModel controller, List<string> languagesFromRequest)
        {
            switch (RamphastosWebConfig.CultureStrategy)
            {
                case Configuration.CultureStrategy.SuggestFromRequest:
                    SuggestCultureFromRequest(controller, languagesFromRequest);
                    break;
                case Configuration.CultureStrategy.TakeFromRequestIfNull:
                    TakeCultureFromRequestIfNull(controller, languagesFromRequest);
                    break;
                case Configuration.CultureStrategy.None:
                    break;
                default:
                    // An enum value outside the three handled cases fails here instead of being
                    // silently ignored.
                    throw new ArgumentOutOfRangeException("CultureStrategy", RamphastosWebConfig.CultureStrategy,
                        "Unknown culture strategy!");
            } //end switch
        }

        private static void TakeCultureFromRequestIfNull(IHasWindowModel controller, List<string> localesFromRequest)
        {
            // An existing culture is left as it is, so this strategy only fills in an unset
            // culture.
            if (controller.WindowModel.ApplicationModel.Culture != null)
                return;

            if (Logger.IsDebugEnabled())
            {
                Logger.Debug("Culture on application model is null. We try to take it from the request.");
            }
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug($"Found '{localesFromRequest.Count}' languages in request.");
            }
            // Locales are tried in request order. For example, if CultureInfo rejects the first
            // entry and the second is de-DE, the first is logged as an error and the culture
            // becomes de-DE.
            foreach (string locale in localesFromRequest)
            {
                try
                {
                    if (Logger.IsDebugEnabled())
                    {
                        Logger.Debug($"Try to create culture info from locale '{locale}' from request.");
                    }
                    var cultureInfo = new CultureInfo(locale);
                    controller.WindowModel.ApplicationModel.Culture = cultureInfo;
                    if (Logger.IsDebugEnabled())
                    {
                        Logger.Debug($"Set culture info '{cultureInfo}' from request on application-model.");
                    }
                    // Stops at the first accepted locale, so later entries are never parsed.
                    break;
                }
                catch (Exception ex)
                {
                    Logger.Error("Error while trying to get language from request.", ex);
                }
            } //end foreach
        }

        private static void SuggestCultureFromRequest(IHasWindowModel controller, List<string> localesFromRequest)
        {
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug($"Found '{localesFromRequest.Count}' languages in request.");
            }

            // Parsing happens only when the callback runs, and is repeated each time it runs;
            // nothing is parsed at this point.
            Func<IList<CultureInfo>> callback = () =>
            {
                // Capacity matches the locale count, but the result is shorter when entries fail
                // and empty if none parse.
                IList<CultureInfo> cultures = new List<CultureInfo>(localesFromRequest.Count);
                foreach (string locale in localesFromRequest)
                {
                    try
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug($"Try to create culture info from locale '{locale}' from request.");
                        }
                        var cultureInfo = new CultureInfo(locale);
                        cultures.Add(cultureInfo);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error while trying to create culture from locale.", ex);
                    }
                }

                return cultures;
            };


            // What happens to the suggested cultures is left to the application model.
            controller.WindowModel.ApplicationModel.OnCultureSuggested(callback);
        }
    }
}
