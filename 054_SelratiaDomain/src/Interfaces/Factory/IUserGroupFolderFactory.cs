/*
 * Declares a parameterless factory method that produces UserGroup_Folder entities.
 */
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IUserGroupFolderFactory : IEntityFactoryBase<UserGroup_Folder>
{
    UserGroup_Folder CreateUserGroup_Folder();
}
