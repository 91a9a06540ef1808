/*
 * Read-only argument bundle for the colorant-set clipboard export: the main view model, which
 * receives error toasts, and the selected preview elements, which the command accepts only as
 * exactly one IPreviewColorantSet.
 */
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Interfaces;
using System.Collections.Generic;

namespace Selratia.Ui.Commands
{
    public class ExportColorantSetDsToClipboardCommandParameters : ContextMenuParameters
    {
        public ExportColorantSetDsToClipboardCommandParameters(IMainViewModel mainViewModel,
            IReadOnlyCollection<IPreviewElement> items)
        {
            MainViewModel = mainViewModel;
            Items = items;
        }

        public IMainViewModel MainViewModel { get; }

        public IReadOnlyCollection<IPreviewElement> Items { get; }
    }
}
