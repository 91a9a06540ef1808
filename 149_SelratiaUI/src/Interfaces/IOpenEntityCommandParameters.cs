/*
 * Parameters for opening an entity: its Oid, the main view model and the folder type.
 */
using Selratia.Domain.Constants;
using System;

namespace Selratia.Ui.Interfaces
{
    public interface IOpenEntityCommandParameters
    {
        Guid Oid { get; }
        IMainViewModel MainViewModel { get; }
        FolderType FolderType { get; }
    }
}
