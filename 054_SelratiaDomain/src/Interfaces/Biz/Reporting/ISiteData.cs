/*
 * Holds a site's name and a label name with three address lines for report labels.
 */
namespace Selratia.Domain.Interfaces.Biz.Reporting
{
    public interface ISiteData
    {
        string LabelAddr1 { get; set; }
        string LabelAddr2 { get; set; }
        string LabelAddr3 { get; set; }
        string LabelName { get; set; }
        string Name { get; set; }
    }
}
