/*
 * Not-found error for a job, carrying its id and HTTP 404.
 */
namespace Selvera.Evaluation.Common.Exceptions.Jobs
{
    public class JobNotFoundException(Guid jobId) 
        : EntityNotFoundException(ExceptionDefinitions.JobNotFound, jobId.ToString(), null);
}
