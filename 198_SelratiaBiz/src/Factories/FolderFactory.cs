/*
 * Creates Folder entities. The plain overload returns a blank folder with a new Oid and the Added
 * state, and the named overloads fill in name, type, memo and UTC timestamps on top of it.
 */
using static Selratia.Domain.Constants.FolderType;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class FolderFactory : EntityFactoryBase<Folder>, IFolderFactory
    {
        #region IFactory

        public Folder CreateFolder()
        {
            return Create();
        }

        public Folder CreateFolder(string name, FolderTypeEnum folderType, string memo)
        {
            var folder = CreateFolder();
            folder.Name = name;
            folder.FolderType = folderType; 
            folder.Memo = memo;
            // Each date reads UtcNow separately, so the two values can differ by a few ticks.
            folder.CreationDate = DateTime.UtcNow;
            folder.ModificationDate = DateTime.UtcNow;

            return folder;
        }

        public Folder CreateFolder(string name, FolderTypeEnum folderType)
        {
            // Passes an empty memo rather than null.
            return CreateFolder(name, folderType, "");
        }

        #endregion
    }

}
