/*
 * Computes multiplication factors between dosage units and classifies units as liquid or solid.
 * The factor is built in two steps, into a base unit and then out of it, so any pair of listed
 * units combines without a table of pairs. Classification treats the listed volume-like units as
 * liquid and every other value as solid.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.UnitUtils;

public class UnitHelper : IUnitHelper
{
    public double UnitConversionFactor(DOSAGE_UNIT oldUnit, DOSAGE_UNIT futureUnit)
    {
        // Starts at 1, so counting units and unlisted values leave the factor unchanged.
        double factor = 1;

        if (oldUnit == futureUnit)
        {
            return 1;
        }

        // Converts oldUnit into kilograms for masses and liters for volumes, while TABLETS and
        // Unit add no factor. For example, POUND to GRAMM gives 0.45359237 * 1000 = 453.59237.
        switch (oldUnit)
        {
            // Solids

            case DOSAGE_UNIT.TABLETS:
                break;

            case DOSAGE_UNIT.GRAMM:
                factor *= 1.0 / 1000.0;
                break;

            case DOSAGE_UNIT.POUND:
                factor *= 0.45359237;
                break;

            case DOSAGE_UNIT.MG:
                factor *= 1.0 / 1000000.0;
                break;

            // Liquids

            case DOSAGE_UNIT.GALLON:
                factor *= 3.78541;
                break;

            case DOSAGE_UNIT.MILLI_LITER:
                factor *= 1.0 / 1000.0;
                break;

            case DOSAGE_UNIT.FL_OZ:
                factor *= 0.0295735;
                break;

            case DOSAGE_UNIT.Unit:
                break;
        }

        // The second switch undoes the first for the target unit, for example G to MG gives 1/1000
        // * 1000000.
        switch (futureUnit)
        {
            // Solids

            case DOSAGE_UNIT.TABLETS:
                break;

            case DOSAGE_UNIT.GRAMM:
                factor *= 1000;
                break;

            case DOSAGE_UNIT.POUND:
                factor /= 0.45359237;
                break;

            case DOSAGE_UNIT.MG:
                factor *= 1000000.0;
                break;

            // Liquids

            case DOSAGE_UNIT.GALLON:
                factor /= 3.78541;
                break;

            case DOSAGE_UNIT.MILLI_LITER:
                factor *= 1000;
                break;

            case DOSAGE_UNIT.FL_OZ:
                factor /= 0.0295735;
                break;

            case DOSAGE_UNIT.Unit:
                break;
        }

        return factor;
    }

    /// <summary>
    /// Unit counts as liquid here, while TABLETS and any other value fall through to Solid.
    /// </summary>
    public FORMULATION_TYPE GetFormulationTypeFromDosageUnit(DOSAGE_UNIT dosageUnit)
    {
        if (
            dosageUnit == DOSAGE_UNIT.GALLON
            || dosageUnit == DOSAGE_UNIT.MILLI_LITER
            || dosageUnit == DOSAGE_UNIT.FL_OZ
            || dosageUnit == DOSAGE_UNIT.Unit
        )
        {
            return FORMULATION_TYPE.LIQUID;
        }

        return FORMULATION_TYPE.Solid;
    }

    /// <summary>
    /// Applies the same rule to the enum with shots, where SHOT is also classed as liquid.
    /// </summary>
    public FORMULATION_TYPE GetFormulationTypeFromDosageUnit(DOSAGE_UNIT_WITH_SHOTS dosageUnit)
    {
        if (
            dosageUnit == DOSAGE_UNIT_WITH_SHOTS.GALLON
            || dosageUnit == DOSAGE_UNIT_WITH_SHOTS.MILLI_LITER
            || dosageUnit == DOSAGE_UNIT_WITH_SHOTS.FL_OZ
            || dosageUnit == DOSAGE_UNIT_WITH_SHOTS.Unit
            || dosageUnit == DOSAGE_UNIT_WITH_SHOTS.SHOT
        )
        {
            return FORMULATION_TYPE.LIQUID;
        }

        return FORMULATION_TYPE.Solid;
    }
}
