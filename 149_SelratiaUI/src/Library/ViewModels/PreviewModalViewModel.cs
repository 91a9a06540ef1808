/*
 * Shows a single preview element in a routed modal. The constructor stores the injected preview
 * view model, InitAsync records the modal flag and hands the element to that view model as a
 * one-item selection, and Dispose releases it. InitAsync must run after construction for anything
 * to be previewed. Cancellation is logged at debug level, while other failures are reported
 * through the shared error display for the Library module.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using ObriLin.Core.Routing;

namespace Selratia.Ui.Library.ViewModels;

[RamphastosRouting(Route)]
public class PreviewModalViewModel : ColibriViewModel,
    IModalDialogViewModel,
    IRouting,
    IDisposable,
    IWindowName
{
    public static string BuildRoute() => ColibriRoutes.BuildRoute(PreviewModalViewModel.Route);

    public string GetRoute() => PreviewModalViewModel.BuildRoute();

    public string TryGetName() => LiteralsResx.Preview;
    public const string Route = "preview";
    private readonly IColibriLoggerSingleton log;

    private bool modalModeActive;

    private PreviewViewModel previewViewModel;

    public bool ModalModeActive
    {
        get => this.modalModeActive;
        private set
        {
            this.SetValue(ref this.modalModeActive, value);
        }
    }


    public PreviewViewModel PreviewViewModel
    {
        get => this.previewViewModel;
        private set => this.SetValue(ref this.previewViewModel, value);
    }

    /// <summary>
    /// Stores the injected preview view model. A failure is logged and swallowed, leaving
    /// PreviewViewModel unset.
    /// </summary>
    public PreviewModalViewModel(IColibriLoggerSingleton log, PreviewViewModel pvm)
    {
        this.log = log;
        this.WatchPropertyChanges = false;

        try
        {
            this.PreviewViewModel = pvm;
        }
        catch (Exception ex)
        {
            log.Error("Error while constructing LibraryViewModel", ex);
        }
    }

    public async Task InitAsync(bool isModalModeActive, IPreviewElement previewElement, CancellationToken cancellationToken = default)
    {
        try
        {
            this.ModalModeActive = isModalModeActive;
            // The single element is wrapped in a one-item list because the preview takes its
            // selection as a list.
            await this.previewViewModel.SetSelectedAsync(new List<IPreviewElement>() { previewElement }, cancellationToken);
        }
        catch (OperationCanceledException ex)
        {
            this.log.DebugFormat("Init cancelled in '{0}'. {1}", Route, ex);
        }
        catch (Exception ex)
        {
            this.ShowErrorAndLogDetails(this.log, ex, ColibriModule.ColibriModuleEnum.Library, nameof(this.InitAsync));
        }
    }

    /// <summary>
    /// Releases the preview view model and clears the property through the shared helper. This
    /// class subscribes to no events, so nothing needs detaching first.
    /// </summary>
    public void Dispose()
    {
        this.SafeChildPropertyNullAndDispose(() => this.PreviewViewModel, () => this.PreviewViewModel = null);
    }
}
