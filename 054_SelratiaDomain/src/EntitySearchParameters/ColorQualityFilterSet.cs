/*
 * Holds the search criteria for color quality records: date bounds, optional Lab and DeltaE
 * values, sets of ids and enum values, key/value property maps, a row cap and a sort order. Every
 * collection starts null and is created by the first Add call that needs it, so null means the
 * criterion was never given. The set-based Add methods merge values and skip duplicates. The
 * dictionary-based Add methods throw on a key that is already present. Constructors pass either a
 * single id or a collection of ids to the base filter set.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Filter;
using System;
using System.Collections.Generic;

// ReSharper disable InconsistentNaming
namespace Selratia.Domain.EntitySearchParameters
{
    public class ColorQualityFilterSet : HasUserGroupFolderPkFilterSet, ILabFilterSet
    {
        /// <summary>
        /// Backing field for MeasurementPropertyTypeIdValues; it stays null until it is assigned or
        /// AddMeasurementPropertyTypeIdValues is called.
        /// </summary>
        private Dictionary<string, string> measurementPropertyTypeIdValues;
        private int? maxJobSequences;
        private Dictionary<string, string> propertyTypeIdValues;

        [ModelProperty(PropertyAlias = "ExclSa")]
        public bool ExcludeSamples { get; set; }

        [ModelProperty(PropertyAlias = "MePtIv")]
        public Dictionary<string, string> MeasurementPropertyTypeIdValues
        {
            get { return measurementPropertyTypeIdValues; }
            set { measurementPropertyTypeIdValues = value; }
        }

        [ModelProperty(PropertyAlias = "MaxJobSeq")]
        public int? MaxJobSequences
        {
            get { return maxJobSequences; }
            set { maxJobSequences = value; }
        }

        /// <summary>
        /// Each of L, a, b and DeltaE is nullable, so a value left unset stays distinct from 0.0.
        /// </summary>
        [ModelProperty(PropertyAlias = "L")] public double? L { get; set; }

        [ModelProperty(PropertyAlias = "a")] public double? a { get; set; }

        [ModelProperty(PropertyAlias = "b")] public double? b { get; set; }

        [ModelProperty(PropertyAlias = "dE")] public double? DeltaE { get; set; }

        [ModelProperty(PropertyAlias = "PrVa")]
        public Dictionary<string, string> PropertyTypeIdValues
        {
            get { return propertyTypeIdValues; }
            set { propertyTypeIdValues = value; }
        }

        /// <summary>
        /// The map is created on the first call. Dictionary.Add throws ArgumentException for a key
        /// that is already present, so adding the same property id twice fails rather than
        /// replacing the value.
        /// </summary>
        public void AddPropertyTypeIdValue(string key, string value)
        {
            propertyTypeIdValues ??= new Dictionary<string, string>();
            propertyTypeIdValues.Add(key, value);
        }

        /// <summary>
        /// A null argument returns before the map is created, so the map stays null if nothing was
        /// added earlier. Entries are copied one at a time, so a duplicate key throws partway
        /// through, and the keys copied before it stay in the map.
        /// </summary>
        public void AddPropertyTypeIdValue(Dictionary<string, string> propertyTypeIdValuesDict)
        {
            if (propertyTypeIdValuesDict == null) return;
            propertyTypeIdValues ??= new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> d in propertyTypeIdValuesDict)
            {
                propertyTypeIdValues.Add(d.Key, d.Value);
            }
        }

        [ModelProperty(PropertyAlias = "QuSe")]
        public bool QuickSearch { get; set; }

        [ModelProperty(PropertyAlias = "BuId")]
        public HashSet<string> BusinessIds { get; set; }

        [ModelProperty(PropertyAlias = "CoQuReTeOi")]
        public HashSet<Guid> ColorQualityReportTemplateOids { get; set; }

        /// <summary>
        /// HashSet.Add ignores an id that is already present, so repeated calls are harmless.
        /// </summary>
        public void AddBusinessIds(string businessId)
        {
            BusinessIds ??= new HashSet<string>();
            BusinessIds.Add(businessId);
        }

        /// <summary>
        /// UnionWith merges the sequence into the set and drops duplicates. A null sequence throws
        /// ArgumentNullException after the empty set has already been created.
        /// </summary>
        public void AddBusinessIds(IEnumerable<string> businessIdsToAdd)
        {
            BusinessIds ??= new HashSet<string>();
            BusinessIds.UnionWith(businessIdsToAdd);
        }

        public void AddColorQualityReportTemplateOids(Guid colorQualityReportTemplateOid)
        {
            ColorQualityReportTemplateOids ??= new HashSet<Guid>();
            ColorQualityReportTemplateOids.Add(colorQualityReportTemplateOid);
        }

        public void AddColorQualityReportTemplateOids(IEnumerable<Guid> colorQualityReportTemplateOidsToAdd)
        {
            ColorQualityReportTemplateOids ??= new HashSet<Guid>();
            ColorQualityReportTemplateOids.UnionWith(colorQualityReportTemplateOidsToAdd);
        }
        

        /// <summary>
        /// All criteria keep their defaults here: collections and nullable values are null, flags
        /// are false, and the sort enums take their zero values.
        /// </summary>
        public ColorQualityFilterSet()
        {
        }
        
        public ColorQualityFilterSet(Guid id) : base(id) { }
        public ColorQualityFilterSet(IEnumerable<Guid> oids) : base(oids) { }

        [ModelProperty(PropertyAlias = "MDA")]
        public DateTime? ModificationDateAfter { get; set; }

        [ModelProperty(PropertyAlias = "MDB")]
        public DateTime? ModificationDateBefore { get; set; }

        [ModelProperty(PropertyAlias = "CrDaAf")]
        public DateTime? CreationDateAfter { get; set; }

        [ModelProperty(PropertyAlias = "CrDaBe")]
        public DateTime? CreationDateBefore { get; set; }

        [ModelProperty(PropertyAlias = "SkOi")]
        public HashSet<Guid> SkuOids { get; set; }

        [ModelProperty(PropertyAlias = "OrStOi")]
        public HashSet<Guid> OriginalColorStandardOids { get; set; }

        /// <summary>
        /// SortKey and SortDirection carry no ModelProperty alias, unlike the criteria around them.
        /// </summary>
        public ColorQualitySortingKeyEnum SortKey { get; set; }

        public SortingDirectionEnum SortDirection { get; set; }

        /// <summary>
        /// Follows the same rules as AddPropertyTypeIdValue: the map is created on first use, and a
        /// key that is already present throws.
        /// </summary>
        public void AddMeasurementPropertyTypeIdValues(string key, string value)
        {
            measurementPropertyTypeIdValues ??= new Dictionary<string, string>();
            measurementPropertyTypeIdValues.Add(key, value);
        }

        /// <summary>
        /// A null argument is ignored. A duplicate key throws after the earlier entries have
        /// already been copied.
        /// </summary>
        public void AddMeasurementPropertyTypeIdValues(Dictionary<string, string> measurementPropertyTypeIdValuesDict)
        {
            if (measurementPropertyTypeIdValuesDict == null) return;
            measurementPropertyTypeIdValues ??= new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> d in measurementPropertyTypeIdValuesDict)
            {
                measurementPropertyTypeIdValues.Add(d.Key, d.Value);
            }
        }

        [ModelProperty(PropertyAlias = "JoSts")]
        public HashSet<JobStatusTypeEnum> ColorQualityJobStatuses { get; set; }

        /// <summary>
        /// This and the following Add methods share one pattern: create the set if it is null, then
        /// UnionWith. Duplicates are skipped, and a null argument throws.
        /// </summary>
        public void AddSkuOids(IEnumerable<Guid> skuOids)
        {
            SkuOids ??= new HashSet<Guid>();
            SkuOids.UnionWith(skuOids);
        }

        public void AddOriginalColorStandardOids(IEnumerable<Guid> originalStandardOids)
        {
            OriginalColorStandardOids ??= new HashSet<Guid>();
            OriginalColorStandardOids.UnionWith(originalStandardOids);
        }

        [ModelProperty(PropertyAlias = "AstGrps")]
        public HashSet<AssessmentGroupTypeEnum> AssessmentGroupTypes { get; set; }

        public void AddColorQualityJobStatuses(IEnumerable<JobStatusTypeEnum> colorQualityJobStatuses)
        {
            ColorQualityJobStatuses ??= new HashSet<JobStatusTypeEnum>();
            ColorQualityJobStatuses.UnionWith(colorQualityJobStatuses);
        }

        public void AddAssessmentGroupTypes(IEnumerable<AssessmentGroupTypeEnum> assessmentGroupTypes)
        {
            AssessmentGroupTypes ??= new HashSet<AssessmentGroupTypeEnum>();
            AssessmentGroupTypes.UnionWith(assessmentGroupTypes);
        }
    }
}
