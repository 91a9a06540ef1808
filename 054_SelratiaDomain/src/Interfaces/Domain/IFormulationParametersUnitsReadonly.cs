using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Domain
{
    /// <summary>
    /// Read-only unit and rounding settings for formulation amounts, with up to three display
    /// parts.
    /// </summary>
    public interface IFormulationParametersUnitsReadonly
    {
        int DecimalsOfLastUnit { get; }

        double RoundOff { get; }

        /// <summary>
        /// Based on setting of Amount1,
        /// Includes any changes by the user.
        /// </summary>
        FormulationUnitRoundingType GetRoundingType();

        /// <summary>
        ///     Based on setting of Amount1
        /// </summary>
        FORMULATION_TYPE GetUnitType();

        /// <summary>
        /// Multiplier applied when converting amounts into this unit.
        /// </summary>
        double UnitFactor { get; }

        string Prefix1 { get; }

        /// <summary>
        /// Each part has a prefix, fraction, suffix and show-if-zero flag; the getters give a
        /// default when the value is unset.
        /// </summary>
        double GetFraction1OrDefault();

        string Suffix1 { get; }

        bool GetShowIfZero1OrDefault();

        string Prefix2 { get; }

        double GetFraction2OrDefault();

        string Suffix2 { get; }

        bool GetShowIfZero2OrDefault();

        string Prefix3 { get; }

        double GetFraction3OrDefault();

        string Suffix3 { get; }

        bool GetShowIfZero3OrDefault();
    }
}
