/*
 * Persistence model for a folder in a tree: ParentFolderOid and ParentFolderO point up,
 * InverseParentFolderO holds the children, and further collections link its samples, results,
 * color qualities and user-group entries.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Folder
{
    /// <summary>
    /// Starts four of the five collections as empty sets so they can be enumerated or added to at
    /// once; ColorQualities is not set here and stays null until assigned or loaded.
    /// </summary>
    public Folder()
    {
        this.FolderSample = new HashSet<FolderSample>();
        InverseParentFolderO = new HashSet<Folder>();
        this.Result = new HashSet<Result>();
        this.UserGroupFolder = new HashSet<UserGroupFolder>();
    }

    public Guid FolderOid { get; set; }

    public int FolderType { get; set; }

    public string? Name { get; set; }

    public string? Memo { get; set; }

    public DateTime CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public string? Id { get; set; }

    public int? Status { get; set; }

    public int? Passed { get; set; }

    public Guid? SlotOid { get; set; }

    public string? ColibriUser { get; set; }

    public int? StrategyCode { get; set; }

    public int? RecordStatus { get; set; }

    public int? MeasurePolicy { get; set; }

    public string? QcmethodName { get; set; }

    public string? ColorPreview { get; set; }

    public Guid? ParentFolderOid { get; set; }

    public Guid? SharedBlobOid { get; set; }

    public string? Discriminator { get; set; }

    public virtual Folder? ParentFolderO { get; set; }

    public virtual ICollection<FolderSample> FolderSample { get; set; }

    /// <summary>
    /// Children of this folder; ToFolderNode walks this set recursively to build the nested node
    /// tree.
    /// </summary>
    public virtual ICollection<Folder> InverseParentFolderO { get; set; }

    public virtual ICollection<Result> Result { get; set; }

    public virtual ICollection<ColorQuality>? ColorQualities { get; set; }

    public virtual ICollection<UserGroupFolder>? UserGroupFolder { get; set; }
}
