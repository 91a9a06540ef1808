namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System.ComponentModel;
    using Selratia.BusinessObject;
    using global::Microsoft.ApplicationBlocks.UIProcess;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// to paste a result - change results id
    /// </summary>
    public class CommandResultPaste : CommandBase
    {
        #region construction

        public CommandResultPaste(string name) : base(name)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// paste data in folder in datatabase
        /// </summary>
        /// <param name="dataXml"></param>
        /// <param name="gv"></param>
        /// <param name="actualNode"></param>
        /// <param name="worker"></param>
        /// <returns></returns>
        public bool Execute(string dataXml, GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            // paste data
            return ResultImpl.Paste(dataXml, actualNode.FolderRow.Folder_OID);
        }

        #endregion
    }
}
