/*
 * Immutable pair of an existing entity id and a SKU, both set once through the constructor.
 */
using System;

namespace Selratia.ColorHub.Tuples
{
    public class RecipeChange
    {
        public Guid ExistingId { get; }
        
        public string Sku { get; }

        public RecipeChange(Guid existingId, string sku)
        {
            this.ExistingId = existingId;
            this.Sku = sku;
        }
    }
}
