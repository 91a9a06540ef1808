/*
 * A six-slot bool array created with the object; slots start false.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxNumberCheck
{
    public readonly bool[] NumberCheck = new bool[6];
}
