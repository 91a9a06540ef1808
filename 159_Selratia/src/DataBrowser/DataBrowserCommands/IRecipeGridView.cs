using Selratia.Biz.Datasets;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    /// <summary>
    /// The selected recipe (result) rows of a grid, or of a fixed list of recipes shown as one.
    /// </summary>
    public interface IRecipeGridView
    {
        int[] GetSelectedRows();

        ResultDS.ResultRow GetDataRow(int rowHandle);
    }
}
