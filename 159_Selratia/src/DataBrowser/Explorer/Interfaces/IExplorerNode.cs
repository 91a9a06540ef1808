using System;
using System.Collections.Generic;
using System.Drawing;

namespace Selratia.DataBrowser.Explorer.Interfaces
{
    /// <summary>
    /// A node of the explorer tree: it names its type (nodes of one type share images and detail
    /// control), lists its popup commands, reloads and renames its children and hands out its
    /// detail control.
    /// </summary>
    public interface IExplorerNode
    {
        string Name { get; set; }

        /// <summary>
        /// Key under which the tree caches the node's images and detail control.
        /// </summary>
        string ExplorerNodeType { get; }

        Guid OID { get; }

        /// <summary>
        /// The commands offered in the node's popup menu; null gives an empty menu.
        /// </summary>
        List<IExplorerTreeCommand> GetPopupMenuIds();

        /// <summary>
        /// Rebuilds the child nodes; force reloads them even when they are already listed.
        /// </summary>
        void UpdateChildrenList(bool force);

        /// <summary>
        /// Renames the node's item and returns the text the tree should show.
        /// </summary>
        string Rename(string newName);

        /// <summary>
        /// The node's icon when expanded, or when collapsed; null when it has none.
        /// </summary>
        Image GetImage(bool expanded);

        IDetailControl GetDetailControl();

        /// <summary>
        /// Creates the node's detail control (the tree calls it when the node has none yet).
        /// </summary>
        void InitDetailControl();
    }
}
