/*
 * Groups a count with a list of base data; the constructor starts the list empty.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxTargetBaseData
    {
        public SmnxTargetBaseData()
        {
            BaseDataList = new List<SmnxBaseData>();
        }
        public int TargetDataCount { get; set; }
        public IList<SmnxBaseData> BaseDataList { get; set; }
    }
}
