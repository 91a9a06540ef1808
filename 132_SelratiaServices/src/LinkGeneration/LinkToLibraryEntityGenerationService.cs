/*
 * Builds a link to a library entity from the base URL, a separator, "main/library", the folder
 * segment from FolderTypeToLibraryLinkMapper and the entity Guid. An unsupported folder type
 * throws before any link is returned.
 */
using Selratia.Domain.Constants;
using System;
using System.Text;

namespace Selratia.Services.LinkGeneration
{
    public class LinkToLibraryEntityGenerationService : ILinkToLibraryEntityGenerationService
    {
        private const char pathSeparator = '/';
        
        public char PathSeparator => pathSeparator; 
        
        public string LibraryRoute => "library";

        public string MainLibraryRoute => $"{"main"}{PathSeparator}{LibraryRoute}";

        public string GenerateLinkToLibraryEntity(string baseUrl, FolderType folderType, Guid oid)
        {
            var builder = new StringBuilder();
            // baseUrl must be non-empty because its last character is read, and a trailing slash
            // is not doubled. Both "host" and "host/" give "host/main/library/standards/{oid}",
            // with the Guid in its default hyphenated form.
            builder.Append(baseUrl)
                .Append(baseUrl[baseUrl.Length - 1] == PathSeparator    ? string.Empty : PathSeparator)
                .Append(MainLibraryRoute)
                .Append(PathSeparator)
                .Append(FolderTypeToLibraryLinkMapper.MapFolderTypeToLibraryLink(folderType))
                .Append(PathSeparator)
                .Append(oid.ToString());

            return builder.ToString();
        } 
    }
}
