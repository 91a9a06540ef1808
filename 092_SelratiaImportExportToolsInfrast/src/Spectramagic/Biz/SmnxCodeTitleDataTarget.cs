/*
 * A six-element string array, allocated once; each entry starts null.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxCodeTitleDataTarget
{
    public readonly string[] IdLabelString = new string[6];
}
