using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

namespace Selratia.Domain.Interfaces.Ui;

/// <summary>
/// Exposes the template data through a parameterless method, like the four parameter interfaces
/// that follow.
/// </summary>
public interface IHasColormatchTemplateData
{
  /// <remarks>
  /// When a job has been loaded or matching has not yet been run this method might return null.
  /// </remarks>
  ColormatchTemplateData ColormatchTemplateData();
}
