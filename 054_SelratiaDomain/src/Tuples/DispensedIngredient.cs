/*
 * Holds a nullable product code and a dispensed amount, both freely settable.
 */
namespace Selratia.Domain.Tuples
{
    public class DispensedIngredient
    {
        public string? ProductCode { get; set; }

        public double Amount { get; set; }
    }
}
