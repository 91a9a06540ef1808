/*
 * Joins ICommand with IBaseCommandAsyncWithBaseResult over
 * NewMasterStandardFromMeasurementCommandParameters; adds nothing.
 */
using Selratia.Domain.Commands;

namespace Selratia.Ui.Commands;

public interface INewMasterStandardFromMeasurementCommand : ICommand, IBaseCommandAsyncWithBaseResult<NewMasterStandardFromMeasurementCommandParameters>
{
}
