/*
 * Collects a date, an optional time and a creation precision as they arrive, then combines them
 * into a UTC DateTimeOffset. Reset clears all four values so the instance can be reused.
 */
namespace Selratia.ImportExportTools.Infrastructure.Qtx;

internal sealed class ColorDateState
{
    public DateOnly? Date { get; set; }
    public TimeOnly? Time { get; set; }
    public QtxCreationPrecision CreationPrecision { get; set; }
    public bool ModificationFromDateTime { get; set; }

    public void Reset()
    {
        Date = null;
        Time = null;
        CreationPrecision = QtxCreationPrecision.None;
        ModificationFromDateTime = false;
    }

    /// <summary>
    /// Accepts a precision equal to or higher than the current one, by the enum's numeric order, so
    /// a later, coarser value never replaces a finer one.
    /// </summary>
    public bool TryAcceptCreation(QtxCreationPrecision incoming)
    {
        if (incoming < CreationPrecision)
        {
            return false;
        }

        CreationPrecision = incoming;
        return true;
    }

    public bool TryBuild(out DateTimeOffset result)
    {
        if (Date is not { } date)
        {
            result = default;
            return false;
        }

        // A missing time becomes midnight, and the offset is always zero.
        result = new DateTimeOffset(date.ToDateTime(Time ?? TimeOnly.MinValue), TimeSpan.Zero);
        return true;
    }
}
