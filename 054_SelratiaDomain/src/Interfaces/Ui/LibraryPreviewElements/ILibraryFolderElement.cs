/*
 * Read-only folder description: identifier, name, folder type and a root-folder flag.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface ILibraryFolderElement
{
    Guid Oid { get; }
    bool IsRootFolder { get; }
    string Name { get; }
    FolderType FolderType { get; }
}
