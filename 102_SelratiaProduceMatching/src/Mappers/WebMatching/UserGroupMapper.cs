/*
 * Copies each group's Oid and Name into a DTO, keeping input order; empty input gives an empty
 * array.
 */
using Selratia.Produce.Matching.Application.UserGroupContext;

namespace Selratia.Produce.Matching.Mappers.WebMatching;

public class UserGroupMapper
{
	public static UserGroupDto[] ToDto(IEnumerable<MatchingUserGroup> groups)
	{
		return
		[
			..groups.Select(g => new UserGroupDto
			{
				Oid = g.Oid,
				Name = g.Name
			})
		];
	}
}
