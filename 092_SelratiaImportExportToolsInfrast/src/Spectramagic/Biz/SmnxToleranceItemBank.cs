/*
 * Holds a tolerance item count and a get-only list of items started empty; the count is set
 * separately.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxToleranceItemBank
    {
        public SmnxToleranceItemBank()
        {
            ToleranceItems = new List<SmnxToleranceItem>();
        }
        public int ToleranceItemCount { get; set; }
        public IList<SmnxToleranceItem> ToleranceItems { get; }
    }
}
