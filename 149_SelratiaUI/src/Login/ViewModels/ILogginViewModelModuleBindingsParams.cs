/*
 * Declares a parameterless delegate, a delegate carrying one Guid, and a pair of Type properties
 * that tie a view type to its view model type.
 */
namespace Selratia.Ui.Login.ViewModels;

public delegate void ConnectionsChangedEventHandler();

public interface ILogginViewModelModuleBindingsParams
{
    Type ViewType { get; }
    Type ViewModelType { get; }
}

public delegate void SelectionChangedEventHandler(Guid oid);
