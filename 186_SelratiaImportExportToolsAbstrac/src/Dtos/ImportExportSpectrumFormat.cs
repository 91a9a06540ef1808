/*
 * Holds a spectrum layout as three integers: first value, step and count of values.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    public record ImportExportSpectrumFormat(int FirstValue, int Step, int ValuesCount);
}
