/*
 * Window model of the monitor. Initialize sets the window title, starts the calculation server
 * node runner and creates the root view model through the object factory. Init is a separate step
 * that initializes the root view model's children.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core;
using Selratia.Ui.BatchCalculationMonitor.ViewModels;

namespace Selratia.Ui.BatchCalculationMonitor;

public class BatchCalculationMonitorWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;
    private readonly ICalculationServerNodeRunner calculationServerNodeRunner;
    
    public BatchCalculationMonitorWindowModel(IObjectFactory objectFactory, ICalculationServerNodeRunner calculationServerNodeRunner)
    {
        this.objectFactory = objectFactory;
        this.calculationServerNodeRunner = calculationServerNodeRunner;
    }

    protected override void Initialize()
    {
        WindowTitle = "Batch Calculation Monitor";
        calculationServerNodeRunner.StartRunner();
        RootViewModel = objectFactory.Create<BatchCalculationMonitorBaseViewModel>();
    }

    /// <summary>
    /// Does nothing if the root view model is missing or of another type, because of the as cast
    /// and the null-conditional call.
    /// </summary>
    public void Init()
    {
        (RootViewModel as BatchCalculationMonitorBaseViewModel)?.Initialize();
    }
}
