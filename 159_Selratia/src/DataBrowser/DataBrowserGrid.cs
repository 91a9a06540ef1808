/*
 * Holds one grid's saved layout: a name, a folder type stored as the integer value of FolderType,
 * and its columns. The parameterless constructor and the public settable properties let
 * XmlSerializer rebuild it.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using DevExpress.XtraGrid.Columns;

namespace Selratia.DataBrowser
{
    public class DataBrowserGrid
    {
        public string Name { get; set; }

        public int FolderType { get; set; }

        public DataBrowserGrid()
        {
            Name = "";
            // Defaults are an empty name, FolderType.Unknown and an empty column list, so a grid
            // built without arguments never has a null list.
            FolderType = (int)Selratia.Domain.Constants.FolderType.Unknown;
            dataBrowserGridColumns = new List<DataBrowserGridColumn>();
        }

        public DataBrowserGrid(string name, Selratia.Domain.Constants.FolderType folderType)
        {
            Name = name;
            FolderType = (int)folderType;
            dataBrowserGridColumns = new List<DataBrowserGridColumn>();
        }

        private List<DataBrowserGridColumn> dataBrowserGridColumns;

        public List<DataBrowserGridColumn> DataBrowserGridColumns
        {
            get { return dataBrowserGridColumns; }
            set { dataBrowserGridColumns = value; }
        }

        public void SortColumnsByVisibleIndex()
        {
            // Sorts ascending by VisibleIndex, so columns left at -1 come first; for example 2,
            // -1, 0 becomes -1, 0, 2. List.Sort is not stable, so columns with equal indexes may
            // change order.
            dataBrowserGridColumns.Sort((x, y) => x.VisibleIndex - y.VisibleIndex);
        }
    }
}
