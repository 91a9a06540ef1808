/*
 * Builds the culture for a user from the language claim on their principal, falling back to the
 * application's default language when the claim is empty.
 */
using System.Globalization;
using System.Security.Claims;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;

namespace Selratia.Services.Culture;

public class CultureInfoFactory : ICultureInfoFactory
{
    private readonly IColibriLoggerSingleton logger;

    public CultureInfoFactory(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    public CultureInfo Create(ClaimsPrincipal principal)
    {
        string languageCode = principal.GetClaimValueSecure("http://cyvavo.com/claims/language");
        if (!string.IsNullOrEmpty(languageCode))
        {
            // The claim value is used as a culture name; .NET throws CultureNotFoundException for
            // a name it does not recognise.
            return new CultureInfo(languageCode);
        }

        ColibriLanguage colibriDefaultLanguage = ColibriLanguage.Default();
        logger.DebugFormat("Could not find a language code for this user, will use {0}.", colibriDefaultLanguage);
        return colibriDefaultLanguage.GetCultureInfo();
    }
}
