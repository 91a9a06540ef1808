/*
 * A fixed six-slot string array; slots start null and stay writable.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxCodeTitle
{
    public readonly string[] LabelOrTitle = new string[6];
}
