/*
 * Holds the assessment settings: a minimum number of averages, a search-mode flag, a collection
 * oid for pushing standards, a color quality template oid, and a destination-path override and a
 * path-schema override for each of standards, color quality and recipes. Every value is stored
 * exactly as passed.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentSettings : IAssessmentSettings
    {
        /// <summary>
        /// There are ten positional parameters, and six of them are strings in destination/schema
        /// pairs, so swapped arguments compile silently. Named arguments keep them straight. The
        /// parameter oidOfCollectionForStandardPush is exposed as CollectionOidForStandardPush.
        /// </summary>
        public AssessmentSettings(int? minimumNumberOfAverages, bool useSearchMode, Guid oidOfCollectionForStandardPush, string standardSaveDestinationPathOverride, string standardSavePathSchemaOverride, Guid colorQualityTemplateOid, string colorQualitySaveDestinationPathOverride, string colorQualitySavePathSchemaOverride, string recipeSaveDestinationPathOverride, string recipeSavePathSchemaOverride)
        {
            MinimumNumberOfAverages = minimumNumberOfAverages;
            UseSearchMode = useSearchMode;
            CollectionOidForStandardPush = oidOfCollectionForStandardPush;
            StandardSaveDestinationPathOverride = standardSaveDestinationPathOverride;
            StandardSavePathSchemaOverride = standardSavePathSchemaOverride;
            ColorQualityTemplateOid = colorQualityTemplateOid;
            ColorQualitySaveDestinationPathOverride = colorQualitySaveDestinationPathOverride;
            ColorQualitySavePathSchemaOverride = colorQualitySavePathSchemaOverride;
            RecipeSaveDestinationPathOverride = recipeSaveDestinationPathOverride;
            RecipeSavePathSchemaOverride = recipeSavePathSchemaOverride;
        }

        /// <summary>
        /// Null is allowed, and no range is enforced, so zero or a negative count is stored
        /// unchanged.
        /// </summary>
        public int? MinimumNumberOfAverages { get; }
        public bool UseSearchMode { get; }
        public Guid CollectionOidForStandardPush { get; }
        /// <summary>
        /// All six override strings may be null. Nothing here checks path syntax or that a schema
        /// and its destination are set together.
        /// </summary>
        public string StandardSaveDestinationPathOverride { get; }
        public string StandardSavePathSchemaOverride { get; }
        public Guid ColorQualityTemplateOid { get; }
        public string ColorQualitySaveDestinationPathOverride { get; }
        public string ColorQualitySavePathSchemaOverride { get; }
        public string RecipeSaveDestinationPathOverride { get; }
        public string RecipeSavePathSchemaOverride { get; }
    }
}
