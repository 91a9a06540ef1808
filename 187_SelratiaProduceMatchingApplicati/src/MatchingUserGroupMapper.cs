using Selratia.Domain.DbEntities.UserAggregate;

namespace Selratia.Produce.Matching.Application.UserGroupContext;

public static class MatchingUserGroupMapper
{
    /// <summary>
    /// Copies each field one to one, so a changed property name on either side must be matched
    /// here.
    /// </summary>
    public static MatchingUserGroup ToMatchingUserGroup(ColibriUserGroup selratiaUserGroup) => new(
        oid: selratiaUserGroup.Oid,
        name: selratiaUserGroup.Name,
        email: selratiaUserGroup.EMail,
        id: selratiaUserGroup.ID,
        externalLink: selratiaUserGroup.ExternalLink,
        externalLinkName: selratiaUserGroup.ExternalLinkName,
        type: selratiaUserGroup.Type,
        recordStatus: selratiaUserGroup.RecordStatus);
}
