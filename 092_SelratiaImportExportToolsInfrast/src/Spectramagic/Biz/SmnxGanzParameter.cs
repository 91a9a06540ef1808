/*
 * Pairs a count with one float value; the count isn't enforced.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxGanzParameter
{
    public int GanzParameterCount { get; set; }
    public float GanzParameter { get; set; }
}
