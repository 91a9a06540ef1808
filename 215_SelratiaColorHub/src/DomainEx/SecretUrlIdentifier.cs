/*
 * Links a newly generated sequential id to a resource id. The expiration starts at the Unix epoch
 * until it is assigned.
 */
using Selratia.ColorHub.Domain;

namespace Selratia.ColorHub.DomainEx;

public class SecretUrlIdentifier : DomainObject
{
    public SecretUrlIdentifier(Guid resourceId) : this(SequentialGuidCreatorStatic.NewGuid(), resourceId)
    {
    }

    /// <summary>
    /// Private, so code outside the class can only create instances through the public constructor,
    /// which generates a fresh id.
    /// </summary>
    private SecretUrlIdentifier(Guid id, Guid resourceId) : base(id)
    {
        ResourceId = resourceId;
        Expiration = DateTime.UnixEpoch;
    }

    public Guid ResourceId { get; set; }
    public DateTime Expiration { get; set; }
}
