/*
 * Root entity of the brand aggregate: a named record filed in a folder that owns Brand_Sample
 * links and Design children. FolderOid and the Folder reference are kept consistent by the
 * FolderOid setter, which drops a Folder that no longer matches. Cascading operations fan out
 * through Designs into their job, result and sample links and artworks. Deleting flags the whole
 * tree before the brand itself, while CreateNewGuids and UncoupleItemsForExport work on the
 * Brand_Sample links and call ClearIKnowWhatIAmDoing on Designs.
 */
#region

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;

#endregion

namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Brand : ModelBaseCustomProperties, IRoot, IClipboardPasteable, INameableWithParentFolderOid,
    IEntityWithParentFolderOid, ICloneableEntity, ICloneableDetailEntity, IModificationDate, IDeletable,
    IPreviewBrand, IEntityWithColorPreview
{
    #region Scalar Properties

    private Guid? folderOid;

    [ModelPropertyAttribute(PropertyAlias = "FoOi")]
    public Guid? FolderOid
    {
        get => folderOid;
        // After storing the value, the loaded Folder is kept only if its Oid equals the new value.
        // Example: Folder has Oid A; setting B clears Folder, setting A keeps it, and setting null
        // clears it.
        set
        {
            SetValuePersistent(ref folderOid, value);
            if (value == null || value != Folder?.Oid)
            {
                Folder = null;
            }
        }
    }

    private string name;

    [ModelPropertyAttribute(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value);
    }

    private string memo;

    [ModelPropertyAttribute(PropertyAlias = "Me")]
    public string Memo
    {
        get => memo;
        set => SetValuePersistent(ref memo, value);
    }

    /// <summary>
    /// Creation and modification dates start at the UTC time the object is built, so both begin
    /// equal unless overwritten.
    /// </summary>
    private DateTime creationDate = DateTime.UtcNow;

    [ModelPropertyAttribute(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value);
    }

    private string creator = string.Empty;

    [ModelPropertyAttribute(PropertyAlias = "Cr")]
    public string Creator
    {
        get => creator;
        set => SetValuePersistent(ref creator, value);
    }

    private DateTime modificationDate = DateTime.UtcNow;

    [ModelPropertyAttribute(PropertyAlias = "MoDa")]
    public DateTime ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value);
    }

    private string modifier = string.Empty;

    [ModelPropertyAttribute(PropertyAlias = "Mo")]
    public string Modifier
    {
        get => modifier;
        set => SetValuePersistent(ref modifier, value);
    }

    private string id;

    [ModelPropertyAttribute(PropertyAlias = "Id")]
    public string Id
    {
        get => id;
        set => SetValuePersistent(ref id, value);
    }

    private int? status;

    [ModelPropertyAttribute(PropertyAlias = "St")]
    public int? Status
    {
        get => status;
        set => SetValuePersistent(ref status, value);
    }

    #endregion

    #region Navigational Properties

    private ManualTrackingCollection<Brand_Sample> brandSample;

    /// <summary>
    /// Collection getters create an empty collection on first read and never return null.
    /// </summary>
    [ModelPropertyAttribute(PropertyAlias = "BrSa")]
    public virtual ManualTrackingCollection<Brand_Sample> BrandSample => brandSample ??= [];

    private ManualTrackingCollection<Design> designs;

    [ModelPropertyAttribute(PropertyAlias = "De")]
    public virtual ManualTrackingCollection<Design> Designs => designs ??= [];

    private Folder folder;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Fo")]
    public virtual Folder Folder
    {
        get => folder;
        set => SetValue(ref folder, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Always reads as an empty array; assigned values are discarded.
    /// </summary>
    [TransientAttribute(PropertyAlias = "TiSt")]
    public byte[] TimeStamp
    {
        get => Array.Empty<byte>();
        set { }
    }

    /// <summary>
    /// Folder is cleared before the Oid changes because only the Oid is known here; the setter
    /// would also clear a mismatched Folder.
    /// </summary>
    public void ChangeFolder(Guid newFolderOid)
    {
        Folder = null;
        FolderOid = newFolderOid;
    }

    /// <summary>
    /// With a non-null folder the reference is set first and the matching Oid second, so the
    /// setter's check keeps it; with null, Folder is cleared and FolderOid keeps its old value.
    /// </summary>
    public void SetFolder(Folder newFolder)
    {
        Folder = newFolder;
        if (newFolder != null)
        {
            FolderOid = newFolder.Oid;
        }
    }

    public void AddDesign(Design newDesign)
    {
        newDesign.SetBrand(this);
        Designs.Add(newDesign);
    }

    /// <summary>
    /// Every child is flagged before the brand itself; artworks are handed to their own
    /// SetTrackingStateToDeleted, while the other links are flagged directly.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        foreach (var brandSample in BrandSample)
        {
            brandSample.TrackingState = TrackingState.Deleted;
        }

        foreach (var design in Designs)
        {
            design.TrackingState = TrackingState.Deleted;
            foreach (var designJob in design.Design_Job)
            {
                designJob.TrackingState = TrackingState.Deleted;
            }

            foreach (var designResult in design.Design_Result)
            {
                designResult.TrackingState = TrackingState.Deleted;
            }

            foreach (var designSample in design.Design_Sample)
            {
                designSample.TrackingState = TrackingState.Deleted;
            }

            foreach (var artwork in design.Artworks)
            {
                artwork.SetTrackingStateToDeleted();
            }
        }

        TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// Only the Brand_Sample links get fresh Oids here. Each is repointed to the brand's new Oid,
    /// which is why that Oid is generated first. Its Sample reference is dropped while SampleOid
    /// keeps naming the existing sample.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }

        foreach (var item in BrandSample)
        {
            item.CreateNewGuids(setTrackingStateAdded);
            item.BrandOid = Oid;
            item.Sample = null;
        }

        // Designs get no new Oids with the brand; ClearIKnowWhatIAmDoing is called on the
        // collection instead.
        Designs.ClearIKnowWhatIAmDoing();

    }
    
    /// <summary>
    /// Uncouples each Brand_Sample link, which needs its Sample set, and calls
    /// ClearIKnowWhatIAmDoing on Designs as CreateNewGuids does.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        foreach (var item in BrandSample)
        {
            item.UncoupleItemsForExport();
        }

        Designs.ClearIKnowWhatIAmDoing();
    }

    /// <summary>
    /// Stamps the current UTC time; Modifier is left as it is.
    /// </summary>
    public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        ModificationDate = DateTime.UtcNow;
    }

    public string GetColorPreview()
    {
        return "";
    }

    #endregion
}
