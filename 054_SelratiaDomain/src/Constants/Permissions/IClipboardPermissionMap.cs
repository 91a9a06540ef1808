/*
 * Answers whether clipboard and transfer actions such as import, export, paste, copy, cut and link
 * copy are allowed, judged by folder type, item type and content type.
 */
using System;
using Selratia.Domain.DataContext;
using Selratia.Domain.Interfaces.Ui;

namespace Selratia.Domain.Constants.Permissions
{


    public interface IClipboardPermissionMap
    {
        /// <summary>
        /// Every check takes the same three arguments and returns a yes-or-no answer.
        /// </summary>
        bool HasImportPermission(FolderType folderType, Type type, Type contentType);
        bool HasExportPermission(FolderType folderType, Type type, Type contentType);
        bool HasPastePermission(FolderType folderType, Type type, Type contentType);
        bool HasCopyPermission(FolderType folderType, Type type, Type contentType);
        bool HasCutPermission(FolderType folderType, Type type, Type contentType);
        bool HasLinkCopyPermission(FolderType folderType, Type type, Type contentType);
    }
}
