using System;

namespace Selratia.Domain.Constants;

/// <summary>
/// Oids of the built-in user groups that a new database is seeded with; every new user is linked
/// to the Default group.
/// </summary>
public static class USER_GROUP
{
    public static readonly Guid Default = new Guid("{A1F2D22C-F38F-4BAC-8C00-AE23C31EF1F0}");
    public static readonly Guid Administrator = new Guid("{1B316B68-23E6-4EC1-AFB4-300F70D4D7B2}");
    public static readonly Guid Expert = new Guid("{4EC85976-23AB-4084-84D9-B9439CEDDBF5}");
    public static readonly Guid Standard = new Guid("{6F7F8F84-EB3C-4B2A-AB6D-39D325DA794F}");
}
