/*
 * Adds enum-typed and default-aware getters to the generated UnitsRow for read-only consumers.
 * Null columns fall back to Volume, a fraction of 1.0 or false.
 */
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob
{
	public partial class FormulationParametersDS
	{
        public partial class UnitsRow : IFormulationParametersUnitsReadonly
        {
			/// <summary>
			/// The RoundingType property already returns 0 for a null column, so this cast yields
			/// the member with code 0.
			/// </summary>
			public FormulationUnitRoundingType GetRoundingType()
			{
				return (FormulationUnitRoundingType)RoundingType;
			}

			public FORMULATION_TYPE GetUnitType()
			{
				// Null reads as Volume, the same value GetInitializedUnitValues fills in.
				return IsUnitTypeNull() ? FORMULATION_TYPE.Volume : (FORMULATION_TYPE)UnitType;
			}

            public double GetFraction1OrDefault()
            {
                // An unset fraction reads as 1.0.
                return IsFraction1Null() ? 1.0 : Fraction1;
            }

            public bool GetShowIfZero1OrDefault()
            {
                // An unset show-if-zero flag reads as false.
                return !IsShow1IfZeroNull() && Show1IfZero;
            }

            public double GetFraction2OrDefault()
            {
                return IsFraction2Null() ? 1.0 : Fraction2;
            }

            public bool GetShowIfZero2OrDefault()
            {
                return !IsShow2IfZeroNull() && Show2IfZero;
            }

            public double GetFraction3OrDefault()
            {
                return IsFraction3Null() ? 1.0 : Fraction3;
            }

            public bool GetShowIfZero3OrDefault()
            {
                return !IsShow3IfZeroNull() && Show3IfZero;
            }
		}
	}
}
