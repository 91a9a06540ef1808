/*
 * Signals that an assessment request carries no sample id. The batch-container constructor puts
 * the id both in the message and in Details.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class MissingSampleIdException : DomainException
    {
        public MissingSampleIdException() { }

        public MissingSampleIdException(string batchContainerId) :
            base($"The assessment request for '{batchContainerId}' has no sample id.")
        {
            // The batch container id is recorded under the key "pa_jobdetail_batchId".
            Details.Add("pa_jobdetail_batchId", batchContainerId);
        }

        public override string ErrorCode => ErrorMetadata.MissingSampleId.Code;

        public override string Title => ErrorMetadata.MissingSampleId.Title;
    }
}
