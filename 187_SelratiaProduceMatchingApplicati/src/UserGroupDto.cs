/*
 * Mutable pair of a group's oid and name; Name starts empty.
 */
namespace Selratia.Produce.Matching.Application.UserGroupContext;

public class UserGroupDto
{
    public Guid Oid { get; set; }
    public string Name { get; set; } = string.Empty;
}
