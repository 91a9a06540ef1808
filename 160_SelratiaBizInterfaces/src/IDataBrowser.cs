/*
 * Declares a browser whose Browse flags, MultiSelect and BrowseOnly by FolderType shape what it
 * offers, with programmatic selection of a can item or a folder. Current picks come back untyped
 * through SelectedItem and SelectedTreeItem, and DoubleClickItem is a plain EventHandler event.
 */
using System;
using Selratia.Domain.Constants;


namespace Selratia.Biz.Interfaces
{
    public interface IDataBrowser
    {
        Boolean BrowseStandard { get; set; }
        Boolean BrowseCatalog { get; set; }
        Boolean BrowseBacking { get; set; }
        Boolean BrowseCalibrationBacking { get; set; }
        Boolean BrowseTemplate { get; set; }
        Boolean BrowseRecipe { get; set; }
        Boolean BrowseColorantSet { get; set; }
        Boolean BrowseCan { get; set; }
        Boolean MultiSelect { get; set; }

        void SelectCanItem(Guid canOid);

        Object SelectedItem { get; }

        void SelectFolderInTree(FolderType folderType, Guid folderOid);

        Object SelectedTreeItem { get; }

        Boolean EnableLastItemSelection { get; set; }

        /// <summary>
        /// The params array lets callers pass any number of FolderType values.
        /// </summary>
        void BrowseOnly(params FolderType[] myFolderTypes);

        void RefreshAll();

        string DefaultActiveFilterString { get; set; }

        event EventHandler DoubleClickItem;
    }
}
