/*
 * Builds an EvaluationDbContext for EF Core design-time tools such as migrations, using a fixed
 * local SQL Server connection string instead of the settings service the runtime provider uses.
 */
using Selvera.Evaluation.Infrastructure.Providers;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Selvera.Evaluation.Infrastructure.DbContext;

public class EvaluationDesignTimeDbContextFactory : IDesignTimeDbContextFactory<EvaluationDbContext>
{
    public EvaluationDbContext CreateDbContext(string[] args)
    {
        var optionsBuilder = new DbContextOptionsBuilder<EvaluationDbContext>();
        optionsBuilder.UseSqlServer(
            "Server=(local);Database=eval-dev;Trusted_Connection=True;TrustServerCertificate=True;MultipleActiveResultSets=true",
            sqlOptions =>
            {
                // Same history table name and schema as DbContextProvider, so the tools and the
                // running app read one migration record.
                sqlOptions.MigrationsHistoryTable("__MigrationsHistory", "eval");
            });

        return new EvaluationDbContext(optionsBuilder.Options, new UserGroupScope());
    }
}
