/*
 * Converts thickness, amount and density values between units through tables that give how many of
 * each unit make one base unit. The base units are the meter, the kilogram or cubic meter, and the
 * kilogram per cubic meter. A conversion multiplies by the new unit's entry over the old unit's
 * entry. The Dto overloads wrap the converted number with its new unit.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using System.Collections.Generic;

namespace Selratia.Compute.Services;
public static class UnitConverter
{
    /// <summary>
    /// Entries are units per meter: 2 mm to µm uses 1000000/1000 = 1000 and gives 2000 µm. A unit
    /// missing from a table makes the indexer throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<ThicknessUnitEnum, double> UnitToStandardThicknessFactor = new()
    {
        { ThicknessUnitEnum.Micrometer, 1000000 },
        { ThicknessUnitEnum.Millimeter, 1000 },
        { ThicknessUnitEnum.Meter, 1 }
    };

    /// <summary>
    /// Mass units are counted per kilogram and volume units per cubic meter, so both kinds share
    /// the entry 1.
    /// </summary>
    private static readonly Dictionary<AmountUnitEnum, double> UnitToStandardAmountFactor = new()
    {
        { AmountUnitEnum.Kilogram, 1 },
        { AmountUnitEnum.Gram, 1000 },
        { AmountUnitEnum.CubicMeter, 1 },
        { AmountUnitEnum.Liter, 1000 },
        { AmountUnitEnum.Milliliter, 1000000 }
    };

    private static readonly Dictionary<DensityUnitEnum, double> UnitToStandardDensityFactor = new()
    {
        { DensityUnitEnum.KilogramPerCubicMeter, 1 },
        { DensityUnitEnum.KilogramPerLiter, 0.001 }
    };

    public static ThicknessDto ConvertThickness(ThicknessDto thickness, ThicknessUnitEnum newUnit) => new ThicknessDto(ConvertThicknessValue(thickness, newUnit), newUnit);
    public static double ConvertThicknessValue(ThicknessDto thickness, ThicknessUnitEnum newUnit)
    {
        var factor = (UnitToStandardThicknessFactor[newUnit]/UnitToStandardThicknessFactor[thickness.ThicknessUnit]);

        return thickness.Thickness *factor;
    }

    public static AmountDto ConvertAmount(AmountDto amount, DensityDto density, AmountUnitEnum newUnit) => new AmountDto(ConvertAmountValue(amount, density, newUnit), newUnit);
    public static AmountDto ConvertAmount(AmountDto amount, AmountUnitEnum newUnit) => new AmountDto(ConvertAmountValue(amount, newUnit), newUnit);
    public static double ConvertAmountValue(AmountDto amount, DensityDto density, AmountUnitEnum newUnit)
    {
        var factor = (UnitToStandardAmountFactor[newUnit] / UnitToStandardAmountFactor[amount.AmountUnit]);

        // Gives the density in kg/m³: 1.2 kg/L becomes 1.2 × (1/0.001) = 1200.
        var volumetricToGravimetricDensityFactor = ConvertDensityValue(density, DensityUnitEnum.KilogramPerCubicMeter);
        // Volumetric amounts are multiplied by density to become mass, and others are divided to
        // become volume. This step always runs, so newUnit is expected to be of the other kind.
        // For example, 2 L at 1.2 kg/L to kg gives 2 × 1200 × (1/1000) = 2.4 kg.
        var volumetricToGravimetricAmountFactor = amount.IsVolumetric ? volumetricToGravimetricDensityFactor : 1 / volumetricToGravimetricDensityFactor;

        return amount.Amount * volumetricToGravimetricAmountFactor * factor;
    }

    public static double ConvertAmountValue(AmountDto amount, AmountUnitEnum newUnit)
    {
        // Only rescales by the table ratio, with no density step.
        var factor = (UnitToStandardAmountFactor[newUnit] / UnitToStandardAmountFactor[amount.AmountUnit]);

        return amount.Amount * factor;
    }

    public static DensityDto ConvertDensity(DensityDto density, DensityUnitEnum newUnit) => new DensityDto(ConvertDensityValue(density, newUnit), newUnit);
    public static double ConvertDensityValue(DensityDto density, DensityUnitEnum newUnit) 
    {
        var factor = (UnitToStandardDensityFactor[newUnit] / UnitToStandardDensityFactor[density.DensityUnit]);

        return density.Density * factor;
    }
}
