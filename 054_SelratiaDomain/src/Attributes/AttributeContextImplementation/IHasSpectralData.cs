/*
 * Exposes spectral values as a nullable array and raises property change notifications.
 */
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasSpectralData : INotifyPropertyChanged
{
    double[]? SpectralData { get; }
}
