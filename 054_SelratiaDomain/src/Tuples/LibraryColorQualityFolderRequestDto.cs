/*
 * Request carrying one folder id. It is Guid.Empty unless assigned.
 */
using System;

namespace Selratia.Domain.Tuples;

public class LibraryColorQualityFolderRequestDto
{
    public Guid FolderOid { get; set; }
}
