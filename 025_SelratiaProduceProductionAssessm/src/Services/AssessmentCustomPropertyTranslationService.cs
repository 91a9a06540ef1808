/*
 * Translates assessment search results by rebuilding each custom property with the display label
 * and enumeration items of the cached property type that has the same id. The cache is read once
 * per call and turned into two lookups. Then every property of every result is copied into new
 * property and result objects, in input order. Where the cache has no entry, a property keeps its
 * own name and items. Any failure during translation is logged and rethrown.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
    public class AssessmentCustomPropertyTranslationService : IAssessmentCustomPropertyTranslationService
    {
        private readonly IPropertyTypeCache propertyTypeCache;
        private readonly IColibriLoggerSingleton logger;

        public AssessmentCustomPropertyTranslationService(
            IPropertyTypeCache propertyTypeCache,
            IColibriLoggerSingleton logger)
        {
            this.propertyTypeCache = propertyTypeCache;
            this.logger = logger;
        }

        public async Task<IReadOnlyCollection<IAssessmentSearchResult>> TranslateAsync(
            IReadOnlyCollection<IAssessmentSearchResult> assessmentSearchResults,
            CancellationToken ct = default)
        {
            // Filled in the same order as the input, with one new result for each incoming result.
            List<IAssessmentSearchResult> translated = [];

            // Awaited outside the try, so an error from the cache reaches the caller without the
            // log entry written below.
            var propertyTypeReadOnlyModels = await propertyTypeCache.GetAllAsync(ct);

            try
            {
                // Only consider property types that have a valid PropertyTypeId and build a dictionary
                // to avoid exceptions when two property types have the same id (e.g. edge cases in data).
                Dictionary<string, string> displayLabelDictionary = propertyTypeReadOnlyModels
                    .DistinctBy(i => i.PropertyTypeId)
                    .Where(i => i.PropertyTypeId != null)
                    .ToDictionary(j => j.PropertyTypeId!, k => k.DisplayLabel());

                // Only consider PropertyEnumerations where the key (PropertyTypeId) has a valid PropertyTypeId value and build a dictionary
                Dictionary<string, IEnumerable<AssessmentCustomPropertyEnumItem>?> propertyEnumDictionary =
                    propertyTypeReadOnlyModels
                        .DistinctBy(i => i.PropertyTypeId)
                        .Where(i => i.PropertyTypeId != null)
                        .ToDictionary(j => j.PropertyTypeId!,
                            k => k.PropertyEnumerations?.Select(pe =>
                                new AssessmentCustomPropertyEnumItem(pe.PropertyValue ?? "", pe.DisplayLabel())))!;

                // Find for all properties the correct property translation
                foreach (var assessmentSearchResult in assessmentSearchResults)
                {
                    List<IAssessmentCustomProperty> assessmentCustomProperties = [];

                    foreach (var assessmentCustomProperty in assessmentSearchResult.Properties)
                    {
                        // An id absent from the cache falls back to the name the property already
                        // carries.
                        var translatedProperty = displayLabelDictionary.TryGetValue(assessmentCustomProperty.PropertyTypeId, out var translation)
                            ? translation
                            : assessmentCustomProperty.PropertyTypeDisplayName;

                        // A cached type with no enumerations is stored as null, so the property's
                        // own enumeration items are kept instead.
                        var propertyEnumItems =
                            propertyEnumDictionary.TryGetValue(assessmentCustomProperty.PropertyTypeId, out var propertyEnumItem) && propertyEnumItem != null
                                ? propertyEnumItem
                                : assessmentCustomProperty.PropertyEnumItems;

                        var newAssessmentCustomProperty = new AssessmentCustomProperty(
                            assessmentCustomProperty.PropertyTypeId,
                            translatedProperty,
                            assessmentCustomProperty.Value,
                            assessmentCustomProperty.Datatype,
                            assessmentCustomProperty.Mandatory,
                            assessmentCustomProperty.Editable,
                            assessmentCustomProperty.Context,
                            propertyEnumItems);

                        assessmentCustomProperties.Add(newAssessmentCustomProperty);
                    }

                    // Only the id and the rebuilt properties are carried into the new result.
                    var newAssessmentSearchResult = new AssessmentSearchResult(
                        assessmentSearchResult.Id,
                        assessmentCustomProperties);

                    translated.Add(newAssessmentSearchResult);
                }

                return translated;
            }
            catch (Exception e)
            {
                logger.Error("Could not translate properties.", e);
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }
    }
}
