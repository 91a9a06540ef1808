/*
 * Saves every change staged on the provider's current context and converts known uniqueness
 * failures into domain exceptions. When Complete fails, it logs the error, runs the name check and
 * then the key check; the first match throws its domain exception. If neither matches, the
 * original exception is rethrown. The checks inspect an inner SqlException or SqliteException, or
 * the outer message raised by an in-memory provider.
 */
using System;

using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.Data.Sqlite;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class UnitOfWork : IUnitOfWork
{
    private readonly IDbContextProvider<BrandAndDesignDbContext> contextProvider;
    private readonly ILogger<UnitOfWork> logger;

    public UnitOfWork(IDbContextProvider<BrandAndDesignDbContext> contextProvider, ILogger<UnitOfWork> logger)
    {
        this.logger = logger;
        this.contextProvider = contextProvider;
    }

    public void Complete()
    {
        BrandAndDesignDbContext dbContext = contextProvider.GetDbContext();
        try
        {
            dbContext.SaveChanges();
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error during 'Complete'.");
            TryThrowDomainException(e);
            // This line is reached only when no check threw, and the bare throw keeps the original
            // stack trace.
            throw;
        }
    }

    private static void TryThrowDomainException(Exception ex)
    {
        // The order matters. A SQLite folder/name clash also contains "UNIQUE constraint failed",
        // so running the key check first would replace DuplicatedNameException with the more
        // general DuplicatedKeyException.
        CheckDuplicatedNameException(ex);
        CheckDuplicatedKeyException(ex);
    }

    private static void CheckDuplicatedNameException(Exception e)
    {
        if (e.InnerException is SqlException sqlException)
        {
            var message = sqlException.Message;
            
            if (!string.IsNullOrEmpty(message) && message.Contains("IX_AbstractBrands_FolderOid_Name"))
            {
                // On SQL Server the duplicated name is recovered from the message text. The SQLite
                // branch below passes an empty name instead.
                throw new DuplicatedNameException(SqlExceptionErrorExtractor.TryGetNameOfDuplicatedNameExceptionMessage(message));
            }
        }

        if (e.InnerException is SqliteException liteException &&
            liteException.Message.Contains("UNIQUE constraint failed: AbstractBrands.FolderOid, AbstractBrands.Name"))
        {
            throw new DuplicatedNameException("");
        }
    }

    private static void CheckDuplicatedKeyException(Exception ex)
    {
        // SqlException.Number is compared with GetHashCode of the two SqlExceptions values; either
        // match counts as a duplicated key.
        if (ex.InnerException is SqlException sqlException && (SqlExceptions.DuplicatedKeyError.GetHashCode() == sqlException.Number ||
                                                               SqlExceptions.UniqueConstraintError
                                                                   .GetHashCode() == sqlException.Number))
        {
            throw new DuplicatedKeyException();
        }
        
        if(IsDuplicatedKeyInMemoryDbException(ex)) throw new DuplicatedKeyException();
        
        if(IsDuplicatedKeyInSqLiteException(ex)) throw new DuplicatedKeyException();
    }
    
    private static bool IsDuplicatedKeyInMemoryDbException(Exception ex)
    {
        return ex.Message.Contains("An item with the same key has already been added");
    }

    private static bool IsDuplicatedKeyInSqLiteException(Exception ex)
    {
        return ex.InnerException is SqliteException sqlException &&
               sqlException.Message.Contains("UNIQUE constraint failed");
    }
}
