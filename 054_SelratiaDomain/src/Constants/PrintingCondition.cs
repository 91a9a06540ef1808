using System.Collections.Generic;

namespace Selratia.Domain.Constants;

/// <summary>
/// ISO 12647-2 printing conditions PC1 to PC8, one for each print substrate PS1 to PS8, with the
/// nominal tone value increase curve for periodic (AM) and for non-periodic (FM) screening.
/// </summary>
public sealed class PrintingCondition
{
    private static readonly Dictionary<PrintSubstrate, PrintingCondition> BySubstrate = new();

    public static readonly PrintingCondition PC1 = new("PC1", PrintSubstrate.PS1, TviCurve.A, TviCurve.E);
    public static readonly PrintingCondition PC2 = new("PC2", PrintSubstrate.PS2, TviCurve.A, TviCurve.E);
    public static readonly PrintingCondition PC3 = new("PC3", PrintSubstrate.PS3, TviCurve.B, TviCurve.E);
    public static readonly PrintingCondition PC4 = new("PC4", PrintSubstrate.PS4, TviCurve.B, TviCurve.E);
    public static readonly PrintingCondition PC5 = new("PC5", PrintSubstrate.PS5, TviCurve.C, TviCurve.F);
    public static readonly PrintingCondition PC6 = new("PC6", PrintSubstrate.PS6, TviCurve.B, TviCurve.E);
    public static readonly PrintingCondition PC7 = new("PC7", PrintSubstrate.PS7, TviCurve.C, TviCurve.F);
    public static readonly PrintingCondition PC8 = new("PC8", PrintSubstrate.PS8, TviCurve.C, TviCurve.F);

    private readonly TviCurve periodicTviCurve;
    private readonly TviCurve nonPeriodicTviCurve;

    private PrintingCondition(string name, PrintSubstrate printSubstrate, TviCurve periodicTviCurve, TviCurve nonPeriodicTviCurve)
    {
        Name = name;
        PrintSubstrate = printSubstrate;
        this.periodicTviCurve = periodicTviCurve;
        this.nonPeriodicTviCurve = nonPeriodicTviCurve;
        BySubstrate.Add(printSubstrate, this);
    }

    public string Name { get; }

    public PrintSubstrate PrintSubstrate { get; }

    /// <summary>
    /// The printing condition of a substrate; null when no substrate is given.
    /// </summary>
    public static PrintingCondition? TryGetFromPrintSubstrate(PrintSubstrate? printSubstrate)
    {
        return printSubstrate != null && BySubstrate.TryGetValue(printSubstrate, out var printingCondition) ? printingCondition : null;
    }

    /// <summary>
    /// The TVI curve for the screening; null when the modulation is undefined.
    /// </summary>
    public TviCurve? GetTviCurve(PrintingModulation.PrintingModulationEnum printingModulation)
    {
        switch (printingModulation)
        {
            case PrintingModulation.PrintingModulationEnum.Periodic:
                return periodicTviCurve;
            case PrintingModulation.PrintingModulationEnum.NonPeriodic:
                return nonPeriodicTviCurve;
            default:
                return null;
        }
    }

    public override string ToString() => $"{Name} ({PrintSubstrate})";
}
