/*
 * Holds search post-processing settings as a change-notifying model: a typed ink film thickness
 * plus a string-keyed bag of other values used through the indexer.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Search
{
    public class SearchPostProcessingConfiguration : ModelBase
    {
        private readonly Dictionary<string, object> properties = new();

        private double? inkFilmThickness = null;

        [ModelProperty(PropertyAlias = "InkFilmThickness")]
        public double? InkFilmThickness
        {
            get => inkFilmThickness;
            set => SetValue(ref inkFilmThickness, value);
        }

        public Dictionary<string, object> Properties => properties;

        /// <summary>
        /// A missing key reads as null; writing adds or replaces the entry and raises a change
        /// event named from Properties and the key.
        /// </summary>
        public object this[string propertyName]
        {
            get => properties.TryGetValue(propertyName, out var res) ? res : null;
            set
            {
                properties[propertyName] = value;
                OnPropertyChanged(IndexerPropertyName.CreateIndexerPropertyName(nameof(Properties), propertyName));
            }
        }
    }
}
