using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// An entity keyed by a Guid oid that reports its property changes; selections between widgets
/// are passed as lists of these.
/// </summary>
public interface IEntityWithNotifyingOid : IEntity<Guid>, INotifyPropertyChanged
{
}
