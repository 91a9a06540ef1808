/*
 * Positional record pairing a group Oid with its name, compared by value.
 */
using System;

namespace Selratia.Auth.Entities.ColibriUser;

public record ColibriUserGroupAndName(Guid Oid, string Name);
