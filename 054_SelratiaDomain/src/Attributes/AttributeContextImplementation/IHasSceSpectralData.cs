/*
 * Exposes SCE spectral values as a nullable array and raises property change notifications.
 */
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasSceSpectralData : INotifyPropertyChanged
{
    double[]? SceSpectralData { get; }
}
