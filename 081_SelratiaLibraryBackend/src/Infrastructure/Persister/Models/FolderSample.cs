/*
 * Join row placing one sample in one folder, carrying both Guid keys and navigations to the folder
 * and sample.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class FolderSample
{
    public Guid FolderSampleOid { get; set; }

    public Guid SampleOid { get; set; }

    public Guid FolderOid { get; set; }

    public virtual Folder FolderO { get; set; } = null!;

    public virtual Sample SampleO { get; set; } = null!;
}
