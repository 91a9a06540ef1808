/*
 * Read-only argument bundle for the recipe clipboard export: the main view model and the selected
 * preview elements, whose Oids the command exports in full when the first element is an
 * IPreviewRecipe.
 */
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Interfaces;
using System.Collections.Generic;

namespace Selratia.Ui.Commands
{
    public class ExportRecipeDsToClipboardCommandParameters : ContextMenuParameters
    {
        public ExportRecipeDsToClipboardCommandParameters(IMainViewModel mainViewModel,
            IReadOnlyCollection<IPreviewElement> items)
        {
            MainViewModel = mainViewModel;
            Items = items;
        }

        public IMainViewModel MainViewModel { get; }

        public IReadOnlyCollection<IPreviewElement> Items { get; }
    }
}
