/*
 * Loads stored translations for custom property types and their enumeration values and attaches
 * them to those entities as dictionaries keyed by lowercase two-letter language code.
 * TranslateAsync is the entry point: for a null or empty input it only logs the current claims
 * culture and returns false, otherwise it fills the property type labels first and then the labels
 * of every enumeration belonging to those types, and returns true. Both loaders fetch all rows in
 * one repository call, group them by owner key and match each group back to an in-memory entity,
 * skipping groups whose key matches none.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.AppState;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Database;

public class OldCustomPropertyTranslationService : IOldCustomPropertyTranslationService
{
    private readonly ITranslationRepository translationRepository;
    private readonly IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository;
    private readonly IColibriLoggerSingleton logger;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

    public OldCustomPropertyTranslationService(IColibriLoggerSingleton logger, ITranslationRepository translationRepository,
     IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository, 
     IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    {
        this.logger = logger;
        this.translationRepository = translationRepository;
        this.propertyEnumerationTranslationRepository = propertyEnumerationTranslationRepository;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
    }

    public async Task<bool> TranslateAsync(IReadOnlyCollection<PropertyType> propertyTypesToTranslate, CancellationToken cancellationToken)
    {
        // No repository is queried in this case; the false result tells the caller nothing was
        // translated.
        if (propertyTypesToTranslate is null || propertyTypesToTranslate.Count == 0)
        {
            var twoLetterCode = GetCurrentLanguageTwoLetterIsoCode();
            logger.DebugFormat("No translations for custom properties loaded. Current culture is {0}", twoLetterCode);
            return await Task.FromResult(false);
        }

        await SetPropertyTypeTranslationsAsync(propertyTypesToTranslate, cancellationToken).ConfigureAwait(false);
        // Enumerations of all types are flattened into one list so their translations come from a
        // single query; an empty list is handled inside the loader by logging and returning.
        var propertyEnumerations = propertyTypesToTranslate.SelectMany(p => p.PropertyEnumeration).ToList();
        await GetPropertyEnumerationTranslationsAsync(propertyEnumerations, cancellationToken).ConfigureAwait(false);

        return true;
    }

    private string GetCurrentLanguageTwoLetterIsoCode()
    {
        // Falls back to an empty string when no culture or language name is available; it is used
        // only in log messages here.
        return selratiaClaimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault()?.TwoLetterISOLanguageName?.ToLowerInvariant() ??
               "";
    }

    private async Task SetPropertyTypeTranslationsAsync(IReadOnlyCollection<PropertyType> propertyTypesToTranslate,
        CancellationToken cancellationToken)
    {
        var translationFilter = new TranslationFilterSet();
        // All property type ids go into one filter, so the translations for every type arrive in a
        // single call.
        translationFilter.AddPropertyTypeIds(propertyTypesToTranslate.Select(p => p.PropertyTypeId));

        var translationResults = await translationRepository.GetByFilterAsync(translationFilter, cancellationToken)
            .ConfigureAwait(false);
        // Groups are keyed by TranslationKey, which is compared with PropertyTypeId below, so a
        // type only gets labels when these two values are equal.
        var translationTreeList = translationResults.GroupBy(i => i.TranslationKey);

        foreach (var grouping in translationTreeList)
        {
            var dict = new Dictionary<string, string>();

            // This is a linear search per group, and groups with no matching type are ignored
            // without a log entry.
            var pt = propertyTypesToTranslate.FirstOrDefault(p => p.PropertyTypeId == grouping.Key);
            if (pt is not null)
            {
                foreach (var translation in grouping)
                {
                    // The CultureInfo constructor throws for a code it does not know, and that
                    // exception leaves TranslateAsync. Region codes collapse to one key: "de-DE"
                    // and "de-AT" both become "de", and the later row overwrites the earlier one.
                    var cultureInfo = new CultureInfo(translation.LanguageCode);
                    dict[cultureInfo.TwoLetterISOLanguageName.ToLowerInvariant()] = translation.TranslationText;
                }

                // Each matched type receives a fresh dictionary holding only the languages found
                // in its group.
                pt.SetTranslatedLabels(dict);
                logger.DebugFormat("{0} translations for custom property types successfully loaded. Culture {1}", grouping.Count(),
                    grouping.Key);
            }
        }
    }

    private async Task GetPropertyEnumerationTranslationsAsync(ICollection<PropertyEnumeration> propertyEnumerations,
        CancellationToken cancellationToken)
    {
        if (propertyEnumerations is null || propertyEnumerations.Count == 0)
        {
            var twoLetterCode = GetCurrentLanguageTwoLetterIsoCode();
            logger.DebugFormat("No translations for custom property enumerations loaded. Current culture is {0}", twoLetterCode);
            return;
        }

        var oids = propertyEnumerations.Select(p => p.Oid).ToList();
        // Rows are grouped by PropertyEnumerationOid and matched to enumerations by Oid.
        var translationTreeList = (await propertyEnumerationTranslationRepository.GetByOidsAsync(oids, cancellationToken))
            .GroupBy(i => i.PropertyEnumerationOid);

        foreach (var grouping in translationTreeList)
        {
            var dict = new Dictionary<string, string>();

            var pe = propertyEnumerations.FirstOrDefault(p => p.Oid == grouping.Key);
            if (pe is not null)
            {
                foreach (var translation in grouping)
                {
                    // Same language-key rule as for property types: unknown codes throw and region
                    // variants share one key, last row winning.
                    var cultureInfo = new CultureInfo(translation.LanguageCode);
                    dict[cultureInfo.TwoLetterISOLanguageName.ToLowerInvariant()] = translation.TranslationText;
                }

                pe.SetTranslatedLabels(dict);
                logger.DebugFormat("{0} translations for custom property enumeration {1} successfully loaded.", grouping.Count(),
                    grouping.Key);
            }
        }
    }
}
