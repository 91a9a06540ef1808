/*
 * Declares how a Folder is built: without arguments, or from a name and folder type, with or
 * without a memo.
 */
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IFolderFactory : IEntityFactoryBase<Folder>
    {
        Folder CreateFolder();
        Folder CreateFolder(string name,
            Constants.FolderType.FolderTypeEnum folderType,
            string memo);

        Folder CreateFolder(string name,
            Constants.FolderType.FolderTypeEnum folderType
            );
    }
}
