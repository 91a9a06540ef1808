/*
 * Declares a record that adds no members and passes all three values straight to its base entry.
 */
namespace Selratia.Compute.Entities
{
    /// <summary>
    /// Record equality also checks the runtime type, so this never equals a plain base entry, and
    /// the Xyz arrays compare by reference.
    /// </summary>
    public record Astm308Table6Entry(double[][] Xyz, Astm308TableCheckSums CheckSums, Astm308TableWhitePoint WhitePoint) : Astm308TableEntry(Xyz, CheckSums, WhitePoint)
    {
    }
}
