/*
 * Hosts the conversion tools page: it loads the available tool entries, keeps one selected by id,
 * and shows the view model that the selected entry's command builds. Construction only prepares an
 * empty tool list, a placeholder tool view and the title, so Init must run afterwards to fill the
 * list and select the first entry. Setting SelectedTool drives the rest: a changed id is looked
 * up, and its command runs with this view model as argument. On success the tool view, the
 * subtitle and the window title follow. The subtitle also serves as the window name that
 * TryGetName returns.
 */
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ConversionTools.Parent.Models;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Modal.ViewModels;
using ObriLin.Core.Routing;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Ui.ConversionTools.Parent.ViewModels;

/// <summary>
/// Registers the page under the short route constant; BuildRoute and GetRoute give the full path
/// with a main prefix, e.g. main/migrationtools.
/// </summary>
[RamphastosRouting(Route)]
public class ConversionViewModel : ColibriViewModel, Selratia.Ui.Modal.IModalStackProvider, IRouting, Selratia.Domain.Interfaces.Ui.IWindowName
{
    private readonly IColibriLogger log;
    private readonly IConversionInitializeHelper conversionInitializeHelper;
    private const string Route = "migrationtools";
    private ModalStackViewModel modalStackViewModel;
    private ImprovedObservableCollection<IConversionUiModel> conversionTools;
    private string selectedTool;
    private TitleViewModel titleViewModel;
    private ColibriViewModel conversionTool;

    public ConversionViewModel(IConversionInitializeHelper conversionInitializeHelper, ModalStackViewModel m, TitleViewModel t, IColibriLogger log)
    {
        this.WatchPropertyChanges = true;
        this.log = log;
        this.conversionInitializeHelper = conversionInitializeHelper;
        this.ConversionTools = new ImprovedObservableCollection<IConversionUiModel>();
        this.TitleViewModel = t;
        this.TitleViewModel.Title = LiteralsResx.ConversionTools;
        // The placeholder keeps ConversionTool non-null until Init selects a tool, and it stays if
        // no tool can be selected.
        this.ConversionTool = new SelratiaEmptyViewModel();
        this.ModalStackViewModel = m;
    }

    public static string BuildRoute()
    {
        return "main" + "/" + Route;
    }

    public string GetRoute()
    {
        return BuildRoute();
    }

    public void Init()
    {
        InitMigrationTools();
    }

    public string TryGetName()
    {
        return this.TitleViewModel?.SubTitle ?? "";
    }

    #region properties

    public ModalStackViewModel ModalStackViewModel
    {
        get => this.modalStackViewModel;
        private set => SetValue(ref this.modalStackViewModel, value, nameof(ModalStackViewModel));
    }

    public ImprovedObservableCollection<IConversionUiModel> ConversionTools
    {
        get => this.conversionTools;
        private set => SetValue(ref this.conversionTools, value, nameof(ConversionTools));
    }

    public string SelectedTool
    {
        get => this.selectedTool;
        set
        {
            // The tool is rebuilt only when SetValue reports a change, so assigning the current id
            // again does not rerun the command.
            if (SetValue(ref this.selectedTool, value, nameof(SelectedTool)))
            {
                this.ChangeCurrentViewModel(value);
            }
        }
    }

    public TitleViewModel TitleViewModel
    {
        get => this.titleViewModel;
        private set => SetValue(ref this.titleViewModel, value, nameof(TitleViewModel));
    }

    public ColibriViewModel ConversionTool
    {
        get => this.conversionTool;
        set => SetValue(ref this.conversionTool, value, nameof(ConversionTool));
    }

    #endregion

    #region private methods

    private void InitMigrationTools()
    {
        log.Debug("InitMigrationTreeModels");
        // Replaces the whole collection rather than filling the existing one, so bindings see a
        // new ConversionTools value.
        this.ConversionTools = new(this.conversionInitializeHelper.GetConversionModels());
        
        IConversionUiModel firstModel = this.ConversionTools.FirstOrDefault();
        if (firstModel == null)
        {
            return;
        }

        // Selecting the first entry goes through the SelectedTool setter, which builds its view
        // model; with an empty list nothing is selected and the placeholder remains.
        this.SelectedTool = firstModel.Id;
    }

    private void ChangeCurrentViewModel(string importModelId)
    {
        IConversionUiModel importUiModel = GetModels().FirstOrDefault(i => i.Id == importModelId);
        if (importUiModel == null)
        {
            this.log.DebugFormat("Could not find UI model '{0}' for tool.", importModelId);
            return;
        }
        // On failure a sticky error toast is shown and the previous tool view stays, while
        // SelectedTool already holds the new id.
        var importToolCreationResult = importUiModel.ConversionCommand.Execute(this);
        if (!importToolCreationResult.Success)
        {
            this.CreateToastr(importToolCreationResult.Message, LiteralsResx.ERROR, Selratia.Domain.Constants.ToastModel.ToastrTypeEnum.Error, Selratia.Domain.Constants.ToastModel.ToastrMessageTypeEnum.STICK);
            return;
        }
        ConversionTool = importToolCreationResult.Result;
        // The subtitle comes from the entry's display name and is what TryGetName later returns as
        // the window name.
        this.TitleViewModel.SubTitle = importUiModel.DisplayName;
        this.OnPropertyChanged("SelectedTool");
        this.OnPropertyChanged("ConversionTool");
        (this.Root as IMainViewModel)?.WindowTitleUpdate();
    }

    /// <summary>
    /// Returns a copy of the collection, so the lookup works on a separate list.
    /// </summary>
    private List<IConversionUiModel> GetModels()
    {
        return new List<IConversionUiModel>(this.ConversionTools);
    }
    #endregion
}
