namespace Selratia.Dispenser.Driver.SollatraItems
{
    /// <summary>
    /// One colorant line of a Sollatra recipe (as the Universal Batching System driver's recipe component).
    /// </summary>
    public class Component
    {
        public string Id { get; set; }
        public string Info { get; set; }
        public double PartQuantity { get; set; }

        public string PartQuantityString => "   " + PartQuantity.ToString("N5", SollatraRecipe.NumberFormatInfo);
    }
}
