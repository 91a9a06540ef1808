using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using System;

namespace Selratia.BusinessObject {

    /// <summary>
    /// Base class for all folder types.
    /// </summary>
    public class FolderWithTypeImpl: FolderImpl {

        /// <summary>
        /// Kept separately from the row so the setter can change the type without touching the
        /// folder row.
        /// </summary>
        private FolderType folderType;

        /// <summary>
        /// Creates a typed folder from a folder OID only, with no existing row or owning BO.
        /// </summary>
        public FolderWithTypeImpl(FolderType folderType, Guid folderOid, CustomPropertiesType propertiesTableType)
            : base(folderOid, propertiesTableType) {
            this.folderType = folderType;
        }

        /// <summary>
        /// Create a FolderWithTypeInstance for an existing folder.
        /// </summary>
        /// <param name="folderRow"></param>
        /// <param name="propertiesTableType"></param>
        public FolderWithTypeImpl(FolderDS.FolderRow folderRow, CustomPropertiesType propertiesTableType)
            : this(FolderType.GetFolderType(folderRow.FolderType), (FolderBO)folderRow.Table.DataSet, folderRow, propertiesTableType) {
        }

        /// <summary>
        /// Constructor for all sub classes.
        /// </summary>
        /// <param name="folderType">Type of the folder BO to be created</param>
        /// <param name="folderBo">Referance BO wher the folder BO instance will be provided by</param>
        /// <param name="folderRow">Folder data row the BO instance should be initialized with</param>
        /// <param name="propertiesTableType">The containers table type the custom properties should be loaded for</param>
        public FolderWithTypeImpl(FolderType folderType, FolderBO folderBo, FolderDS.FolderRow folderRow, CustomPropertiesType propertiesTableType)
            : base(folderBo, folderRow, propertiesTableType) {
            this.folderType = folderType;
        }

        /// <summary>
        /// The type is held only in memory; setting it does not write back to the folder row.
        /// </summary>
        public override FolderType FolderType {
            get { return folderType; }
            set { folderType = value; }
        }
    }
}
