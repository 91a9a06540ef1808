/*
 * A per-group price row for an ingredient: it ties an ingredient to a SelratiaUserGroup and holds
 * an optional price, concentration factor, item number and item name, plus a navigation back to
 * that group.
 */
using System;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class IngredientUserGroupPrice
    {
        public Guid IngredientUserGroupPriceOid { get; set; }
        public Guid IngredientOid { get; set; }
        public Guid SelratiaUserGroupOid { get; set; }
        public decimal? Price { get; set; }
        public double? ConcentrationFactor { get; set; }
        public string? ItemNumber { get; set; }
        public string? ItemName { get; set; }

        public virtual SelratiaUserGroup SelratiaUserGroupO { get; set; } = null!;
    }
}
