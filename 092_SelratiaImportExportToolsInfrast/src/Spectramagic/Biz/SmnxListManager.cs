/*
 * Holds list counts and sort and search settings as plain values; the counts aren't tied to the
 * sizes of the record lists.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxListManager
{
    public string ActiveIconString { get; set; }
    public int ActiveIconParam { get; set; }
    public int TargetListCount { get; set; }
    public int SampleListCount { get; set; }
    public int SearchListCount { get; set; }
    public int SortCount { get; set; }
    public string SortString { get; set; }
    public int SortNumber { get; set; }
    public int DefaultSearchConditionValue { get; set; }
}
