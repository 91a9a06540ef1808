/*
 * Carries an export-to-file request: the preview items, the folder type, the main view model
 * handed to the file service when saving, and whether the call came from the tree rather than the
 * grid.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using System.Collections.Generic;

namespace Selratia.Ui.Commands;

public class ExportToFileCommandParameters : ContextMenuParameters
{
    public ExportToFileCommandParameters(
        IReadOnlyCollection<IPreviewElement> items,
        FolderType folderType,
        IMainViewModel mainViewModel,
        bool calledFromTreeButNotFromGrid)
    {
        Items = items;
        FolderType = folderType;
        MainViewModel = mainViewModel;
        this.CalledFromTreeButNotFromGrid = calledFromTreeButNotFromGrid;
    }

    public IReadOnlyCollection<IPreviewElement> Items { get; }

    public bool CalledFromTreeButNotFromGrid { get;  }

    public FolderType FolderType { get; }

    public IMainViewModel MainViewModel { get; }

    /// <summary>
    /// A new FileDownload named after ExportToFileAsync is created on each read.
    /// </summary>
    public override FileDownload FileDownload
    {
        get => new FileDownload("ExportToFileAsync");
    }
}
