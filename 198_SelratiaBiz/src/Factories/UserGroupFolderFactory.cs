/*
 * Creates new UserGroup_Folder entities of the folder aggregate by delegating to the inherited
 * base Create.
 */
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
   public class UserGroupFolderFactory : EntityFactoryBase<UserGroup_Folder>,IUserGroupFolderFactory
    {
        public UserGroup_Folder CreateUserGroup_Folder()
        {
           return Create();
        }
    }
}
