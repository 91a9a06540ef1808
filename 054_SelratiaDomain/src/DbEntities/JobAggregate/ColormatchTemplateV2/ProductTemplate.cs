/*
 * Models a product template that links a folder, a serialized settings blob with its object form,
 * sequential groups and collection links, and keeps their tracking state in step. Items of the
 * first collection link are counted into NumStandards, or the settings' scan ranges are multiplied
 * for scan-based templates. Reading NumStandards recomputes the count each time. CreateNewGuids,
 * the SetTrackingStateTo methods and UncoupleItemsForExport walk both child collections, so
 * children added through AddSequentialGroup or AddColibriCollectionProductTemplate take part in
 * re-keying, export and state changes.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

public class ProductTemplate : ModelBase, IPreviewProductTemplate, IRoot, IEntityWithColorPreview, INameable, IEntityWithParentFolderOid // the last two used by the persistence
{
    private string name;
    private string id;
    private string colibriUser;
    private Guid? folderOid;
    private Folder folder;
    private string productTemplateDataBlob;
    private ProductTemplateData productTemplateData;
    private ManualTrackingCollection<SequentialGroup> sequentialGroups;
    private ManualTrackingCollection<ColibriCollectionProductTemplate> colibriCollectionProductTemplate;
    private int numStandards;
    /// <summary>
    /// Both dates start at the UTC time the object is constructed; a loaded entity would have them
    /// overwritten through the setters.
    /// </summary>
    private DateTime creationDate = DateTime.UtcNow;
    private DateTime? modificationDate = DateTime.UtcNow;

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value, nameof(Name));
    }

    [ModelProperty(PropertyAlias = "Id")]
    public string Id
    {
        get => id;
        set => SetValuePersistent(ref id, value, nameof(Id));
    }

    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get => colibriUser;
        set => SetValuePersistent(ref colibriUser, value, nameof(ColibriUser));
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value, nameof(CreationDate));
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value, nameof(ModificationDate));
    }

    [ModelProperty(PropertyAlias = "FoOi")]
    public Guid? FolderOid
    {
        get => folderOid;
        set => SetValuePersistent(ref folderOid, value, nameof(FolderOid));
    }

    [ModelProperty(PropertyAlias = "Fo")]
    public Folder Folder
    {
        get => folder;
        set => SetValue(ref folder, value, nameof(Folder));
    }

    /// <summary>
    /// Passing null clears the navigation object but leaves FolderOid at its previous value, so the
    /// stored folder reference is kept.
    /// </summary>
    public void SetFolder(Folder f)
    {
        Folder = f;
        if (f != null) FolderOid = f.Oid;
    }

    [BlobbedEntity(PropertyAlias = "PrTeDaBl")]
    public string ProductTemplateDataBlob
    {
        get => productTemplateDataBlob;
        set => SetValuePersistent(ref productTemplateDataBlob, value, nameof(ProductTemplateDataBlob));
    }

    [DeblobbedEntity(PropertyAlias = "PrTeDa")]
    public ProductTemplateData ProductTemplateData
    {
        get => productTemplateData;
        set => SetValue(ref productTemplateData, value, nameof(ProductTemplateData));
    }

    /// <summary>
    /// Lazily created on first read, so this and ColibriCollectionProductTemplate never return null
    /// and callers can enumerate them without checks.
    /// </summary>
    [ModelProperty(PropertyAlias = "SeGr")]
    public virtual ManualTrackingCollection<SequentialGroup> SequentialGroups
        => sequentialGroups ??= new ManualTrackingCollection<SequentialGroup>();

    [ModelProperty(PropertyAlias = "CoCoPrTe")]
    public ManualTrackingCollection<ColibriCollectionProductTemplate> ColibriCollectionProductTemplate
        => colibriCollectionProductTemplate ??= new ManualTrackingCollection<ColibriCollectionProductTemplate>();

    [Transient(PropertyAlias = "NuSt")]
    public int NumStandards
    {
        // The getter recomputes before returning, so each read reflects the current items; when
        // ProductTemplateData is null the last stored count is returned unchanged.
        get
        {
            UpdateNumStandards();
            return numStandards;
        }
        set => SetValue(ref numStandards, value, nameof(NumStandards));
    }

    [Transient(PropertyAlias = "TiSt")]
    public byte[] TimeStamp
    {
        get => [];
        set
        {
        }
    }

    /// <summary>
    /// Clears the navigation object so a previously loaded Folder cannot disagree with the new
    /// FolderOid.
    /// </summary>
    public void ChangeFolder(Guid newFolderOid)
    {
        FolderOid = newFolderOid;
        Folder = null;
    }

    /// <summary>
    /// Adds the link and then sets its back-reference to this template, keeping both sides of the
    /// relation consistent.
    /// </summary>
    public void AddColibriCollectionProductTemplate(ColibriCollectionProductTemplate colibriCollectionProductTemplate1)
    {
        ColibriCollectionProductTemplate.Add(colibriCollectionProductTemplate1);
        colibriCollectionProductTemplate1.SetProductTemplate(this);
    }

    public void AddSequentialGroup(SequentialGroup sequentialGroup)
    {
        SequentialGroups.Add(sequentialGroup);
        sequentialGroup.SetProductTemplate(this);
    }

    /// <summary>
    /// Only the first collection link is consulted; if there is none, or it has no collection, an
    /// empty new collection is returned instead of null.
    /// </summary>
    public ManualTrackingCollection<ColibriCollectionItem> GetColibriCollectionItems()
    {
        return ColibriCollectionProductTemplate?.FirstOrDefault()?.ColibriCollection?.ColibriCollectionItems ??
               new ManualTrackingCollection<ColibriCollectionItem>();
    }

    /// <summary>
    /// Writes the result through the NumStandards setter, which stores the field directly and so
    /// does not re-enter this method.
    /// </summary>
    public void UpdateNumStandards()
    {
        if (ProductTemplateData == null)
            return;

        int numStandards;

        switch (ProductTemplateData.BatchRecipeScanType)
        {
            // Direct items are counted once per distinct ItemOid, and each distinct folder item
            // adds the number parsed from its Info. Example: StandardItem A, CatalogItem A,
            // ResultItem B, then StandardFolderItem F with Info "12" and ResultFolderItem F with
            // Info "5" gives 2 + 12 = 14. The second F is skipped and item types outside these six
            // are ignored.
            case var scanType when scanType == BatchRecipeScanType.Standards:
                int numFromResultFolderItems = 0;
                var standardSet = new HashSet<Guid>();
                var info = new HashSet<Guid>();

                foreach (var item in GetColibriCollectionItems())
                {
                    if (item.SelratiaCollectionItemType == SelratiaCollectionItemType.StandardItem
                        || item.SelratiaCollectionItemType == SelratiaCollectionItemType.CatalogItem
                        || item.SelratiaCollectionItemType == SelratiaCollectionItemType.ResultItem)
                    {
                        standardSet.Add(item.ItemOid);
                    }
                    else if (item.SelratiaCollectionItemType == SelratiaCollectionItemType.StandardFolderItem
                             || item.SelratiaCollectionItemType == SelratiaCollectionItemType.CatalogFolderItem
                             || item.SelratiaCollectionItemType == SelratiaCollectionItemType.ResultFolderItem)
                    {
                        if (!info.Contains(item.ItemOid))
                        {
                            info.Add(item.ItemOid);
                            // Info that fails to parse adds nothing; a null Info converts to 0.
                            if (TryConvertInfoToCount(item.Info, out int c)) numFromResultFolderItems += c;
                        }
                    }
                }

                numStandards = numFromResultFolderItems + standardSet.Count;
                break;
            case var scanType when scanType == BatchRecipeScanType.LabScan:
                numStandards = ProductTemplateData.NumberOfStandardsLabScan();
                break;
            case var scanType when scanType == BatchRecipeScanType.LChScan:
                numStandards = ProductTemplateData.NumberOfStandardsLchScan();
                break;
            default:
                // Any scan type other than the three handled here stops the update with an
                // exception, and NumStandards keeps its old value.
                throw new Exception("BatchRecipeScanType was not found.");
        }

        NumStandards = numStandards;
    }

    /// <summary>
    /// Requires ProductTemplateData to be set. The template's Oid is replaced first so each child's
    /// ProductTemplateOid can be pointed at the new key after the child has re-keyed itself.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();
        ProductTemplateData.Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
            ProductTemplateData.TrackingState = TrackingState.Added;
        }

        foreach (ColibriCollectionProductTemplate colibriCollectionProductTemplate1 in ColibriCollectionProductTemplate)
        {
            colibriCollectionProductTemplate1.CreateNewGuids(setTrackingStateAdded);
            colibriCollectionProductTemplate1.ProductTemplateOid = Oid;
        }

        foreach (SequentialGroup sg in SequentialGroups)
        {
            sg.CreateNewGuids(setTrackingStateAdded);
            sg.ProductTemplateOid = Oid;
        }
    }

    /// <summary>
    /// Delegates to every collection link and sequential group; the template's own fields are left
    /// untouched.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        foreach (ColibriCollectionProductTemplate colibriCollectionProductTemplate1 in ColibriCollectionProductTemplate)
        {
            colibriCollectionProductTemplate1.UncoupleItemsForExport();
        }

        foreach (SequentialGroup sg in SequentialGroups)
        {
            sg.UncoupleItemsForExport();
        }
    }

    /// <summary>
    /// Marks the object graph deleted from the items upward to the template itself. Every
    /// collection link must have a ColibriCollection and every group must have both collections, or
    /// enumeration throws.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        foreach (ColibriCollectionProductTemplate colibriCollectionProductTemplate1 in ColibriCollectionProductTemplate)
        {
            foreach (ColibriCollectionItem colibriCollectionItem in colibriCollectionProductTemplate1.ColibriCollection
                         .ColibriCollectionItems)
            {
                colibriCollectionItem.TrackingState = TrackingState.Deleted;
            }

            colibriCollectionProductTemplate1.ColibriCollection.TrackingState = TrackingState.Deleted;

            colibriCollectionProductTemplate1.TrackingState = TrackingState.Deleted;
        }

        foreach (SequentialGroup sg in SequentialGroups)
        {
            foreach (ColibriCollectionItem colibriCollectionItem in sg.ParallelTemplateCollection.ColibriCollectionItems)
            {
                colibriCollectionItem.TrackingState = TrackingState.Deleted;
            }

            sg.ParallelTemplateCollection.TrackingState = TrackingState.Deleted;

            foreach (ColibriCollectionItem colibriCollectionItem in sg.FolderCollection.ColibriCollectionItems)
            {
                colibriCollectionItem.TrackingState = TrackingState.Deleted;
            }

            sg.FolderCollection.TrackingState = TrackingState.Deleted;

            sg.TrackingState = TrackingState.Deleted;
        }

        TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// Stamps the current UTC time and the user id taken from the provider's claims principal.
    /// </summary>
    public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        ModificationDate = DateTime.UtcNow;
        ColibriUser = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
    }

    public IReadOnlyCollection<SequentialGroup> GetOrderedSequentialGroups()
    {
        // Groups are sorted by their type's Enum value and then by GroupOrder within a type; the
        // result is a new list, so later changes to SequentialGroups do not affect it.
        return SequentialGroups.OrderBy(sg => sg.SequentialGroupType.Enum)
            .ThenBy(sge => sge.GroupOrder)
            .ToList();
    }

    /// <summary>
    /// Convert.ToInt32 throws FormatException for non-numeric text and OverflowException outside
    /// the Int32 range, for example "3000000000"; both yield false and -1.
    /// </summary>
    private bool TryConvertInfoToCount(string info, out int count)
    {
        try
        {
            count = Convert.ToInt32(info);
        }
        catch (FormatException)
        {
            count = -1;
            return false;
        }
        catch (OverflowException)
        {
            count = -1;
            return false;
        }

        return true;
    }

    public string GetColorPreview()
    {
        return "";
    }

    /// <summary>
    /// Marks groups, their two collections and the items of the parallel template collection, then
    /// each collection link with its collection and items. Folder collection items, the template
    /// itself and ProductTemplateData keep their states.
    /// </summary>
    public void SetTrackingStateToModified()
    {
        foreach (SequentialGroup sg in SequentialGroups)
        {
            sg.TrackingState = TrackingState.Modified;
            sg.FolderCollection.TrackingState = TrackingState.Modified;
            sg.ParallelTemplateCollection.TrackingState = TrackingState.Modified;
            foreach (ColibriCollectionItem item in sg.ParallelTemplateCollection.ColibriCollectionItems)
            {
                item.TrackingState = TrackingState.Modified;
            }
        }

        foreach (ColibriCollectionProductTemplate c in ColibriCollectionProductTemplate)
        {
            c.TrackingState = TrackingState.Modified;
            c.ColibriCollection.TrackingState = TrackingState.Modified;
            foreach (ColibriCollectionItem item in c.ColibriCollection.ColibriCollectionItems)
            {
                item.TrackingState = TrackingState.Modified;
            }
        }
    }
}
