/*
 * Not-found error for a batch, carrying its id and HTTP 404.
 */
namespace Selvera.Evaluation.Common.Exceptions.Batches;

public class BatchNotFoundException(Guid batchId)
    : EntityNotFoundException(ExceptionDefinitions.BatchNotFound, batchId.ToString(), null);
