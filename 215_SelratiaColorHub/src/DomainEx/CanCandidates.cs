/*
 * Pairs the ids of accepted cans with the ids of rejected cans, both as lists supplied by the
 * caller.
 */
namespace Selratia.ColorHub.DomainEx
{
    public class CanCandidates
    {
        public CanCandidates(List<Guid> accepted, List<Guid> rejected)
        {
            AcceptedCans = accepted;
            RejectedCans = rejected;
        }
        public List<Guid> AcceptedCans { get; set; }
        public List<Guid> RejectedCans { get; set; }
    }
}
