/*
 * Join row linking a user group to a folder, with an optional type code and notification flag, and
 * a folder navigation.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class UserGroupFolder
{
    public Guid ColibriUserGroupFolderOid { get; set; }

    public Guid ColibriUserGroupOid { get; set; }

    public Guid FolderOid { get; set; }

    public int? Type { get; set; }

    public bool? EmailNotification { get; set; }

    public virtual Folder FolderO { get; set; } = null!;
}
