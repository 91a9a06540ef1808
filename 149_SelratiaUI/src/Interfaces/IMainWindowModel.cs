namespace Selratia.Ui.Interfaces;

/// <summary>
/// Marks the window model that hosts a main view model.
/// </summary>
public interface IMainWindowModel
{
}
