/*
 * Six string slots, allocated once; each entry starts null.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxNumericTitleDataSample
{
    public readonly string[] IdNumericTitle1 = new string[6];
}
