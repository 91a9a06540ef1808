/*
 * Turns Accept-Language header values into a flat list of language tags, dropping any parameter
 * after ';' and the surrounding spaces.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace ObriLin.Web.Globalization
{
    public class LocaleRetriever
    {
        public static List<string> GetAcceptedLanguages(string acceptLanguages)
        {
            return GetAcceptedLanguages(new List<string>() {acceptLanguages});
        }

        public static List<string> GetAcceptedLanguages(HttpRequest request)
        {
            IEnumerable<string> acceptLanguageValues = request?.Headers["Accept-Language"];

            return GetAcceptedLanguages( acceptLanguageValues );
        }

        public static List<string> GetAcceptedLanguages(IEnumerable<string> acceptLanguageValues)
        {
            var result = new List<string>();
            if (acceptLanguageValues != null)
            {
                // For example, "de-DE,de;q=0.9, en;q=0.8" gives de-DE, de, en. The order follows
                // the header, not the q weights.
                foreach (string langs in acceptLanguageValues)
                {
                    string[] acceptLanguages = langs.Split(',');
                    foreach (var acceptLanguage in acceptLanguages)
                    {
                        result.Add(acceptLanguage.Split(';').First().Trim());
                    }
                }
            }
            else
            {
                // Only a null value set, such as one from a null request, yields en-US. A request
                // that lacks the header gives an empty list.
                result.Add("en-US");
            }

            return result;
        }
    }
}
