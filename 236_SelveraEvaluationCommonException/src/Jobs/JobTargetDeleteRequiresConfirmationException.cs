using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Asks for confirmation before deleting a target that has batches, carrying the target id, not the
/// job id, with HTTP 400.
/// </summary>
public class JobTargetDeleteRequiresConfirmationException : DomainException
{
    public JobTargetDeleteRequiresConfirmationException(Guid targetId)
        : base(ExceptionDefinitions.JobTargetDeleteRequiresConfirmation, targetId.ToString(), HttpStatusCode.BadRequest)
    {
    }
}
