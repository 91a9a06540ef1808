/*
 * Links a Design to a folder, holding each side as an Oid and as a navigation reference kept in
 * step by the Set methods.
 */
#region

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;

#endregion

namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Design_Job : ModelBase, ICloneableDetailEntity
{
    private Guid designOid;

    /// <summary>
    /// Non-nullable, unlike Brand.FolderOid.
    /// </summary>
    private Guid folderOid;

    [ModelPropertyAttribute(PropertyAlias = "DeOi")]
    public Guid DesignOid
    {
        get => designOid;
        set => SetValuePersistent(ref designOid, value);
    }

    [ModelPropertyAttribute(PropertyAlias = "FoOi")]
    public Guid FolderOid
    {
        get => folderOid;
        set => SetValuePersistent(ref folderOid, value);
    }

    #region Navigational Properties

    private Design design;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "De")]
    public virtual Design Design
    {
        get => design;
        set => SetValue(ref design, value);
    }

    private AbstractFolder folder;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Fo")]
    public virtual AbstractFolder Folder
    {
        get => folder;
        set => SetValue(ref folder, value);
    }

    #endregion

    public void SetDesign(Design newDesign)
    {
        Design = newDesign;
        if (newDesign != null)
        {
            DesignOid = newDesign.Oid;
        }
    }

    /// <summary>
    /// Takes a Folder but stores it in the AbstractFolder-typed reference; null clears Folder and
    /// leaves FolderOid as it was.
    /// </summary>
    public void SetFolder(Folder newFolder)
    {
        Folder = newFolder;
        if (newFolder != null)
        {
            FolderOid = newFolder.Oid;
        }
    }
    /// <summary>
    /// DesignOid is not touched here; Design.CreateNewGuids sets it to the design's new Oid after
    /// this returns. FolderOid is kept, so the copy stays in the same folder.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }

        //needed otherwise navigational property override FolderOid
        Folder = null;
    }

    public void UncoupleItemsForExport()
    {
        //nothing to do here
    }
}
