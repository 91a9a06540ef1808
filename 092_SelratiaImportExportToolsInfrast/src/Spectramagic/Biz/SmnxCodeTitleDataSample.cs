/*
 * A six-element string array created with the object; entries start null.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxCodeTitleDataSample
{
    public readonly string[] IdLabelString = new string[6];
}
