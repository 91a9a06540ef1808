/*
 * Collects two sets of strings, property type ids and language codes, each exposed to the model
 * under a short ModelProperty alias. Both sets stay null until one of them is assigned or first
 * added to. Each Add overload creates its set on demand, then adds or unions into it, so duplicate
 * values collapse into one entry.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.EntitySearchParameters
{
    public class TranslationFilterSet : FilterSet
    {
        private HashSet<string> propertyTypeIds;

        [ModelProperty(PropertyAlias = "PrTyId")]
        public HashSet<string> PropertyTypeIds
        {
            // The setter replaces the whole set, and it can also set it back to null.
            get => this.propertyTypeIds;
            set => this.propertyTypeIds = value;
        }

        private HashSet<string> languageCodes;

        [ModelProperty(PropertyAlias = "LaCo")]
        public HashSet<string> LanguageCodes
        {
            get => this.languageCodes;
            set => this.languageCodes = value;
        }

        public void AddPropertyTypeIds(string propertyTypeId)
        {
            if (this.propertyTypeIds == null)
            {
                this.propertyTypeIds = new HashSet<string>();
            }

            this.propertyTypeIds.Add(propertyTypeId);
        }

        /// <summary>
        /// For a HashSet argument, overload resolution picks this version over the IEnumerable one,
        /// but the two behave the same.
        /// </summary>
        public void AddPropertyTypeIds(HashSet<string> propertyTypeIdsToAdd)
        {
            if (this.propertyTypeIds == null)
            {
                this.propertyTypeIds = new HashSet<string>();
            }

            // HashSet.UnionWith throws on a null argument. When that happens, the set has already
            // been created and stays empty.
            this.propertyTypeIds.UnionWith(propertyTypeIdsToAdd);
        }

        public void AddPropertyTypeIds(IEnumerable<string> propertyTypeIdsToAdd)
        {
            if (this.propertyTypeIds == null)
            {
                this.propertyTypeIds = new HashSet<string>();
            }

            this.propertyTypeIds.UnionWith(propertyTypeIdsToAdd);
        }

        public void AddLanguageCodes(string languageCode)
        {
            if (this.languageCodes == null)
            {
                this.languageCodes = new HashSet<string>();
            }

            this.languageCodes.Add(languageCode);
        }

        public void AddLanguageCodes(HashSet<string> languageCodesToAdd)
        {
            if (this.languageCodes == null)
            {
                this.languageCodes = new HashSet<string>();
            }

            this.languageCodes.UnionWith(languageCodesToAdd);
        }

        public void AddLanguageCodes(IEnumerable<string> languageCodesToAdd)
        {
            if (this.languageCodes == null)
            {
                this.languageCodes = new HashSet<string>();
            }

            this.languageCodes.UnionWith(languageCodesToAdd);
        }
    }
}
