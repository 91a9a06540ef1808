/*
 * Request carrying a single folder id. An unset id is Guid.Empty.
 */
using System;

namespace Selratia.Domain.Tuples;

public class LibraryStandardFolderRequestDto
{
    public Guid FolderOid { get; set; }
}
