/*
 * Sets up the calculation server and node control screen. It imports two other modules first, then
 * binds the base view model to an HTML template resource by name.
 */
using Selratia.Ui.CalcServerNodeControl.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.CalcServerNodeControl;

/// <summary>
/// This module application.
/// </summary>
public class CalcServerNodeControlModule : RamphastosModule
{
    /// <summary>
    /// Configures this instance.
    /// </summary>
    protected override void Configure()
    {
        Import(new ConquerModule());
        Import(new OldGridStyleModule());

        DataTemplateManager.RegisterDataTemplate<CalcServerNodeControlBaseViewModel>("CalcServerNodeControl.Views.CalcServerNodeControlBaseView.html");
    }
}
