/*
 * Declares a conversion factor between two dosage units, and mapping of either dosage unit enum to
 * its formulation type.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services;

public interface IUnitHelper
{
    double UnitConversionFactor(DOSAGE_UNIT oldUnit, DOSAGE_UNIT futureUnit);
    FORMULATION_TYPE GetFormulationTypeFromDosageUnit(DOSAGE_UNIT dosageUnit);
    FORMULATION_TYPE GetFormulationTypeFromDosageUnit(DOSAGE_UNIT_WITH_SHOTS dosageUnit);
}
