/*
 * Read-only argument bundle for the colorant-set file export: the folder type currently shown,
 * which must be FolderType.ColorantSet; the main view model used for error toasts and for saving;
 * and the selected preview elements, of which exactly one is accepted.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Interfaces;
using System.Collections.Generic;

namespace Selratia.Ui.Commands
{
    public class ExportColorantSetDsToFileCommandParameters : ContextMenuParameters
    {
        public ExportColorantSetDsToFileCommandParameters(FolderType currentFolderType,
            IReadOnlyCollection<IPreviewElement> items, IMainViewModel mainViewModel)
        {
            CurrentFolderType = currentFolderType;
            Items = items;
            MainViewModel = mainViewModel;
        }

        public FolderType CurrentFolderType { get; }

        public IMainViewModel MainViewModel { get; }

        public IReadOnlyCollection<IPreviewElement> Items { get; }
    }
}
