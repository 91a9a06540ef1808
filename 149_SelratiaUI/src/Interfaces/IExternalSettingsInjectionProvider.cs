/*
 * Has one parameterless, synchronous method that returns nothing: TriggerSettingsChange.
 */
namespace Selratia.Ui.Interfaces;

public interface IExternalSettingsInjectionProvider
{
    public void TriggerSettingsChange();
}
