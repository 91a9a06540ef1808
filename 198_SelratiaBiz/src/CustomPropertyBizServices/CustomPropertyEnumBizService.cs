/*
 * Searches the enumeration values of one cached custom property type for a text. It returns up to
 * a given number of values whose display label or property value contains that text, ignoring
 * case. Empty input, a limit below one, an unknown type or a type without enumerations all give an
 * empty list after a debug or warning log.
 */
#region Usings

using System.Linq;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

#endregion

namespace Selratia.Biz.CustomPropertyBizServices;

public class CustomPropertyEnumBizService : ICustomPropertyEnumBizService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IPropertyTypeCache propertyTypeCache;

    public CustomPropertyEnumBizService(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache)
    {
        this.logger = logger;
        this.propertyTypeCache = propertyTypeCache;
    }

    public async Task<IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel>>
        SearchLookupEnumValuesAsync(
            string? propertyTypeId,
            string? propertyEnumerationSearchText,
            int maxResults,
            CancellationToken ct)
    {
        // The guards run in this order, so an empty search text returns before the type ID or the
        // limit is checked.
        if (string.IsNullOrEmpty(propertyEnumerationSearchText))
        {
            logger.Debug("We are not searching for anything.");
            return [];
        }

        if (string.IsNullOrEmpty(propertyTypeId))
        {
            logger.WarnFormat(
                "No property type ID given for search of '{0}' - " +
                "cannot search for anything.", propertyEnumerationSearchText!);
            return [];
        }

        if (maxResults < 1)
        {
            logger.Warn("Max results.");
            return [];
        }

        var searchText = propertyEnumerationSearchText;

        // The type ID is compared ordinally and case-sensitively, and SingleOrDefault throws if
        // two cached types share that ID.
        var propertyType = (await propertyTypeCache.GetAllAsync(ct))
            .SingleOrDefault(i => i.PropertyTypeId == propertyTypeId);

        if (propertyType == null)
        {
            logger.WarnFormat(
                "Could not find type '{0}' - cannot search for anything.",
                propertyTypeId);
            return [];
        }

        var enumerations = propertyType.PropertyEnumerations ?? [];

        if (enumerations.Count == 0)
        {
            logger.WarnFormat(
                "Type '{0}' has no enumerations - cannot search for anything.",
                propertyTypeId);
            return [];
        }

        // For example, the text "red" matches a label "Dark Red" or a value "RED_01". A null
        // PropertyValue counts as empty, so such an entry can match only through its label. Take
        // keeps the enumerations in their stored order and stops at maxResults.
        var filteredEnumerations = enumerations
            .Where(i =>
                   i.DisplayLabel().IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase)
                   >= 0 ||
                   (i.PropertyValue ?? "").IndexOf(searchText,
                                                   StringComparison
                                                       .InvariantCultureIgnoreCase) >= 0)
            .Take(maxResults)
            .ToList();

        return filteredEnumerations;
    }
}
