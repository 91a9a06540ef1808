using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Framework.Collections;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;

using ObriLin.Core.Files;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface IMainViewModel : IMessageDisplay, ICrossConcernCommandHandler
{
    /// <summary>
    /// Window-level state for the main view.
    /// </summary>
    IMainWindowModel MainWindowModel { get; }

    /// <summary>
    ///     Gets a value indicating whether the application currently loads data.
    /// </summary>
    bool Loading { get; }

    /// <summary>
    ///     Action to be run to prepare the program for login.
    /// </summary>
    Task DoTransitionToLoginAsync(CancellationToken transitionCancellationToken);

    /// <summary>
    ///     sets the UI to a new viewmodel and returns true, if this successful.
    ///     If there are any problems earlier in the chain of viewmodels, false is returned and the UI stays on the beginning viewmodel.
    /// </summary>
    Task<bool> SetCurrentViewModelAsync(ColibriViewModel newViewModel, CancellationToken ct, int loadingUpdateDelay = 0);

    /// <summary>
    ///     This method ignores pending TryClose calls and forcibly sets the new view model.
    ///     MUST ONLY be used for system-critical state changes (e.g. new license loaded).
    /// </summary>
    Task<bool> ForceSetCurrentViewModelAsync(ColibriViewModel newViewModel, CancellationToken ct, int loadingUpdateDelay = 0);


    /// <summary>
    /// Asks the current view model to close and runs the continuation only if it may.
    /// </summary>
    Task<bool> TryCloseAsync(System.Func<Task> closingActionToBeContinued, CancellationToken ct);

    /// <summary>
    ///     Delay for loading animation, has to be made awaitable, because otherwise exceptions in tests might occur.
    /// </summary>
    Task StartArtificialDelayForLoadingAnimation(int delay = 500);

    /// <summary>
    ///     Provides MainViewModel to provide a modal dialog window via ModalHost, triggered by an Action.
    /// </summary>
    /// <param name="modalAction">
    ///     The Action which is triggered, when modal window is confirmed.<br />
    ///     Pass the control back to the calling method by returning a bool result and canceling further actions in the calling method, if needed.<br />
    /// </param>
    /// <param name="cancelAction">
    ///     The Action which is triggered, when modal window is cancelled.<br />
    ///     Pass the control back to the calling method by returning a bool result and canceling further actions in the calling method, if needed.<br />
    /// </param>
    /// <param name="modalDialogViewModel">The View Model, which contains the Modal.</param>
    /// <param name="titleName">The title for the window.</param>
    /// <param name="acceptButtonString">The name of the 'OK'-button in the Modal.</param>
    /// <param name="cancelButtonName">The name of the 'CANCEL'-button in the Modal.</param>
    /// <param name="modalDialogSize">The size in Relative Units (<see cref="ModalDialogSize" />).</param>
    void TriggerModalDialog(
        System.Func<Task<bool>> modalAction,
        System.Func<Task<bool>> cancelAction,
        IModalDialogViewModel modalDialogViewModel,
        string titleName,
        string acceptButtonString,
        string cancelButtonName,
        ModalDialogSize modalDialogSize);

    /// <summary>
    /// The screen currently shown.
    /// </summary>
    ColibriViewModel CurrentViewModel { get; }
    /// <summary>
    /// This method is for Measurements, which were done in a context, which is above the one the user is currently in.
    /// Example: The user is in the colorquality, measured on the file and moves up into the library - a measurement from the file will now be delivered the library.
    /// This method enriches the delivered samples with top-level functionality - for example, it may decipher if the samples are meant for modal library usage, but have arrived in the library and adds this info.
    /// </summary>
    /// <param name="samples"></param>
    /// <param name="spectroPipelineSourceEnum"></param>
    void TopLevelOnMeasurementReceived(ImprovedObservableCollection<AbstractSample> samples, SpectroPipelineSourceEnum spectroPipelineSourceEnum);

    /// <summary>
    /// Sets the UI culture from the user's saved state.
    /// </summary>
    void SetCultureInfoFromUserState();

    /// <summary>
    /// Highlights the menu element that matches the command type.
    /// </summary>
    void MarkUiElementActive(ColibriCommandType colibriCommandType);

    /// <summary>
    /// Updates the window title with the current values from settings.
    /// </summary>
    void WindowTitleUpdate();

    /// <summary>
    /// Adds uploaded files to the main view model; the getter below returns them.
    /// </summary>
    void AddUploadedFiles(IList<FileLoadResult> files);
    IList<FileLoadResult> GetUploadedFiles();

    /// <summary>
    /// Takes the pending download file out of the main view model.
    /// </summary>
    FileLoadResult TakeDownloadFile();
    void SetDownloadFile(FileLoadResult file);
}
