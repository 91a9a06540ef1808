using System.ComponentModel;

namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// A data source a data context holds and hands to its widgets; it reports changes and is disposed
/// together with its context.
/// </summary>
public interface IDataSource : INotifyPropertyChanged, IDisposable
{
}
