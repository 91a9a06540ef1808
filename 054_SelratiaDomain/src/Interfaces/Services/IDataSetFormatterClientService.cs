namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Client side of the DataSet formatter: sends schemas and changes, fills DataSets from answers.
/// </summary>
public interface IDataSetFormatterClientService : IDataSetFormatterService
{
}
