namespace Selratia.Domain.Interfaces.Ui;

/// <summary>
/// The id is returned as a string, not as a Guid.
/// </summary>
public interface IColibriSessionIdGenerator
{
  /// <returns>The generated session id</returns>
  string CreateNew();
}
