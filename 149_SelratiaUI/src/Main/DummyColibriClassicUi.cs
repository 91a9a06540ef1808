/*
 * Implements IColibriClassicUi so that both classic-mode queries always answer false.
 */
namespace Selratia.Ui.Main;

using Domain.Interfaces.Ui;

public class DummyColibriClassicUi : IColibriClassicUi {
    public bool UseClassicMode() => false;
    public bool UseClassicHybridMode() => false;
}
