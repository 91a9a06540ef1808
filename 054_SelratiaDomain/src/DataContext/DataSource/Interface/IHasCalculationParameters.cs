/*
 * Exposes the calculation parameters from the job aggregate and notifies listeners through
 * INotifyPropertyChanged when properties change.
 */
using System.ComponentModel;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasCalculationParameters : INotifyPropertyChanged
    {
        CalculationParameters CalculationParameters { get; }
    }
}
