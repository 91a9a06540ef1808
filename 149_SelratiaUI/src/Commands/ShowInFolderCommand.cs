/*
 * A context-menu command that jumps from a single search result to the library folder that holds
 * it and selects the result there. CanExecute accepts only one element, and it must be a
 * SearchResult. OnExecuteAsync loads the folder entity from the repository and switches the
 * library's folder navigation to it. It then waits and updates the data view's selection. The view
 * is only changed when the main view model currently shows the library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;

namespace Selratia.Ui.Commands;

public class ShowInFolderCommand : BaseCommandAsyncWithBaseResult<ShowInFolderCommandParameters>, IContextMenuCommand<ShowInFolderCommandParameters>
{
    private readonly IFolderRepository folderRepository;
    private readonly ILibraryFolderLoadManager libraryFolderLoadManager;

    public ShowInFolderCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory,
        IFolderRepository folderRepository,
        ILibraryFolderLoadManager libraryFolderLoadManager
        ) : base(logger, objectFactory)
    {
        this.folderRepository = folderRepository;
        this.libraryFolderLoadManager = libraryFolderLoadManager;
    }

    /// <summary>
    /// Throws on null parameters. Returns false when the selection is missing or empty, holds more
    /// than one element, or starts with an element that is not a SearchResult.
    /// </summary>
    public bool CanExecute(ShowInFolderCommandParameters contextMenuParameters)
    {
        if (contextMenuParameters == null)
        {
            throw new ArgumentNullException(nameof(contextMenuParameters));
        }

        if (contextMenuParameters.Elements == null || contextMenuParameters.Elements.Count == 0)
        {
            Logger.Debug("No element selected.");
            return false;
        }

        if (contextMenuParameters.Elements.Count != 1)
        {
            Logger.DebugFormat("Currently only one element can be opened at once, but found {0}.", contextMenuParameters.Elements.Count);
            return false;
        }

        if (contextMenuParameters.Elements.First() is not SearchResult)
        {
            Logger.DebugFormat("ShowInFolderCommand is available for SearchResult only.", contextMenuParameters.Elements.Count);
            return false;
        }

        return true;
    }

    /// <summary>
    /// CanExecute is not called here. An empty selection throws NoElementSelectedException, and a
    /// first element that is not a SearchResult yields an unsuccessful result.
    /// </summary>
    protected override async Task<ICommandResultBase> OnExecuteAsync(ShowInFolderCommandParameters parameters, CancellationToken cancellationToken)
    {
        IPreviewElement firstElement = parameters.Elements.FirstOrDefault() 
                                       ?? throw new NoElementSelectedException();

        if (firstElement is SearchResult searchResult)
        {
            // A null FolderOid becomes Guid.Empty and is still passed to the repository lookup.
            var folderOid = searchResult.FolderOid ?? Guid.Empty;
            var folderEntity = await folderRepository.GetSingleAsync(folderOid, cancellationToken);
            
            var viewModel = parameters.MainViewModel.CurrentViewModel;

            if (viewModel is LibraryViewModel libraryViewModel)
            {
                var libraryFolder = LibraryFolder.Create(folderEntity);

                // SetFolderAsync is started without being awaited. The selection below follows a
                // fixed two-second pause, not the completion of the folder change.
                libraryViewModel.LibraryNavigationViewModel.LibraryBrowseViewModel.LibraryFolderNavigationViewModel
                    .SetFolderAsync(libraryFolder);

                await Task.Delay(TimeSpan.FromSeconds(2));

                // The selection update takes a list, so the single search result is wrapped in
                // one.
                IList<SearchResult> results = new List<SearchResult>();
                results.Add(searchResult);
                
                await libraryViewModel.DataViewModel.SelectionUpdateAsync(results);
            }

            // Success is reported for any SearchResult, even when the library was not the current
            // view and nothing was shown.
            return new CommandResult(true, string.Empty);
        }

        return new CommandResult(false, string.Empty);
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.ShowInFolderColibriCommand;
}
