/*
 * Describes a dispensing machine's settings: name, Guid, volume, multiplier, fraction, minimum
 * shots, roundoff, formulation type and dispenser type, all settable, plus read-only ShotSize and
 * Minimum and a dispense type lookup per ingredient Guid. Most accessors carry
 * DebuggerStepThrough, so the debugger steps over them.
 */
using Selratia.Domain.Constants;
using System;
using System.Diagnostics;

namespace Selratia.Domain.Interfaces.Biz;

public interface IDispenserMachine
{
    string Name { get; set; }
    Guid MachineOID { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    double Volume { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    double Multiplier { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    int Fraction { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    double MinimumShots { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    double Roundoff { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    double ShotSize { get; }
    double Minimum { get; }
    FORMULATION_TYPE FormulationType { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    INGREDIENT_DISPENSE_TYPE IngredientDispenseType(Guid ingredientOID);
    string DispenserType { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
}
