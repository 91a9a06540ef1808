/*
 * Drives a modal picker of hub collections. RefreshFilteredCollectionsCommand rebuilds
 * FilteredCollections from the hub collection service for a filter text and an include-empty flag.
 * SubmitCommand raises OnSubmit so the host can read SelectedCollectionOid, where Guid.Empty means
 * nothing is picked. A one-slot semaphore runs refreshes one at a time, so overlapping requests do
 * not interleave their clear and add steps.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Library.ViewModels;

public class SelectCollectionViewModel : ColibriViewModel, IModalSubmitDialogViewModel
{
    private readonly IColibriLogger logger;
    private readonly IHubCollectionService hubCollectionService;
    private Guid selectedCollectionOid;
    private bool includeEmptyCollections;
    private ImprovedObservableCollection<ColorHubCollectionModel> filteredCollections;
    /// <summary>
    /// Allows one refresh at a time and is released in the finally block.
    /// </summary>
    private readonly SemaphoreSlim semaphoreSlim = new(1, 1);

    public SelectCollectionViewModel(
        IColibriLogger logger,
        IHubCollectionService hubCollectionService)
    {
        this.logger = logger;
        this.hubCollectionService = hubCollectionService;
        filteredCollections = [];
    }

    public bool ModalModeActive => true;

    public event SubmitEventHandler OnSubmit;

    public Guid SelectedCollectionOid
    {
        get => selectedCollectionOid;
        set => SetValue(ref selectedCollectionOid, value);
    }

    public bool IncludeEmptyCollections
    {
        get => includeEmptyCollections;
        set => SetValue(ref includeEmptyCollections, value);
    }

    public ImprovedObservableCollection<ColorHubCollectionModel> FilteredCollections
    {
        get => filteredCollections;
        private set => SetValue(ref filteredCollections, value);
    }

    public bool IsNothingSelected => SelectedCollectionOid == NoCollectionSelected;

    /// <summary>
    /// Guid.Empty is also the default of selectedCollectionOid, so a new dialog starts with nothing
    /// selected.
    /// </summary>
    public Guid NoCollectionSelected => Guid.Empty;

    [RamphastosCommand]
    public void SubmitCommand()
    {
        try
        {
            // Sends empty args, so the selection has to be read from this view model rather than
            // from the event.
            OnSubmit?.Invoke(new SubmitEventArgs());
        }
        catch (Exception exc)
        {
            ShowErrorAndLogDetails(logger, exc, ColibriModule.ColibriModuleEnum.WebApp);
        }
    }

    [RamphastosCommand]
    public Task RefreshFilteredCollectionsCommand(string searchFilter, bool includeEmptyCollections)
    {
        return RefreshFilteredCollectionsAsync(searchFilter, includeEmptyCollections);
    }

    private async Task RefreshFilteredCollectionsAsync(string searchFilter, bool includeEmpty)
    {
        try
        {
            await semaphoreSlim.WaitAsync();
            // Written to the field directly, so no change notification is raised for
            // IncludeEmptyCollections.
            this.includeEmptyCollections = includeEmpty;
            filteredCollections ??= [];
            // Cleared before the fetch, so the list stays empty if the service call fails.
            filteredCollections.Clear();
            var collections = await hubCollectionService.SearchCollectionAsync(searchFilter, includeEmptyCollections,
                RamphastosCancellationToken);
            foreach (var collection in collections)
            {
                filteredCollections.Add(new ColorHubCollectionModel(collection.Name, collection.Oid));
            }

            // The collection instance stays the same, so this notification makes the view re-read
            // its contents.
            OnPropertyChanged(nameof(FilteredCollections));
        }
        catch (Exception exc)
        {
            ShowErrorAndLogDetails(logger, exc, ColibriModule.ColibriModuleEnum.WebApp);
        }
        finally
        {
            // Releasing in finally keeps a failed refresh from blocking later ones.
            semaphoreSlim.Release();
        }
    }
}
