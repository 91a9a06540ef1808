/*
 * Plain data classes for one import format. Bases and colorants carry a code, a description and a
 * specific weight, and cans carry a code, a description and a capacity. Formulas name a product, a
 * collection, three keys and a base with its quantity. All of them derive from ModelBase and hold
 * no logic. A formula keeps up to ten colorants as numbered slots rather than as a list, so code
 * that reads it must walk Colorant1 to Colorant10 together with the matching Quantity property.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.Hero
{
    public class HeroBase : ModelBase
    {
        #region Properties

        public string Code { get; set; }

        public string Description { get; set; }

        public double SpecificWeight { get; set; }

        #endregion
    }

    public class HeroCan : ModelBase
    {
        #region Properties

        public string Code { get; set; }

        public string Description { get; set; }

        public double Capacity { get; set; }

        #endregion
    }

    public class HeroColorant : ModelBase
    {
        #region Properties

        public string Code { get; set; }

        public string Description { get; set; }

        public double SpecificWeight { get; set; }

        /// <summary>
        /// R, G and B are separate ints kept beside the Color string; nothing in this class ties
        /// them together or limits their range.
        /// </summary>
        public int R { get; set; }

        public int G { get; set; }

        public int B { get; set; }

        public string Color { get; set; }

        #endregion
    }

    public class HeroFormula : ModelBase
    {
        #region Properties

        public string Product { get; set; }

        public string Collection { get; set; }

        public string Key1 { get; set; }

        public string Key2 { get; set; }

        public string Key3 { get; set; }

        public string Base { get; set; }

        public double BaseQuantity { get; set; }

        /// <summary>
        /// Each ColorantN pairs with the QuantityN that follows it, for N from 1 to 10; nothing in
        /// this class links a pair or marks a slot as unused.
        /// </summary>
        public string Colorant1 { get; set; }

        public double Quantity1 { get; set; }

        public string Colorant2 { get; set; }

        public double Quantity2 { get; set; }

        public string Colorant3 { get; set; }

        public double Quantity3 { get; set; }

        public string Colorant4 { get; set; }

        public double Quantity4 { get; set; }

        public string Colorant5 { get; set; }

        public double Quantity5 { get; set; }

        public string Colorant6 { get; set; }

        public double Quantity6 { get; set; }

        public string Colorant7 { get; set; }

        public double Quantity7 { get; set; }

        public string Colorant8 { get; set; }

        public double Quantity8 { get; set; }

        public string Colorant9 { get; set; }

        public double Quantity9 { get; set; }

        public string Colorant10 { get; set; }

        public double Quantity10 { get; set; }

        /// <summary>
        /// As on HeroColorant, R, G, B and Color are independent values with no check between them.
        /// </summary>
        public int R { get; set; }

        public int G { get; set; }

        public int B { get; set; }

        public string Color { get; set; }

        public string Note1 { get; set; }

        public string Note2 { get; set; }

        public string Note3 { get; set; }

        #endregion
    }
}
