using Selratia.Biz.Datasets;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    /// <summary>
    /// The selected sample rows of a grid, or of a fixed list of samples shown as one.
    /// </summary>
    public interface ISampleGridView
    {
        int[] GetSelectedRows();

        SampleDS.SampleRow GetDataRow(int rowHandle);
    }
}
