/*
 * Assembles the load pipeline for JobBase-derived entities by giving the generic base the blob
 * QC-job handler and the spectrum handler, in that order.
 */
namespace Selratia.Persistence.Common.Handlers.JobBaseHandler;
using Selratia.Domain.DbEntities.JobAggregate;

public class JobBaseLoadPipeline<TEntity>: GenericLoadPipeline<TEntity> where TEntity : JobBase
{
  public JobBaseLoadPipeline(LoadBlobQcJobHandler<TEntity> loadBlobQcJobHandler, SpectrumHandler<TEntity> spectrumHandler) : base(loadBlobQcJobHandler, spectrumHandler)
 {}
}
