/*
 * Sets up the UI module for the batch calculation monitor. Configure pulls in the grid, styling,
 * icon, date and telemetry modules it depends on. It maps each monitor view-model type to the view
 * or HTML resource that renders it, and adds an AngularJS module that carries the task list
 * controller script. The configuration manager given to the constructor is kept only to pass on to
 * the telemetry module.
 */
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.BatchCalculationMonitor.Grid;
using Selratia.Ui.BatchCalculationMonitor.ViewModels;

namespace Selratia.Ui.BatchCalculationMonitor;

public class BatchCalculationMonitorModule : RamphastosModule
{
    private readonly IConfigurationManager configurationManager;

    public BatchCalculationMonitorModule(IConfigurationManager configurationManager)
    {
        this.configurationManager = configurationManager;
    }

    protected override void Configure()
    {
        Import(new GridModule());
        Import(new ConquerModule());
        Import(new OldGridStyleModule());
        Import(new FontAwesomeModule());
        Import(new BootstrapModule());
        Import(new RamDateModule());
        Import(new ApplicationInsightsModule(configurationManager));
        // The shared grid view is registered separately for each closed generic grid view-model
        // type: task events here, and monitor data and completed calculations further down.
        DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColibriTaskEvent>, Selratia.Ui.Grid.Views.GridView>();
        
        // ReSharper disable once StringLiteralTypo
        DataTemplateManager.RegisterDataTemplate<BatchCalculationMonitorBaseViewModel>("BatchCalculationMonitor.Views.BatchCalculationMonitorBaseViewNew.html");
        DataTemplateManager.RegisterDataTemplate<TaskListViewModel>("BatchCalculationMonitor.Views.TaskListView.html");
        DataTemplateManager.RegisterDataTemplate<TaskDetailViewModel>("BatchCalculationMonitor.Views.TaskDetailView.html");
        DataTemplateManager.RegisterDataTemplate<QueueStatusViewModel>("BatchCalculationMonitor.Views.QueueStatusView.html");
        DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<BatchCalculationMonitorData>, Selratia.Ui.Grid.Views.GridView>();
        
        DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<RecipeCalcCompleted>, Selratia.Ui.Grid.Views.GridView>();
        AngularJsModules.Add(GetTaskListModule());
    }
    
    /// <summary>
    /// Builds the AngularJS module named TaskListModule, whose single script is the task list
    /// controller loaded from the Selratia.Ui location given.
    /// </summary>
    private static AngularJsModule GetTaskListModule()
    {
        var module = new AngularJsModule("TaskListModule");
        module.AddFile(new JsFile("Selratia.Ui", "BatchCalculationMonitor/js/controllers/TaskListController.js"));

        return module;
    }
}
