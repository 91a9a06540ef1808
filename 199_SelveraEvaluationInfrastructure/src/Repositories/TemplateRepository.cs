/*
 * Reads and writes templates through the shared base repository, treating the default template
 * specially. The default is found by its flag, and bulk deletion keeps default templates. Adds and
 * updates go through the base implementation; a SQL Server duplicate-key error naming the template
 * name index becomes a DuplicateTemplateNameException, and any other is rethrown.
 */
using Selvera.Evaluation.Common.Exceptions.Templates;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Configurators;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Repositories;

public class TemplateRepository(IDbContextProvider<EvaluationDbContext> context)
    : BaseRepository<Template, EvaluationDbContext, Guid>(context), ITemplateRepository
{
    public async Task<IList<Template>> GetAllTemplatesAsync(bool trackChanges, CancellationToken ct)
    {
        return await GetEntitiesAsync(trackChanges, ct);
    }

    public async Task<Template?> GetDefaultTemplateAsync(bool trackChanges, CancellationToken ct)
    {
        var query = _dbSet.Where(t => t.IsDefaultTemplate);
        // Without tracking, the returned template is detached, so later SaveChanges calls on this
        // context ignore edits to it.
        var defaultTemplate = trackChanges
            ? await query.FirstOrDefaultAsync(ct)
            : await query.AsNoTracking().FirstOrDefaultAsync(ct);
        return defaultTemplate;
    }

    public override async Task<int> DeleteAllAsync(CancellationToken ct)
    {
        // Templates are loaded before removal, so the returned count is the number loaded rather
        // than a figure reported by the database.
        var nonDefaultTemplates = await _dbSet
            .Where(t => !t.IsDefaultTemplate)
            .ToListAsync(ct);

        _dbSet.RemoveRange(nonDefaultTemplates);
        await _context.SaveChangesAsync(ct);

        return nonDefaultTemplates.Count;
    }

    public override async Task AddEntityAsync(Template newTemplate, CancellationToken ct)
    {
        try
        {
            await base.AddEntityAsync(newTemplate, ct);
        }
        catch (DbUpdateException e) when (e.InnerException is SqlException
            {
                // 2601 and 2627 are the SQL Server errors for a duplicate key in a unique index
                // and a unique constraint.
                Number: 2601 or 2627
            } sqlEx)
        {
            // The error number alone does not say which unique index was hit, so the index name is
            // looked for in the message text.
            if (sqlEx.Message.Contains(TemplateEntityTypeConfigurator.TemplateNameIndexName))
            {
                throw new DuplicateTemplateNameException(newTemplate.Name);
            }
            throw;
        }
    }

    public override async Task UpdateEntityAsync(Template existingTemplate, CancellationToken ct)
    {
        try
        {
            await base.UpdateEntityAsync(existingTemplate, ct);
        }
        catch (DbUpdateException e) when (e.InnerException is SqlException
            {
                Number: 2601 or 2627
            } sqlEx)
        {
            if (sqlEx.Message.Contains(TemplateEntityTypeConfigurator.TemplateNameIndexName))
            {
                throw new DuplicateTemplateNameException(existingTemplate.Name);
            }
            throw;
        }
    }
}
