/*
 * Context that returns an existing attribute of the requested type or creates one.
 */
using System.ComponentModel;

namespace Selratia.Domain.Attributes;

public interface IAttributeContext : INotifyPropertyChanged
{
    T GetOrCreateAttribute<T>() where T : class, IAttributeCore;
}
