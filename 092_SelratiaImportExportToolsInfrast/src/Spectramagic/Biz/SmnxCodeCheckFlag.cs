/*
 * A six-slot bool array allocated once; slots start false.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxCodeCheckFlag
{
    public readonly bool[] CodeCheck = new bool[6];
}
