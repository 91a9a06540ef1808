/*
 * Builds the brand and design EF context for either SQL Server or SQLite, depending on the
 * database type the connection string provider reports. The connection string is looked up for the
 * current platform id. GetDbContext caches one context per provider instance and returns it on
 * every later call. CreateNewDbContextAsync builds a fresh context on each call, and the caller
 * must dispose it. SQLite connections opened for the cached context are tracked and disposed after
 * the context in Dispose and DisposeAsync.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

public class BrandAndDesignDbContextProvider: IDbContextProvider<BrandAndDesignDbContext>, IShortLivingDbContextProvider
{
    private readonly IConnectionStringProvider connectionStringProvider;
    private readonly IColibriPlatformProvider platformProvider;
    
    /// <summary>
    /// Null until the first GetDbContext call, then shared by both database branches for the rest
    /// of the provider's lifetime.
    /// </summary>
    private BrandAndDesignDbContext? dbContext;

    /// <summary>
    /// SQLite connections opened by this provider; they are disposed together with this provider.
    /// </summary>
    private readonly List<DbConnection> sqLiteConnections = new List<DbConnection>();

    public BrandAndDesignDbContextProvider(IConnectionStringProvider connectionStringProvider, IColibriPlatformProvider platformProvider)
    {
        this.connectionStringProvider = connectionStringProvider;
        this.platformProvider = platformProvider;
    }

    public BrandAndDesignDbContext GetDbContext()
    {
        // The type is read on every call, but once a context is cached either branch returns it.
        // Any enum value other than MsSql or SqLite throws ArgumentOutOfRangeException.
        DatabaseTypeEnum databaseType = DatabaseType();
        return databaseType switch
        {
            DatabaseTypeEnum.MsSql => SqlServerBrandAndDesignDbContext(),
            DatabaseTypeEnum.SqLite => SqLiteBrandAndDesignDbContext(),
            _ => throw new ArgumentOutOfRangeException(nameof(databaseType), databaseType.ToString())
        };
    }

    public DatabaseTypeEnum DatabaseType()
    {
        return this.connectionStringProvider.DatabaseType();
    }

    private BrandAndDesignDbContext SqlServerBrandAndDesignDbContext()
    {
        if (this.dbContext is not null) return this.dbContext;
        // Runs the async factory on the thread pool and blocks until it finishes. .Result rethrows
        // any failure wrapped in an AggregateException.
        this.dbContext = Task.Run(() => this.CreateNewDbContextAsync()).Result;
        return this.dbContext;
    }

    public DatabaseTypeEnum GetDatabaseType()
    {
        return DatabaseType();
    }
    
    /// <summary>
    /// Never cached. For SQLite the context owns its connection, so disposing the context closes
    /// it.
    /// </summary>
    public async Task<BrandAndDesignDbContext> CreateNewDbContextAsync()
    {
        var platformId = this.platformProvider.GetPlatformId();
        var connectionString = await this.connectionStringProvider.GetBrandAndDesignConnectionStringAsync(platformId);

        // The callers build SQLite's SQL when the database type is SQLite, so the context follows it.
        if (DatabaseType() == DatabaseTypeEnum.SqLite)
        {
            // With contextOwnsConnection set to true, this connection is not added to
            // sqLiteConnections, so the provider's Dispose never touches it.
            var sqLiteDbContext = new BrandAndDesignDbContext(new DbContextOptionsBuilder<BrandAndDesignDbContext>()
                .UseSqlite(OpenSqLiteDb(connectionString), contextOwnsConnection: true)
                .Options);
            // The SQLite schema is prepared before the context is returned, so callers can query
            // at once.
            SqLiteSchema.EnsureCreated(sqLiteDbContext);
            return sqLiteDbContext;
        }
        
        // The migrations history table is placed in the same BdSchema schema as the entity tables.
        DbContextOptions<BrandAndDesignDbContext> options = new DbContextOptionsBuilder<BrandAndDesignDbContext>()
            .UseSqlServer(connectionString, x => 
                x.MigrationsHistoryTable("__MyMigrationsHistory", Constants.BdSchema))
            .Options;

        return new BrandAndDesignDbContext(options);
    }
    
    /// <summary>
    /// Like SQL Server, the context is created once and reused for the provider's lifetime, so the
    /// repositories and the unit of work of one request share its changes.
    /// </summary>
    private BrandAndDesignDbContext SqLiteBrandAndDesignDbContext()
    {
        if (this.dbContext is not null) return this.dbContext;
        string platformId = this.platformProvider.GetPlatformId();

        string connectionString =
            Task.Run(() => this.connectionStringProvider.GetBrandAndDesignConnectionStringAsync(platformId))
                .Result;

        DbConnection connection = OpenSqLiteDb(connectionString);
        // These options do not hand ownership of the connection to the context, so the provider
        // keeps it here and disposes it itself.
        this.sqLiteConnections.Add(connection);

        DbContextOptions<BrandAndDesignDbContext> options = new DbContextOptionsBuilder<BrandAndDesignDbContext>()
            .UseSqlite(connection)
            .Options;

        this.dbContext = new BrandAndDesignDbContext(options);
        SqLiteSchema.EnsureCreated(this.dbContext);
        return this.dbContext;
    }

    /// <summary>
    /// Opening the connection before handing it to EF makes the context use this one connection
    /// rather than opening and closing its own.
    /// </summary>
    private static DbConnection OpenSqLiteDb(string connectionString)
    {
        SqliteConnection connection = new SqliteConnection(connectionString);
        connection.Open();
        return connection;
    }
    
    public void Dispose()
    {
        // The context is disposed first and its connections after. Clearing the list means a
        // second Dispose call does not dispose the same connections again.
        this.dbContext?.Dispose();
        foreach (DbConnection connection in this.sqLiteConnections)
            connection.Dispose();
        this.sqLiteConnections.Clear();
    }

    /// <summary>
    /// Mirrors Dispose in the same order but awaits each asynchronous disposal.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if(this.dbContext is not null)
            await this.dbContext.DisposeAsync();
        foreach (DbConnection connection in this.sqLiteConnections)
            await connection.DisposeAsync();
        this.sqLiteConnections.Clear();
    }
}
