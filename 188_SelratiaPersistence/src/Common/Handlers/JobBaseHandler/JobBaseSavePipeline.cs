/*
 * Assembles the save pipeline for JobBase-derived entities by giving the generic base the blob
 * QC-job save handler and the JobBase spectrum save handler, in that order.
 */
namespace Selratia.Persistence.Common.Handlers.JobBaseHandler;
using Selratia.Domain.DbEntities.JobAggregate;

public class JobBaseSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : JobBase
{
  public JobBaseSavePipeline(SaveBlobQcJobHandler<TEntity> saveBlobQcJobHandler, SaveJobBaseSpectrumHandler<TEntity> saveJobBaseSpectrumHandler) : base(saveBlobQcJobHandler, saveJobBaseSpectrumHandler)
  { }
}
