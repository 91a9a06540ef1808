/*
 * Maps a folder type to the path segment used in library links. Only StandardId is mapped, to
 * "standards", and any other value throws NotSupportedException. The FolderType overload unwraps
 * its Enum and defers to the enum overload.
 */
using Selratia.Domain.Constants;
using System;

namespace Selratia.Services.LinkGeneration
{
    public static class FolderTypeToLibraryLinkMapper
    {
        public static string MapFolderTypeToLibraryLink(FolderType folderType)
        {
            return MapFolderTypeToLibraryLink(folderType.Enum);
        }

        public static string MapFolderTypeToLibraryLink(FolderType.FolderTypeEnum folderTypeEnum)
        {
            switch (folderTypeEnum)
            {
                case FolderType.FolderTypeEnum.StandardId:
                    return "standards";

                default:
                    throw new NotSupportedException($"FolderType {folderTypeEnum})is currently not supported for link generation");
            }
        }
    }
}
