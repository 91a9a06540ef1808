/*
 * Holds constants equal to the initial values in CQUnits, with a single Prefix, Fraction, Suffix
 * and ShowIfZero covering all three numbered groups. Being const, they are copied into calling
 * assemblies at compile time, so a changed value needs those rebuilt.
 */
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Produce.Cq.Entities.Constants
{
    public static class CQUnitsConstants
    {
        public const bool UseDefault = true;
        public const CQFORMULATION_TYPEEnum UnitType = CQFORMULATION_TYPEEnum.Volume;
        public const double UnitFactor = 1.0;
        public const string Prefix = "";
        public const double Fraction = 1.0;
        public const string Suffix = "";
        public const bool ShowIfZero = false;
        public const int DecimalsOfLastUnit = 5;
        public const double RoundOff = 0.1;
        public const CQFormulationUnitRoundingTypeEnum RoundingType = CQFormulationUnitRoundingTypeEnum.DecimalsOnLastUnit;
    }
}
