using Selratia.Biz.Interfaces;

namespace Selratia.Services.Enumerations
{
	/// <summary>
	/// Weight unit given as a factor to kilograms: kg = 1, g = 0.001.
	/// </summary>
	public class MeasurementUnit : IMeasurementUnit
	{
		#region Static Fields

		/// <summary>
		/// IMeasurementUnit kilogram.
		/// </summary>
		public static MeasurementUnit kg = new MeasurementUnit("kg", 1);
		/// <summary>
		/// IMeasurementUnit gram.
		/// </summary>
		public static MeasurementUnit g = new MeasurementUnit("g", 0.001m);

		/// <summary>
		/// IMeasurementUnit kilogram, keept for compatibility reasons only.
		/// </summary>
		public static MeasurementUnit KG = new MeasurementUnit("KG", 1);
		/// <summary>
		/// IMeasurementUnit gram, keept for compatibility reasons only.
		/// </summary>
		public static MeasurementUnit G = new MeasurementUnit("G", 0.001m);
		#endregion

		#region Static Members
		/// <summary>
		/// kg is listed before KG and g before G, and symbol matching is case-sensitive, so "kg"
		/// and "KG" each find their own entry with the same factor.
		/// </summary>
		public static readonly IMeasurementUnit[] Units = new IMeasurementUnit[] { kg, g, G, KG };

		/// <summary>
		/// Holds the same units as Units.
		/// </summary>
		public static readonly IMeasurementUnit[] UnitsWeight = new IMeasurementUnit[] { kg, g, G, KG };
        #endregion

        #region Instance Members
        private readonly string symbol;
        private readonly decimal factorSi;
        #endregion

        #region Methods
        /// <summary>
        /// Hidden constructor
        /// </summary>
        private MeasurementUnit(string symbol, decimal factorSi)
        {
            this.symbol = symbol;
            this.factorSi = factorSi;
        }

        /// <summary>
        /// Find an IMeasurementUnit by its symbol.
        /// </summary>
        /// <param name="symbol">the symbol to search for</param>
        /// <returns>the found IMeasurementUnit</returns>
        public static IMeasurementUnit GetUnit(string symbol)
        {
            // Exact ordinal match: " kg" or "Kg" finds nothing and yields null.
            foreach (IMeasurementUnit unit in Units)
            {
                if (unit.Symbol == symbol)
                {
                    return unit;
                }
            }
            // Callers must handle null; ToSi dereferences it without a check.
            return null;
        }

        /// <summary>
        /// Convert any value in any IMeasurementUnit to the target IMeasurementUnit.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="symbol">The IMeasurementUnit of the value.</param>
        /// <param name="targetUnit">The IMeasurementUnit to convert to.</param>
        /// <returns></returns>
        public static decimal Convert(decimal value, string symbol, IMeasurementUnit targetUnit, 
            bool emptyUnitsFallbackToIdentity = false)
        {
            // The fallback only applies when the flag is set. Without it, a null target or an
            // unknown symbol throws, and a zero factor throws DivideByZeroException.
            if ((targetUnit is null || string.IsNullOrWhiteSpace(symbol) || targetUnit.FactorSi == 0) &&
            emptyUnitsFallbackToIdentity)
                return value;
            
            // Example: 2500 g to kg is 2500 * 0.001 / 1 = 2.5.
            return ToSi(value, symbol) / targetUnit.FactorSi;
        }

        /// <summary>
        /// Convert any value in any IMeasurementUnit to the target IMeasurementUnit.
        /// </summary>
        /// <param name="valueUnit">the value</param>
        /// <param name="targetUnit">the targetUnit</param>
        public static decimal Convert(decimal value, MeasurementUnit valueUnit, MeasurementUnit targetUnit)
        {
            // No null check; both units must be set. Example: 3 kg to g is 3 * 1 / 0.001 = 3000.
            return value * valueUnit.FactorSi / targetUnit.FactorSi;
        }

        /// <summary>
        /// Convert value in any unit to SI unit.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="symbol">The symbol of the IMeasurementUnit to be converted into the Si IMeasurementUnit.</param>
        /// <returns></returns>
        public static decimal ToSi(decimal value, string symbol)
        {
            // Throws NullReferenceException when the symbol is unknown or empty.
            return value * GetUnit(symbol).FactorSi;
        }
        #endregion

        #region Getter / Setter

        /// <summary>
        /// Gets the symbol.
        /// </summary>
        /// <value>
        /// The symbol.
        /// </value>
        public string Symbol
        {
            get { return symbol; }
        }

        /// <summary>
        /// Gets the factor si.
        /// </summary>
        /// <value>
        /// The factor si.
        /// </value>
        public decimal FactorSi
        {
            get { return factorSi; }
        }


        #endregion
    }
}
