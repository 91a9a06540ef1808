/*
 * Hosts the import/export page by loading the available tool models from
 * IImportExportInitializeHelper into ImportTools and showing one tool's view model at a time in
 * ImportExportTool. Init selects the first model. After that, setting SelectedTool runs
 * ChangeCurrentViewModel, which disposes the previous tool and executes the chosen model's command
 * to build the next one. It then updates the subtitle, the selection and the window title. The
 * same subtitle is what TryGetName hands to the modal stack.
 */
using Selratia.Domain;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.Parent.Models;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.ViewModels;
using ObriLin.Core.Routing;
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace Selratia.Ui.ImportExport.Parent.ViewModels;

[RamphastosRouting(Route)]
public class ImportExportViewModel : ColibriViewModel, IModalStackProvider, IRouting, IWindowName, IDisposable
{
    private readonly IColibriLogger log;
    private readonly IImportExportInitializeHelper importExportInitializeHelper;

    public const string Route = $"importexport";

    private ModalStackViewModel modalStackViewModel;
    private ImprovedObservableCollection<IImportExportModel> importTools;

    private string? selectedTool;

    private TitleViewModel titleViewModel;

    private ColibriViewModel? importExportTool;

    #region public  -  .ctors
    public ImportExportViewModel(
        IImportExportInitializeHelper importExportInitializeHelper,
        ModalStackViewModel m,
        TitleViewModel t,
        IColibriLogger log)
    {
        WatchPropertyChanges = true;

        this.log = log;
        this.importExportInitializeHelper = importExportInitializeHelper;

        ImportTools = new ImprovedObservableCollection<IImportExportModel>();

        this.TitleViewModel = t;           
        // Starts with an empty placeholder so the tool area has a view model before Init picks a
        // real tool.
        ImportExportTool = new SelratiaEmptyViewModel();
        ModalStackViewModel = m;
    }

    /// <summary>
    /// Disposes only the tool currently shown, and only when it implements IDisposable.
    /// </summary>
    public void Dispose()
    {
        (ImportExportTool as IDisposable)?.Dispose();
    }

    public string GetRoute()
    {
        return BuildRoute();
    }

    /// <summary>
    /// Yields "main/importexport"; GetRoute returns this same value.
    /// </summary>
    public static string BuildRoute() => $"main/{Route}";

    #endregion public  -  .ctors

    #region public - methods

    public void Init()
    {
        InitImportExportTools();
    }

    #endregion public - methods

    #region IModalStackProvider implementation

    public string TryGetName()
    {
        // Returns the SubTitle that ChangeCurrentViewModel sets to the selected model's
        // DisplayName, or an empty string when the title or its subtitle is null.
        return TitleViewModel?.SubTitle ?? "";
    }

    public ModalStackViewModel ModalStackViewModel
    {
        get => modalStackViewModel;
        private set => SetValue(ref modalStackViewModel, value);
    }

    #endregion IModalStackProvider implementation

    #region public - props
    public ImprovedObservableCollection<IImportExportModel> ImportTools
    {
        get => importTools;
        private set => SetValue(ref importTools, value);
    }

    /// <summary>
    /// Contains name of currently selected import/export tool
    /// </summary>
    public string? SelectedTool
    {
        get => selectedTool;
        set
        {
            // When SetValue reports no change, the current tool is kept and is not rebuilt.
            if (!SetValue(ref selectedTool, value)) return;

            ChangeCurrentViewModel(value);
        }
    }

    public TitleViewModel TitleViewModel
    {
        get => titleViewModel;
        private set => SetValue(ref titleViewModel, value);
    }

    public ColibriViewModel? ImportExportTool
    {
        get => importExportTool;
        set => SetValue(ref importExportTool, value);
    }
    #endregion public - props

    #region private - methods

    private void InitImportExportTools()
    {
        log.Debug("InitImportExportTreeModels");
        // Replaces the whole collection, so any earlier tools list is discarded.
        ImportTools = new ImprovedObservableCollection<IImportExportModel>(importExportInitializeHelper.GetImporterModels());

        var firstAvailableModel = ImportTools.FirstOrDefault();
        // With no models, the placeholder tool from the constructor stays shown and SelectedTool
        // remains null.
        if(firstAvailableModel is null)
        {
            return;
        }
        ChangeCurrentViewModel(firstAvailableModel.Id);
    }

    private void ChangeCurrentViewModel(string importModelId)
    {
        // Looks up the Id in a snapshot of ImportTools; an unknown Id is only logged and leaves
        // the selection, title and tool unchanged.
        var model = GetModels().FirstOrDefault(i => i.Id == importModelId);

        if (model == null)
        {
            log.DebugFormat("Could not find UI model '{0}' for tool.", importModelId);
            return;
        }

        (ImportExportTool as IDisposable)?.Dispose();
        // The previous tool is already disposed here; the command receives this parent view model
        // and returns a result holding either the new tool or an error message.
        var targetViewModelResult = model.ImportExportCommand.Execute(this);
        if(!targetViewModelResult.Success)
        {
            // On failure a danger toast shows the message, and the selection, subtitle and tool
            // property keep their earlier values.
            CreateToastr(targetViewModelResult.Message, LiteralsResx.ERROR, ToastrTypeEnum.Danger, ToastrMessageTypeEnum.Message);
            return;
        }
        ImportExportTool = targetViewModelResult.Result;
        TitleViewModel.SubTitle = model.DisplayName;
        // Writes the backing field instead of SelectedTool so its setter does not call this method
        // again; the notifications below let the UI pick up the new selection and tool.
        selectedTool = model.Id;

        OnPropertyChanged(nameof(SelectedTool));
        OnPropertyChanged(nameof(ImportExportTool));

        ((Root as IMainViewModel))?.WindowTitleUpdate();
    }

    private List<IImportExportModel> GetModels()
    {
        // Copies the collection into a new list so the lookup runs on a snapshot.
        return [.. ImportTools];
    }
        
    #endregion private - methods
}
