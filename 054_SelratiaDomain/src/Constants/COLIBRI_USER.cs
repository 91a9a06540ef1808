using System;

namespace Selratia.Domain.Constants;

/// <summary>
/// Oid of the built-in Administrator user that a new database is seeded with; the user
/// administration keeps it from being deleted.
/// </summary>
public static class COLIBRI_USER
{
    public static readonly Guid BuiltInAdministrator = new Guid("{90EDDB48-F401-4465-94BC-4FDB4D059B0E}");
}
