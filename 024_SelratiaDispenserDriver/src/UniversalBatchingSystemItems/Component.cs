/*
 * Holds one batch component: its identifier, description and part quantity.
 */
namespace Selratia.Dispenser.Driver.UniversalBatchingSystemItems
{
    public class Component
    {
        public string Id { get; set; }
        public string Info { get; set; }
        public double PartQuantity { get; set; }

        /// <summary>
        /// Three spaces, then five decimals with no grouping, e.g. 1234.5 gives "   1234.50000".
        /// </summary>
        public string PartQuantityString => "   " + PartQuantity.ToString("N5", UniversalBatchingSystemRecipe.NumberFormatInfo);
    }
}
