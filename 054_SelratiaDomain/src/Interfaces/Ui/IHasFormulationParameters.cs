using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Domain.Interfaces.Ui;

/// <summary>
/// Unlike the other parameter blobs, this type comes from the sample aggregate, not the job
/// aggregate.
/// </summary>
public interface IHasFormulationParameters
{
  /// <remarks>
  /// When a job has been loaded or matching has not yet been run this method might return null.
  /// </remarks>
  FormulationParameters FormulationParameters();
}
