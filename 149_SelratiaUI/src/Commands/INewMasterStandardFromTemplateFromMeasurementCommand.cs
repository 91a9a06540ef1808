/*
 * Joins ICommand with IBaseCommandAsyncWithBaseResult over
 * NewMasterStandardFromTemplateFromMeasurementCommandParameters; no members of its own.
 */
using Selratia.Domain.Commands;

namespace Selratia.Ui.Commands;

public interface INewMasterStandardFromTemplateFromMeasurementCommand : ICommand, IBaseCommandAsyncWithBaseResult<NewMasterStandardFromTemplateFromMeasurementCommandParameters>
{
}
