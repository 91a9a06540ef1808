/*
 * Model linking a leftover Guid and an ingredient Guid with an amount, all written through
 * SetValue; the three Get methods return the same values as the properties.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    public class LeftoverIngredient : ModelBase, IReadOnlyLeftoverIngredient
    {
        [ModelProperty(PropertyAlias = "LeOi")]
        public Guid LeftoversOid { get => leftoversOid; set => SetValue(ref leftoversOid, value); }

        [ModelProperty(PropertyAlias = "IngOi")]
        public Guid IngredientOid { get => ingredientOid; set => SetValue(ref ingredientOid, value); }

        [ModelProperty(PropertyAlias = "Am")]
        public double Amount { get => amount; set => SetValue(ref amount, value); }

        private Guid leftoversOid;
        private Guid ingredientOid;
        private double amount;

        /// <summary>
        /// Plain getters over the properties, with no validation or conversion.
        /// </summary>
        public Guid GetLeftoversOid()
        {
            return LeftoversOid;
        }
        
        public Guid GetIngredientOid()
        {
            return IngredientOid;
        }

        public double GetAmount()
        {
            return Amount;
        }
    }
}
