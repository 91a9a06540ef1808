/*
 * Request model listing folder types and a flag to exclude custom properties, tagged with the
 * ModelProperty aliases FoTy and ExCu.
 */
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Constants.FolderType;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class RootFolderChildrenParameters
    {
        [ModelProperty(PropertyAlias = "FoTy")]
        public IList<FolderTypeEnum> FolderTypeEnums { get; set; }

        [ModelProperty(PropertyAlias = "ExCu")]
        public bool ExcludeCustomProperties { get; set; }
    }
}
