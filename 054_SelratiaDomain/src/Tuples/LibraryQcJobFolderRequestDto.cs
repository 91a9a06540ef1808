/*
 * Request carrying one folder id. It stays Guid.Empty unless assigned.
 */
using System;

namespace Selratia.Domain.Tuples;

public class LibraryQcJobFolderRequestDto
{
    public Guid FolderOid { get; set; }
}
