using System.Configuration;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using Microsoft.Data.SqlClient;
using FirebirdSql.Data.FirebirdClient;

namespace Selratia.Dialogs;

public class DbProvider
{
    /// <summary>
    /// A null factory leaves the instance unregistered, out of the lookup and with a null
    /// Namespace. A repeated name makes Dictionary.Add throw.
    /// </summary>
    DbProvider(string ns, DbProviderFactory dbProviderFactory)
    {
        if (dbProviderFactory != null)
        {
            Namespace = ns;
            RegisterFactory(ns, dbProviderFactory);
            Dictionary.Add(ns, this);
        }
    }

    /// <summary>
    /// Must stay declared above the provider fields: static initializers run in text order, and the
    /// constructor adds to this dictionary.
    /// </summary>
    static readonly Dictionary<string, DbProvider> Dictionary = new();

    public static readonly DbProvider MicrosoftSqlServer = new("Microsoft.Data.SqlClient", SqlClientFactory.Instance);
    public static readonly DbProvider Firebird           = new("FirebirdSql.Data.FirebirdClient", FirebirdClientFactory.Instance);
    public static readonly DbProvider OleDb              = new("System.Data.OleDb", OleDbFactory.Instance);
    public static readonly DbProvider Odbc               = new("System.Data.Odbc", OdbcFactory.Instance);

    /// <summary>
    /// net48 has no DbProviderFactories.RegisterFactory: GetFactory looks the name up in the rows of
    /// the system.data section's provider table, which is read once and kept, so adding a row for the
    /// factory's type registers it. A name already listed keeps its row.
    /// </summary>
    static void RegisterFactory(string invariantName, DbProviderFactory dbProviderFactory)
    {
        var table = ((DataSet)ConfigurationManager.GetSection("system.data")).Tables[0];
        foreach (DataRow row in table.Rows)
        {
            if (string.Equals(row["InvariantName"] as string, invariantName, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
        }
        table.Rows.Add(invariantName, invariantName, invariantName, dbProviderFactory.GetType().AssemblyQualifiedName);
    }

    public string            Namespace       { get; }
    public DbProviderFactory GetFactory()    => DbProviderFactories.GetFactory(Namespace);

    /// <summary>
    /// Dictionary keys cannot be null, so null is looked up as "". Any unknown name falls back to
    /// SQL Server.
    /// </summary>
    public static DbProvider FromNamespaceOrDefault(string nameSpace) => Dictionary.GetValueOrDefault(nameSpace ?? "", defaultValue: MicrosoftSqlServer);
}
