using System;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// One recipe ingredient on the weighing screen: its colour preview, name, target amount and
    /// the amount weighed (both in the dosage unit). The grid shows the properties as columns; the
    /// ingredient OID is a method so it is not shown, and the driver uses it to write the weighed
    /// amount back into the recipe.
    /// </summary>
    public class DispenseIngredientData
    {
        private readonly Guid oid;

        public DispenseIngredientData(Guid ingredientOid)
        {
            oid = ingredientOid;
        }

        public Guid Oid()
        {
            return oid;
        }

        public string ColorPreview { get; set; }

        public string IngredientName { get; set; }

        public double TargetAmount { get; set; }

        public double ActualAmount { get; set; }
    }
}
