/*
 * A user-group-backed partner with custom properties, exposing name, ID, email, users, roles, a
 * partner check, soft deletion and a type description.
 */
using System.Collections.Generic;

using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
	public interface IPartner : ICustomPropertyContainer, IBO
	{
		UserGroupDS.ColibriUserGroupRow ColibriUserGroupRow { get; }
		string Name { get; set; }
		string ID { get; set; }
		string Email { get; set; }
		IEnumerator<IUser> GetUserEnum();
		IEnumerator<IRole> GetRoleEnum();
		bool IsPartner();
		void SoftDelete();
		bool IsSoftDeleted();
		string GetTypeInfo();
	}
}
