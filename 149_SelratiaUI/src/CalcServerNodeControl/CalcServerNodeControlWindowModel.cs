/*
 * Builds the calculation server and node control window. The factory's static constructor
 * registers the module for this window model before any factory instance exists. Each
 * CreateWindowModel call asks the object factory for a window model. That window model's
 * Initialize sets the title and creates the root view model from the window model itself, the
 * logger, the server and the node.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.CalcServerNodeControl.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.CalcServerNodeControl;

/// <summary>
/// Represents the window model responsible for managing interactions between the calculation server and node.
/// </summary>
public class CalcServerNodeControlWindowModel(
    IColibriLogger log,
    ICalculationNode calculationNode,
    ICalculationServer calculationServer) : RamphastosWindowModel
{
    protected override void Initialize()
    {
        WindowTitle = "CalcServerNodeControl";
        // The root view model gets this window model so that its close command can close the
        // window.
        RootViewModel = new CalcServerNodeControlBaseViewModel(this, log, calculationServer, calculationNode);
    }
}

public class CalcServerNodeControlWindowModelFactory
{
    static CalcServerNodeControlWindowModelFactory()
    {
        RamphastosModuleStorage.RegisterModule<CalcServerNodeControlWindowModel>(new CalcServerNodeControlModule());
    }

    private readonly IObjectFactory objectFactory;

    public CalcServerNodeControlWindowModelFactory(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public CalcServerNodeControlWindowModel CreateWindowModel()
    {
        return objectFactory.Create<CalcServerNodeControlWindowModel>();
    }
}
