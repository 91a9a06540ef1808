/*
 * Root view model of the classic main window, created by ClassicMainWindowModel during Initialize.
 * It holds the view model currently shown and the modal stack, both as properties whose setters go
 * through SetValue on their backing fields. It also implements the main-window, modal-stack,
 * command-handler and window-name interfaces the rest of the UI uses. TriggerChanged lets the
 * window model ask listeners to re-read CurrentViewModel without replacing it.
 */
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using ObriLin.Core.Serialization;
using ObriLin.Core.Files;
using ObriLin.Core.Routing;

namespace Selratia.Ui.ClassicMain.ViewModels;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Collections;
using Selratia.Ui.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

public class ClassicMainViewModel : ColibriViewModel,
    IModalStackProviderAndMainViewModel, IMainViewModel, ICrossConcernCommandHandler, IWindowName
{
     /// <summary>
     /// Backing field for ModalStackViewModel; it is written through SetValue in the property
     /// setter.
     /// </summary>
     private ModalStackViewModel modalStackViewModel;
     /// <summary>
     /// Backing field for CurrentViewModel; it starts as the empty view model injected into the
     /// constructor.
     /// </summary>
     private ColibriViewModel currentViewModel;

     public ClassicMainViewModel(SelratiaEmptyViewModel selratiaEmptyViewModel,
         ModalStackViewModel modalStackViewModel)
     {
         // Set before the two property assignments below, so they already run with property
         // watching on.
         WatchPropertyChanges = true;
         // Until something assigns another view model, the injected empty view model is the
         // current one.
         CurrentViewModel = selratiaEmptyViewModel;
         ModalStackViewModel = modalStackViewModel;
     }

     public ModalStackViewModel ModalStackViewModel
     {
         get => modalStackViewModel;
         set => SetValue(ref modalStackViewModel, value);
     }

     public Task<bool> HandlePostMessageCommand(int commandMessageId, string origin, string data)
     {
         throw new NotImplementedException();
     }

     public void RespondToPostMessageCommand(int commandMessageId, object responseObject)
     {
         throw new NotImplementedException();
     }

    public void SendPostMessageCommand(object commandObjJson)
    {
        throw new NotImplementedException();
    }
    public IMainWindowModel MainWindowModel { get; }
    public bool Loading { get; }

    public Task DoTransitionToLoginAsync(CancellationToken transitionCancellationToken)
    {
        throw new NotImplementedException();
    }

    public Task<bool> SetCurrentViewModelAsync(ColibriViewModel newViewModel, CancellationToken ct, int loadingUpdateDelay = 0)
    {
        throw new NotImplementedException();
    }

    public Task<bool> ForceSetCurrentViewModelAsync(ColibriViewModel newViewModel, CancellationToken ct, int loadingUpdateDelay = 0)
    {
        throw new NotImplementedException();
    }

    public Task<bool> TryCloseAsync(Func<Task> closingActionToBeContinued, CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public Task StartArtificialDelayForLoadingAnimation(int delay = 500)
    {
        throw new NotImplementedException();
    }

    public void TriggerModalDialog(Func<Task<bool>> modalAction, Func<Task<bool>> cancelAction, IModalDialogViewModel modalDialogViewModel, string titleName, string acceptButtonString, string cancelButtonName, ModalDialogSize modalDialogSize)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Assignment goes through SetValue with the backing field; TriggerChanged announces the
    /// property again without needing a new value.
    /// </summary>
    public ColibriViewModel CurrentViewModel
    {
        get => currentViewModel;
        set => SetValue(ref currentViewModel, value);
    }

    /// <summary>
    /// Raises the change notification for CurrentViewModel while keeping the same instance, so
    /// listeners re-read it. ClassicMainWindowModel.TriggerChanged calls this method.
    /// </summary>
    public void TriggerChanged()
    {
        OnPropertyChanged(nameof(CurrentViewModel));
    }

    public void TopLevelOnMeasurementReceived(ImprovedObservableCollection<AbstractSample> samples,
        SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        throw new NotImplementedException();
    }

    public void SetCultureInfoFromUserState()
    {
        throw new NotImplementedException();
    }

    public void MarkUiElementActive(ColibriCommandType selratiaCommandType)
    {
        throw new NotImplementedException();
    }

    public void WindowTitleUpdate()
    {
        throw new NotImplementedException();
    }
    

    public void AddUploadedFiles(IList<FileLoadResult> files)
    {
        throw new NotImplementedException();
    }

    public IList<FileLoadResult> GetUploadedFiles()
    {
        throw new NotImplementedException();
    }

    public FileLoadResult TakeDownloadFile()
    {
        throw new NotImplementedException();
    }

    public void SetDownloadFile(FileLoadResult file)
    {
        throw new NotImplementedException();
    }

    public string TryGetName()
    {
        throw new NotImplementedException();
    }
}
