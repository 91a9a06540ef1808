/*
 * Request naming one folder by id. The id defaults to Guid.Empty.
 */
using System;

namespace Selratia.Domain.Tuples;

public class LibraryRecipeFolderRequestDto
{
    public Guid FolderOid { get; set; }
}
