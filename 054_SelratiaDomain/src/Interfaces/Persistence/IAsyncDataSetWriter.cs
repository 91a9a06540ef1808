/*
 * Declares how a DataSet is written, synchronously or asynchronously, with or without an
 * explicitly given database connection.
 */
using System.Data;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IAsyncDataSetWriter
{
    Task WriteDatasetAsync(DataSet ds);
    void WriteDataset(DataSet ds);
    void WriteDataset(DataSet ds, IReadonlyColibriDbConnection colibriDbConnection);
    Task WriteDatasetAsync(DataSet ds, IReadonlyColibriDbConnection colibriDbConnection);
}
