namespace Selratia.Ui.Interfaces;

/// <summary>
/// The evaluation module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface IEvaluationModule
{
}
