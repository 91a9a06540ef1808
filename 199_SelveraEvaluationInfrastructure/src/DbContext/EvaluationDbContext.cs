/*
 * Maps the evaluation domain to SQL Server. All tables go into the eval schema unless a
 * configurator says otherwise. Each entity's columns and relations come from the configurator
 * classes, and reads of jobs and templates are limited to the user group that the injected scope
 * reports. The scope is read when a query runs, not when the model is built, so one cached model
 * serves every group.
 */
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate.History;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;
using Selvera.Evaluation.Domain.Interfaces.Providers;
using Selvera.Evaluation.Infrastructure.DbContext.Configurators;
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.DbContext;

public class EvaluationDbContext(
    DbContextOptions<EvaluationDbContext> options,
    IUserGroupScope userGroupScope)
    : Microsoft.EntityFrameworkCore.DbContext(options)
{
    private readonly IUserGroupScope _userGroupScope = userGroupScope;

    public DbSet<Job> Jobs => Set<Job>();
    public DbSet<JobHistory> JobHistory => Set<JobHistory>();
    public DbSet<Batch> Batches => Set<Batch>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Tables and the migrations history share the eval schema.
        modelBuilder.HasDefaultSchema("eval");
        modelBuilder.ApplyConfiguration(new ImportedColorEntityTypeConfigurator());
        modelBuilder.ApplyConfiguration(new JobEntityTypeConfigurator());
        modelBuilder.ApplyConfiguration(new JobHistoryEntityTypeConfigurator());
        modelBuilder.ApplyConfiguration(new TemplateEntityTypeConfigurator());
        modelBuilder.ApplyConfiguration(new TargetColorEntityTypeConfigurator());
        modelBuilder.ApplyConfiguration(new BatchEntityTypeConfigurator());
        // EF Core reads a context field used in a query filter anew for each context instance.
        // Each query therefore compares against that context's current GroupOid, and jobs of other
        // groups stay hidden unless a query calls IgnoreQueryFilters.
        modelBuilder.Entity<Job>().HasQueryFilter(j => j.UserGroupOid == _userGroupScope.GroupOid);
        // Default templates pass the filter for every group. All other templates must belong to
        // the current group.
        modelBuilder.Entity<Template>().HasQueryFilter(t => t.IsDefaultTemplate || t.UserGroupOid == _userGroupScope.GroupOid);
        modelBuilder.Entity<Job>().HasQueryFilter(j => j.UserGroupOid == _userGroupScope.GroupOid);
        modelBuilder.Entity<Template>().HasQueryFilter(t => t.IsDefaultTemplate || t.UserGroupOid == _userGroupScope.GroupOid);
        base.OnModelCreating(modelBuilder);
    }
}
