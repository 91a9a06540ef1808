using System;

namespace Selratia.Domain.Constants;

/// <summary>
/// Oids of the built-in roles that a new database is seeded with (InitialData.GetRole) and that
/// the role administration keeps from being deleted.
/// </summary>
public static class DefaultRole
{
    public static readonly Guid Administrator = new Guid("{A19EB79D-149E-4E4D-A22B-22B9A19299EE}");
    public static readonly Guid Expert = new Guid("{5920FE46-B119-4565-A29E-A0CC0DC60AB8}");
    public static readonly Guid Standard = new Guid("{84909919-EEC5-409F-B5CC-66744E61C4ED}");
    public static readonly Guid QcExpert = new Guid("{4EAF38DB-B00C-4F86-9FBE-9EEF6B979F76}");
    public static readonly Guid QcStandard = new Guid("{947B7741-6937-40A7-86B7-B2664AF94D6C}");
}
