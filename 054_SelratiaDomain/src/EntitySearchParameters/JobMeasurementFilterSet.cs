/*
 * Extends the job measurement key filter with a lazily created set of abstract job sequence keys
 * and a string-to-string map of property type ids. The set grows through UnionWith and ignores
 * repeats. The map is filled with Dictionary.Add, so each key may appear only once.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobMeasurementFilterSet : JobMeasurementPkFilterSet
    {
        private HashSet<Guid> abstractJobSequenceKeys;

        private Dictionary<string, string> propertyTypeIds;

        /// <summary>
        /// Default constructor
        /// </summary>
        public JobMeasurementFilterSet()
        {
        }

        public JobMeasurementFilterSet(Guid id) : base(id)
        {
        }

        public JobMeasurementFilterSet(IEnumerable<Guid> jobMeasurementOids) : base(jobMeasurementOids)
        {
        }

        [ModelPropertyAttribute(PropertyAlias = "AbJoSe")]
        public HashSet<Guid> AbstractJobSequenceKeys
        {
            get => abstractJobSequenceKeys;
            set => abstractJobSequenceKeys = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "PrTyId")]
        public Dictionary<string, string> PropertyTypeIds
        {
            get => propertyTypeIds;
            set => propertyTypeIds = value;
        }

        /// <summary>
        /// Creates the set through the property setter, then delegates to the sequence overload,
        /// whose own null check finds the set already present.
        /// </summary>
        public void AddAbstractJobSequenceKey(Guid oid)
        {
            if (abstractJobSequenceKeys == null)
            {
                AbstractJobSequenceKeys = new HashSet<Guid>();
            }

            AddAbstractJobSequenceKeys(new[] {oid});
        }

        public void AddAbstractJobSequenceKeys(IEnumerable<Guid> oids)
        {
            if (abstractJobSequenceKeys == null)
            {
                AbstractJobSequenceKeys = new HashSet<Guid>();
            }

            AbstractJobSequenceKeys.UnionWith(oids);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the key is already present and
        /// ArgumentNullException for a null key. So AddPropertyTypeIds("x", "1") followed by ("x",
        /// "2") fails on the second call.
        /// </summary>
        public void AddPropertyTypeIds(string key, string value)
        {
            if (propertyTypeIds == null)
            {
                propertyTypeIds = new Dictionary<string, string>();
            }
            propertyTypeIds.Add(key, value);
        }

        /// <summary>
        /// A null map is ignored. Pairs are copied one by one, so a duplicate key throws partway
        /// through and the pairs copied before it stay.
        /// </summary>
        public void AddPropertyTypeIds(Dictionary<string, string> propertyTypeIdValuesDict)
        {
            if (propertyTypeIdValuesDict == null)
            {
                return;
            }
            
            if (propertyTypeIds == null)
            {
                propertyTypeIds = new Dictionary<string, string>();
            }

            foreach (KeyValuePair<String,String> keyValue in propertyTypeIdValuesDict)
            {
                propertyTypeIds.Add(keyValue.Key, keyValue.Value);
            }
        }
    }
}
