/*
 * Stores an on/off byte, a parameter count and a float array.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxAutoTolerance
{
    public byte ToleranceOnOff { get; set; }
    public int AutoToleranceParameterCount { get; set; }
    public float[] Parameter { get; set; }
}
