/*
 * Read-only view of a user group for the matching context. Each get-only property is set once from
 * the constructor parameter of the same name. The external link, link name, type and record status
 * may be null.
 */
namespace Selratia.Produce.Matching.Application.UserGroupContext;

public class MatchingUserGroup (Guid oid, string name, string email, string id, string? externalLink, string? externalLinkName, int? type, int? recordStatus)
{
    public Guid Oid { get; } = oid;
    public string Name { get; } = name;
    public string Email { get; } = email;
    public string Id { get; } = id;
    public string? ExternalLink { get; } = externalLink;
    public string? ExternalLinkName { get; } = externalLinkName;
    public int? Type { get; } = type;
    public int? RecordStatus { get; } = recordStatus;
}
