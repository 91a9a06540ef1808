/*
 * Holds one unit-display setting: a unit type and factor, three numbered groups of prefix,
 * fraction, suffix and show-if-zero, and how the last unit is rounded. Its initial values equal
 * those in CQUnitsConstants, though here the fractions and show-if-zero flags are nullable and may
 * be set to null.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.CustomProperties.Abstractions;

// ReSharper disable InconsistentNaming
#endregion

namespace Selratia.Produce.Cq.Entities.Common
{
    public class CQUnits
    {
        public bool UseDefault { get; set; } = true;
        public CQFORMULATION_TYPEEnum UnitType { get; set; } = CQFORMULATION_TYPEEnum.Volume;
        public double UnitFactor { get; set; } = 1.0;
        public string Prefix1 { get; set; } = "";
        public double? Fraction1 { get; set; } = 1;
        public string Suffix1 { get; set; } = "";
        public bool? ShowIfZero1 { get; set; } = false;

        public string Prefix2 { get; set; } = "";
        public double? Fraction2 { get; set; } = 1;
        public string Suffix2 { get; set; } = "";
        public bool? ShowIfZero2 { get; set; } = false;

        public string Prefix3 { get; set; } = "";
        public double? Fraction3 { get; set; } = 1;
        public string Suffix3 { get; set; } = "";
        public bool? ShowIfZero3 { get; set; } = false;

        public int DecimalsOfLastUnit { get; set; } = 5;
        public double RoundOff { get; set; } = 0.1;
        /// <summary>
        /// Has no initializer, so it starts at zero, DecimalsOnLastUnit, which matches
        /// CQUnitsConstants.RoundingType.
        /// </summary>
        public CQFormulationUnitRoundingTypeEnum RoundingType { get; set; }
        public int? IngredientType { get; set; }
    }
}
