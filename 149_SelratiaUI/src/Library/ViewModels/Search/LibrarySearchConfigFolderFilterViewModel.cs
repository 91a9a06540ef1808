/*
 * Lets the user limit the search to one library folder. The command opens a modal folder picker
 * through the library UI service, which calls back OnFolderSelected. That stores the folder,
 * writes its Oid into SearchFilter.SearchFolderOid and refreshes the displayed name. Init must
 * have set SearchFilter before a folder is chosen.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using ObriLin.Core.Commands;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Search;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Library.ViewModels.Search
{
    public class LibrarySearchConfigFolderFilterViewModel : LibrarySearchConfigFromFilterViewModel
    {
        private readonly ILibraryUiService libraryUiService;
        private readonly IColibriLogger logger;
        private ILibraryFolderElement folder;
        private RamphastosVoidCommand selectFolderCommand;

        public LibrarySearchConfigFolderFilterViewModel(ILibraryUiService libraryUiService, IColibriLogger logger)
        {
            this.libraryUiService = libraryUiService;
            this.logger = logger;
        }

        /// <summary>
        /// Write-only. Both the folder and SearchFilter are dereferenced here, so neither may be
        /// null when a folder is selected.
        /// </summary>
        private ILibraryFolderElement Folder
        {
            set
            {
                SetValue(ref folder, value);
                SearchFilter.SearchFolderOid = folder.Oid;
                // FolderInputValue is computed from the folder field, so its change has to be
                // raised by hand.
                OnPropertyChanged(nameof(FolderInputValue));
            }
        }

        public string FolderInputValue => folder?.Name;

        /// <summary>
        /// Created lazily on first access and cached in the field.
        /// </summary>
        public RamphastosVoidCommand SelectFolderCommand => selectFolderCommand ?? CreateCommand(ref selectFolderCommand, async () =>
        {
            try
            {
                await libraryUiService.SelectFolderFromModalLibraryAsync(this, OnFolderSelected, null, null, RamphastosCancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Any failure from the modal is shown to the user and logged, tagged with the
                // library API module and the command name. It is not rethrown.
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.LibraryApi, nameof(SelectFolderCommand));
            }
        });

        private Task OnFolderSelected(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
        {
            Folder = folderSelectedEventArgs.Folder;
            return Task.CompletedTask;
        }
    }
}
