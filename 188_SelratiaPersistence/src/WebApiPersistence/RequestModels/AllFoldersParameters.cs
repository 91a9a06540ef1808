/*
 * Request model carrying a list of folder types, tagged with the short ModelProperty alias FoTy.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Constants.FolderType;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class AllFoldersParameters
    {
        [ModelProperty(PropertyAlias = "FoTy")]
        public List<FolderTypeEnum> FolderTypeEnums { get; set; }
    }
}
