/*
 * Exposes the identity of a job (name, business id, creation date and target) together with the
 * job settings it inherits.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IJobContext: IHasJobSettings
{
    string JobName { get; }

    string JobBusinessId { get; }

    DateTime JobCreationDate { get; }

    JobTarget JobTarget { get; }
}
