/*
 * Collects colorant set keys and substrate keys as search criteria on top of the inherited
 * FilterSet. Each key set starts null and is created by the first Add call for it. The single-key
 * adders wrap their key in a one-element array and forward to the list adders, which merge through
 * UnionWith, so a repeated key is stored once.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Filter;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class AbsorbencyDefinitionFilterSet : FilterSet
    {
        private HashSet<Guid> colorantSetKeys;
        private HashSet<Guid> substrateKeys;

        [ModelProperty(PropertyAlias = "CoSeKe")]
        public HashSet<Guid> ColorantSetKeys
        {
            get => colorantSetKeys;
            set => colorantSetKeys = value;
        }

        [ModelProperty(PropertyAlias = "SuKe")]
        public HashSet<Guid> SubstrateKeys { get => substrateKeys; set => substrateKeys = value; }

        public void AddColorantSetKey(Guid colorantSetKey)
        {
            AddColorantSetKeys(new[] { colorantSetKey });
        }

        /// <summary>
        /// Merging {A, B} and then {B, C} leaves the three keys A, B and C. A set assigned through
        /// the property is held by reference and grows in place.
        /// </summary>
        public void AddColorantSetKeys(IList<Guid> colorantSetKey)
        {
            if (colorantSetKeys == null)
            {
                colorantSetKeys = new HashSet<Guid>();
            }

            colorantSetKeys.UnionWith(colorantSetKey);
        }

        public void AddSubstrateKey(Guid substrateKey)
        {
            AddSubstrateKeys(new[] { substrateKey });
        }

        public void AddSubstrateKeys(IList<Guid> substrateKey)
        {
            if (substrateKeys == null)
            {
                substrateKeys = new HashSet<Guid>();
            }

            substrateKeys.UnionWith(substrateKey);
        }
    }
}
