/*
 * Exposes formulation parameters from the sample aggregate, raising property-change notifications
 * through INotifyPropertyChanged.
 */
using System.ComponentModel;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasFormulationParameters : INotifyPropertyChanged
    {
        FormulationParameters FormulationParameters { get; }
    }
}
