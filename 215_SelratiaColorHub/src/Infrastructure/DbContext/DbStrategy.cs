/*
 * Names database strategies by id; SQL Server, with id SQLSERVER, is the only one defined.
 */
namespace Selratia.ColorHub.Infrastructure.DbContext;

public class DbStrategy
{
    private DbStrategy(string id)
    {
        Id = id;
    }

    public string Id { get; }

    public static readonly DbStrategy MsSql = new ("SQLSERVER");
}
