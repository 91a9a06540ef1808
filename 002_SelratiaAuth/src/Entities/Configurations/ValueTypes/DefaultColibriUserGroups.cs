/*
 * Names a collection of NonEmptyGuid values as DefaultColibriUserGroups, passed unchanged to
 * NonEmptyGuids.
 */
using System.Collections.Generic;
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class DefaultColibriUserGroups : NonEmptyGuids
{
    public DefaultColibriUserGroups(IReadOnlyCollection<NonEmptyGuid> guids) : base(guids)
    {
    }
}
