/*
 * Holds a count and two integer attributes as plain values.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxObject
{
    public int ObjectCount { get; set; }
    public int ObjectAttribute1 { get; set; }
    public int ObjectAttribute2 { get; set; }
}
