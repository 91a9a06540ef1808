namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Turns typed DataSets and their schemas into strings (optionally compressed) for the web API
/// transport of the classic data access.
/// </summary>
public interface IDataSetFormatterService
{
}
