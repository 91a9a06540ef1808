using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>
/// Screening modulation of a print job as ISO 12647-2 tells them apart: periodic (amplitude
/// modulated) or non-periodic (frequency modulated) screening; each has its own tone value curve.
/// </summary>
public class PrintingModulation
{
    public enum PrintingModulationEnum
    {
        Undefined = 0,
        Periodic = 1,
        NonPeriodic = 2
    }

    private static readonly Dictionary<PrintingModulationEnum, PrintingModulation> ByEnum = new();

    public static readonly PrintingModulation Periodic = new(PrintingModulationEnum.Periodic, () => LiteralsResx.Periodic);
    public static readonly PrintingModulation NonPeriodic = new(PrintingModulationEnum.NonPeriodic, () => LiteralsResx.NonPeriodic);

    private readonly Func<string> displayName;

    private PrintingModulation(PrintingModulationEnum printingModulationEnum, Func<string> displayName)
    {
        Enum = printingModulationEnum;
        this.displayName = displayName;
        ByEnum.Add(printingModulationEnum, this);
    }

    public PrintingModulationEnum Enum { get; }

    public string DisplayName => displayName();

    public static IReadOnlyCollection<PrintingModulation> All => ByEnum.Values;

    /// <summary>
    /// Null for Undefined or any value without an instance.
    /// </summary>
    public static PrintingModulation? TryFromEnum(PrintingModulationEnum printingModulationEnum)
    {
        return ByEnum.TryGetValue(printingModulationEnum, out var printingModulation) ? printingModulation : null;
    }

    public override string ToString() => DisplayName;
}
