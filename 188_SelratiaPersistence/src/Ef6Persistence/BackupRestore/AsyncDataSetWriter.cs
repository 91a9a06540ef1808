/*
 * Bulk-loads the first table of a DataSet into the SQL Server table of the same name under the
 * context's schema, using SqlBulkCopy on the connection string of a ColibriDbContext built from a
 * read-only Colibri connection. The overloads without a connection get one from an
 * IUserDbConnection created by the object factory. The synchronous overloads run the async path on
 * the thread pool and block until it ends.
 */
using System.Data;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.Ef6Persistence.Interfaces;

namespace Selratia.Persistence.Ef6Persistence.BackupRestore
{
    public class AsyncDataSetWriter : IAsyncDataSetWriter
    {
        private readonly IObjectFactory objectFactory;

        public AsyncDataSetWriter(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public async Task WriteDatasetAsync(DataSet ds)
        {
            var userConnection = objectFactory.Create<IUserDbConnection>();
            await WriteDatasetAsync(ds, userConnection.ReadonlyColibriDbConnection);
        }

        public async Task WriteDatasetAsync(DataSet ds, IReadonlyColibriDbConnection colibriDbConnection)
        {
            // A null DataSet writes nothing. Only Tables[0] is copied, and a table with no rows
            // fails at Rows[0] with an exception that the catch below does not wrap.
            if (ds == null)
                return;

            using (IEf6DbContext ctx = new ColibriDbContext(colibriDbConnection))
            {
                using (var bulkCopy = new Microsoft.Data.SqlClient.SqlBulkCopy(ctx.Database.Connection.ConnectionString))
                {
                    DataTable dataTable = ds.Tables[0];
                    var columnName = "";
                    try
                    {
                        // The first row's ItemArray has one slot per column, and each column is
                        // mapped to a destination column of the same name, so the target table
                        // must have every one of those names.
                        var objects = dataTable.Rows[0].ItemArray;
                        bulkCopy.ColumnMappings.Clear();
                        for (var i = 0; i < objects.Length; i++)
                        {
                            columnName = dataTable.Columns[i].ColumnName;
                            bulkCopy.ColumnMappings.Add(new Microsoft.Data.SqlClient.SqlBulkCopyColumnMapping(columnName, columnName));
                        }

                        // For example, schema dbo and table Orders give the destination
                        // dbo.Orders.
                        bulkCopy.DestinationTableName = $"{ctx.DbSchema}.{dataTable.TableName}";
                        await bulkCopy.WriteToServerAsync(dataTable);
                    }
                    catch (System.InvalidOperationException ex)
                    {
                        // columnName still holds the last name mapped, or is empty if the failure
                        // came first; the original exception is not attached as the inner
                        // exception.
                        throw new System.InvalidOperationException($"{ex.Message} columnName:{columnName} dataTable:{dataTable.TableName}");
                    }
                }
            }
        }

        public void WriteDataset(DataSet ds)
        {
            var userConnection = objectFactory.Create<IUserDbConnection>();
            WriteDataset(ds, userConnection.ReadonlyColibriDbConnection);
        }

        public void WriteDataset(DataSet ds, IReadonlyColibriDbConnection colibriDbConnection)
        {
            // Task.Run keeps the async body off the caller's synchronization context, so Wait does
            // not block on it; failures reach the caller wrapped in an AggregateException.
            Task.Run(() => WriteDatasetAsync(ds, colibriDbConnection)).Wait();
        }
    }
}
