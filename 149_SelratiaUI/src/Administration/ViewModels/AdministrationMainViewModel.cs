/*
 * Drives an administration screen that lists users with their default groups in a grid, filtered
 * by a client-selected set of group ids. InitializeAsync loads the users first and then the full
 * list of user groups, while RefreshCommand reloads only the users and reports any error instead
 * of letting it escape. Both paths go through ReloadUsersAsync, which empties the grid's existing
 * data list in place and refills it from AdministrationUiService. The grid view model and the
 * group list are created once and then mutated, never replaced, so change notifications for them
 * are raised by hand.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Administration.Models;
using Selratia.Ui.Administration.Service;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Administration.ViewModels;

public class AdministrationMainViewModel : ColibriViewModel
{
    private readonly AdministrationUiService administrationUiService;
    private readonly IColibriLoggerSingleton logger;
    private GenericGridViewModel<ColibriUserWithDefaultGroupsUiModel> gridViewModel;
    private RamphastosVoidCommand? refreshCommand;
    private List<string> selectedGroupOids;
    private readonly List<ColibriUserGroupUiModel> allUserGroups = [];
    
    public AdministrationMainViewModel(AdministrationUiService administrationUiService,
        IColibriLoggerSingleton logger,
        ColibriUserWithDefaultGroupsUiModelGridOptionsProvider
            colibriUserWithDefaultGroupsUiModelGridOptionsProvider)
    {
        WatchPropertyChanges = false;
        this.administrationUiService = administrationUiService;
        this.logger = logger;
        GridViewModel = new GenericGridViewModel<ColibriUserWithDefaultGroupsUiModel>(
            colibriUserWithDefaultGroupsUiModelGridOptionsProvider.GetGridOptions());
        // Starts empty, so a reload before the client sends a selection passes an empty group list
        // to the service.
        SelectedGroupOids = [];
    }

    public GenericGridViewModel<ColibriUserWithDefaultGroupsUiModel> GridViewModel
    {
        get => gridViewModel;
        private set => SetValue(ref gridViewModel, value);
    }

    public RamphastosVoidCommand RefreshCommand
    {
        // The field is passed by ref so CreateCommand can store the command there, and later reads
        // return that cached instance through the null-coalescing check.
        get => refreshCommand ?? CreateCommand(ref refreshCommand, async () =>
        {
            try
            {
                await ReloadUsersAsync().ConfigureAwait(false);    
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and logged here, so a failed reload does not
                // propagate out of the command.
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.AdministrationUi, nameof(RefreshCommand));
            }
        });
    }

    [RamphastosWatchOnClient]
    public List<string> SelectedGroupOids
    {
        get => selectedGroupOids;
        set => SetValue(ref selectedGroupOids, value);
    }

    public IReadOnlyCollection<ColibriUserGroupUiModel> AllUserGroups => allUserGroups;

    public async Task InitializeAsync()
    {
        await ReloadUsersAsync().ConfigureAwait(false);
        // Clearing first keeps a repeated InitializeAsync from duplicating groups; the
        // notification is needed because the list is refilled in place rather than reassigned.
        allUserGroups.Clear();
        allUserGroups.AddRange(await administrationUiService.GetUserGroupsAsync(RamphastosCancellationToken)
            .ConfigureAwait(false));
        OnPropertyChanged(nameof(AllUserGroups));
    }

    private async Task ReloadUsersAsync()
    {
        // The grid is emptied before the service call, so it stays empty while awaiting and also
        // if GetUsersAsync throws.
        GridViewModel.Options.data.Clear();
        var groups = new List<Guid>();
        foreach (var groupOid in SelectedGroupOids)
        {
            // Ids that do not parse as a Guid are skipped silently; for example ["abc", a valid
            // id] sends one Guid, and a selection of only invalid strings sends an empty list.
            if (Guid.TryParse(groupOid, out var guid))
            {
                groups.Add(guid);
            }
        }
        var newData = await administrationUiService.GetUsersAsync(groups, RamphastosCancellationToken)
            .ConfigureAwait(false);
        GridViewModel.Options.data.AddRange(newData);
    }
}
