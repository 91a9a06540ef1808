/*
 * A fixed six-slot string array whose entries start null.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxNumericTitle
{
    public readonly string[] IdNumericString = new string[6];
}
