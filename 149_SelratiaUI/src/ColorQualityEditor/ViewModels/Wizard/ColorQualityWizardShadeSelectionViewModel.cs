/*
 * Provides a wizard step, shown as a modal dialog, in which the user searches for a shade by text
 * and picks one result. RefreshShadesCommand asks the hub shade service for matches, keeps the
 * full results in shades and rebuilds AllShadesValues as Id and Sku pairs for the client list. The
 * client writes the chosen Id back into SelectedShadeId. GetSelectedShade then resolves that Id
 * against the results of the latest search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Microsoft.Extensions.Configuration;
using Selratia.Domain.Abstractions;
using Selratia.ColorHub.Abstractions.Dtos;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using ObriLin.Core.Routing;
using ObriLin.Core.Commands;
using ObriLin.Core;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

[RamphastosRouting(Route)]
public class ColorQualityWizardShadeSelectionViewModel : ColibriViewModel, IRouting,
  IModalSubmitDialogViewModel
{
    /// <summary>
    /// Joins the fixed "main" prefix and Route with a slash, giving
    /// "main/colorqualitywizardshadeselection".
    /// </summary>
    public static string BuildRoute() {
        return string.Concat("main", "/", Route);
    }
    private readonly IColibriLoggerSingleton logger;
    private readonly List<SpecificAdvancedSearchItem> allShadesValues = new();
    public const string Route = "colorqualitywizardshadeselection";
    private readonly IHubShadeService hubShadeService;
    private IEnumerable<PosShadeDto> shades;
    private Guid? selectedShadeId;

    public ColorQualityWizardShadeSelectionViewModel(IHubShadeService hubShadeService, IColibriLoggerSingleton logger) {
        this.ModalModeActive = true;
        this.hubShadeService = hubShadeService;
        this.logger = logger;
    }

    public string GetRoute() {
        return BuildRoute();
    }

    public bool ModalModeActive { get; }

    public event SubmitEventHandler? OnSubmit;

    /// <summary>
    /// Written by the client, so it should hold the Id of an entry from the latest search;
    /// GetSelectedShade returns null for any Id that search did not return.
    /// </summary>
    [RamphastosWatchOnClient]
    public Guid? SelectedShadeId {
        get => this.selectedShadeId;
        set => this.SetValue(ref this.selectedShadeId, value);
    }

    /// <summary>
    /// Returns null when nothing is selected or no search has run yet. Otherwise it returns the
    /// first shade in the latest results whose Id matches, or null if none does.
    /// </summary>
    public PosShadeDto GetSelectedShade() {
        if (!this.SelectedShadeId.HasValue || this.shades == null) {
            return null;
        }

        return this.shades.FirstOrDefault(x => x.Id == this.SelectedShadeId);
    }

    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllShadesValues => this.allShadesValues;

    [RamphastosCommand]
    public async Task RefreshShadesCommand(string searchText) {
        try {
            // An empty search leaves the previous results and list untouched. A null searchText
            // throws here and is handled by the catch below, which shows and logs the error.
            if (searchText.Length == 0) {
                return;
            }
            var result =
              await this.hubShadeService.SearchShades(
                new PosShadeSearchDto([], [searchText], [], string.Empty, string.Empty));

            // The raw results are kept so GetSelectedShade can return the full shade. The list is
            // cleared and refilled rather than replaced, so AllShadesValues always holds only the
            // latest search.
            this.shades = result;
            this.allShadesValues.Clear();
            this.allShadesValues.AddRange(result.Select(x => new SpecificAdvancedSearchItem(x.Id, x.Sku)));
            // The list is changed in place and its reference stays the same, so the change has to
            // be raised by hand for the client to refresh.
            this.OnPropertyChanged(nameof(this.AllShadesValues));
        }
        catch (Exception exception) {
            this.ShowErrorAndLogDetails(this.logger, exception, ColibriModuleEnum.ColorQuality,
              nameof(this.RefreshShadesCommand));
        }
    }
}
