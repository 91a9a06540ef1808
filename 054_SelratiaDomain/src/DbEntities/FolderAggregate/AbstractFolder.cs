/*
 * Defines the shared base for folder entities: scalar fields, lazily created link collections, and
 * the operations that walk the folder's object graph. Mapped properties store through
 * SetValuePersistent, while the ParentFolder navigation uses SetValue and is kept in step with
 * ParentFolderOid only by SetParentFolder and ChangeFolder. CreateNewGuids gives this folder a new
 * sequential Oid and pushes it into the folder key of results, user-group links, design jobs,
 * child folders, samples and report settings. UncoupleItemsForExport clears ParentFolder on the
 * folder and the related items it walks, and UpdateModificationDate stamps time and user down
 * through results, child folders and samples. Protected helpers mark link entities Deleted for
 * subclasses to call from SetTrackingStateToDeleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.FolderAggregate;

public abstract class AbstractFolder : ModelBaseCustomProperties, IEntityWithFolderType
{
    /// <summary>
    /// One logger shared by all folders; the Name setter uses it to warn when an empty name is
    /// replaced.
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory.CreateLogger(typeof(AbstractFolder));

    private FolderType.FolderTypeEnum folderType;
    private string                    memo;
    private DateTime?           modificationDate;

    /// <summary>
    /// The initializer bypasses the setter, so a new folder reads an empty Name until a value is
    /// assigned, even though assigning "" stores "NoName".
    /// </summary>
    private string name = string.Empty;
    private string                      id;
    private int?                        status;
    private string                      colibriUser;
    private int?                        recordStatus;
    private ManualTrackingCollection<Result>         results;
    private ManualTrackingCollection<UserGroup_Folder> userGroupFolder;
    private ManualTrackingCollection<Design_Job>       designJob;
    private Guid?                            parentFolderOid;
    private AbstractFolder                            parentFolder;
    private ManualTrackingCollection<AbstractFolder>              abstractChildFolders;
    /// <summary>
    /// Defaults to UTC time at construction; a loaded or copied record can overwrite it through the
    /// setter.
    /// </summary>
    private DateTime                        creationDate = DateTime.UtcNow;
    private ManualTrackingCollection<FolderSample>       folderSamples;
    /// <summary>
    /// Unlike the other collections this one is created eagerly, because
    /// SetReportSettingsFolderToDeleted iterates the field directly rather than through the
    /// property.
    /// </summary>
    private ManualTrackingCollection<Folder_ReportSettings> folderReportSettings =
        new();

    protected AbstractFolder() {}

    [ModelProperty(PropertyAlias = "FoTy")]
    [DoNotSerializeToUi]
    public FolderType.FolderTypeEnum FolderType
    {
        get => folderType;
        set => SetValuePersistent(ref folderType, value);
    }

    [Transient(PropertyAlias = "FoTyCl")]
    public FolderType FolderTypeClass => Constants.FolderType.GetFolderType(FolderType);

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set
        {
            // Only the exact empty string is replaced: "" becomes "NoName" and logs the Oid, while
            // null or "  " is stored unchanged.
            if (value == string.Empty)
            {
                SetValuePersistent(ref name, "NoName");
                Log.Warn($"Folder with no name encountered. Oid:{Oid}");
            }
            else
            {
                SetValuePersistent(ref name, value);
            }
        }
    }

    [ModelProperty(PropertyAlias = "Me")]
    public string Memo
    {
        get => memo;
        set => SetValuePersistent(ref memo, value);
    }

    /// <summary>
    ///     Creation date of the record in universal time (UTC)
    /// </summary>
    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value);
    }

    /// <summary>
    ///     Date of last modification in universal time (UTC)
    /// </summary>
    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value);
    }

    [ModelProperty(PropertyAlias = "Id")]
    public string Id
    {
        get => id;
        set => SetValuePersistent(ref id, value);
    }

    [ModelProperty(PropertyAlias = "St")]
    [DoNotSerializeToUi]
    public int? Status
    {
        get => status;
        set => SetValuePersistent(ref status, value);
    }

    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get => colibriUser;
        set => SetValuePersistent(ref colibriUser, value);
    }

    /// <summary>
    ///     Defines, if the record is a permanent or transient one
    /// </summary>
    [ModelProperty(PropertyAlias = "ReSt")]
    [DoNotSerializeToUi]
    public int? RecordStatus
    {
        get => recordStatus;
        set => SetValuePersistent(ref recordStatus, value);
    }

    [ReverseNavigationProperty(PropertyAlias = "Re")]
    [DoNotSerializeToUi]
    public ManualTrackingCollection<Result> Results => results ??= [];

    [ModelProperty(PropertyAlias = "UsGrFo")]
    [DoNotSerializeToUi]
    public ManualTrackingCollection<UserGroup_Folder> UserGroupFolder => userGroupFolder ??= [];

    [ModelProperty(PropertyAlias = "DeJo")]
    [DoNotSerializeToUi]
    public ManualTrackingCollection<Design_Job> DesignJob => designJob ??= [];

    [ModelProperty(PropertyAlias = "PaFoOi")]
    [DoNotSerializeToUi]
    public Guid? ParentFolderOid
    {
        get => parentFolderOid;
        set => SetValuePersistent(ref parentFolderOid, value);
    }

    [ReverseNavigationProperty(PropertyAlias = "PaFo")]
    public AbstractFolder ParentFolder
    {
        get => parentFolder;
        // Setting only this reference leaves ParentFolderOid unchanged; use SetParentFolder to
        // keep the reference and the key consistent.
        set => SetValue(ref parentFolder, value);
    }

    [ModelProperty(PropertyAlias = "ChFo")]
    [DoNotSerializeToUi]
    public ManualTrackingCollection<AbstractFolder> AbstractChildFolders => abstractChildFolders ??= [];

    [Transient(PropertyAlias = "UnChFo")]
    [DoNotSerializeToUi]
    public IList<AbstractFolder> UnrealChildFolders =>
        AbstractChildFolders
            .Where(cf => !cf.FolderTypeClass.IsRealFolder)
            .ToList();

    [Transient(PropertyAlias = "ReChFo")]
    public IList<AbstractFolder> RealChildFolders =>
        AbstractChildFolders
            .Where(cf => cf.FolderTypeClass.IsRealFolder)
            .OrderBy(f => f.Name)
            .ToList();

    [ModelProperty(PropertyAlias = "Sa")]
    [DoNotSerializeToUi]
    public ManualTrackingCollection<FolderSample> FolderSamples => folderSamples ??= [];

    [ModelProperty(PropertyAlias = "FoReSe")]
    [DoNotSerializeToUi]
    public ManualTrackingCollection<Folder_ReportSettings> FolderReportSettings => folderReportSettings ??= [];

    [Transient(PropertyAlias = "FoOi")]
    [DoNotSerializeToUi]
    public Guid? FolderOid
    {
        get => ParentFolderOid;
        set => ParentFolderOid = value;
    }

    [Transient(PropertyAlias = "TiSt")]
    [DoNotSerializeToUi]
    public byte[] TimeStamp
    {
        // Always returns a new empty array, and any assigned value is discarded.
        get => [];
        set { }
    }
    
    public abstract void SetTrackingStateToDeleted();

    /// <summary>
    /// Moves by id only: the navigation stays null, so ParentFolder no longer matches the key until
    /// it is reloaded.
    /// </summary>
    public void ChangeFolder(Guid newFolderOid)
    {
        ParentFolder = null;
        ParentFolderOid = newFolderOid;
    }

    public void AddUserGroupFolders(IEnumerable<UserGroup_Folder> userGroupFolders)
    {
        // Each item goes through the single-link overload, so a user group that is already linked
        // is skipped rather than added twice.
        foreach (var userGroupFolder in userGroupFolders)
        {
            AddUserGroupFolder(userGroupFolder);
        }
    }

    public void AddUserGroupFolder(ColibriUserGroup ug)
    {
        // ug is checked before its Oid is read, and the new link carries both the group reference
        // and its key.
        Check.ArgumentNullCheck(ug, nameof(ug), nameof(AddUserGroupFolder));
        AddUserGroupFolder(new UserGroup_Folder {ColibriUserGroupOid = ug.Oid, ColibriUserGroup = ug});
    }

    public void AddUserGroupFolder(UserGroup_Folder ugf)
    {
        // Duplicates are detected by group key, not by instance; SingleOrDefault throws if two
        // links with that key are already present.
        if (UserGroupFolder.SingleOrDefault(x => x.ColibriUserGroupOid == ugf.ColibriUserGroupOid) != null)
        {
            return;
        }
        UserGroupFolder.Add(ugf);
        // The link's back-reference is set only after it has been added here, and never for a
        // skipped duplicate.
        ugf.SetFolder(this);
    }

    public void AddResult(Result newResult)
    {
        // A result that is already contained returns early, so SetFolder is not called again for
        // it.
        if (Results.Contains(newResult))
        {
            return;
        }
        Results.Add(newResult);
        newResult.SetFolder(this);
    }

    public void SetParentFolder(AbstractFolder newParentFolder)
    {
        ParentFolder = newParentFolder;
        // A null parent clears both the reference and the key.
        ParentFolderOid = newParentFolder?.Oid;
    }

    protected void SetFolderSampleToDeleted()
    {
        // Links are marked Deleted but stay in the collection, so the tracker still sees them.
        foreach (var folderSample in FolderSamples)
        {
            folderSample.TrackingState = TrackingState.Deleted;
        }
    }

    protected void SetUserGroupFolderToDeleted()
    {
        foreach (var userGroupFolder in UserGroupFolder)
        {
            userGroupFolder.TrackingState = TrackingState.Deleted;
        }
    }

    protected void SetReportSettingsFolderToDeleted()
    {
        // Iterates the backing field, which the field initializer keeps non-null unless it is
        // replaced.
        foreach (var folderReportSettingsInstance in folderReportSettings)
        {
            folderReportSettingsInstance.TrackingState = TrackingState.Deleted;
        }
    }

    protected void SetDesignJobsToDeleted()
    {
        foreach (var designJob in DesignJob)
        {
            designJob.TrackingState = TrackingState.Deleted;
        }
    }

    public virtual void CreateNewGuids(bool setTrackingStateAdded)
    {
        // The one-argument form includes child folders, so a call made through it renews the whole
        // subtree.
        CreateNewGuids(setTrackingStateAdded, false);
    }

    public virtual void CreateNewGuids(bool setTrackingStateAdded, bool excludeChildFolders)
    {
        // The new Oid must exist before the loops below copy it into each related item's folder
        // key.
        Oid = SequentialGuidCreator.NewGuid();
        // Only the reference is cleared; ParentFolderOid is kept, so the copied top folder still
        // points at its former parent id.
        ParentFolder = null;
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
        // Results are handled per group returned by Recipe.GroupResultsByRecipe, and each group
        // gets new ids and this folder's new Oid.
        var resultsGroupedByRecipe = Recipe.GroupResultsByRecipe(Results);
        foreach (var resultGroupedByRecipe in resultsGroupedByRecipe)
        {
            resultGroupedByRecipe.CreateNewGuids(setTrackingStateAdded);
            resultGroupedByRecipe.FolderOid = Oid;
        }
        foreach (var userGroupFolderInstance in UserGroupFolder)
        {
            userGroupFolderInstance.CreateNewGuids(setTrackingStateAdded);
            userGroupFolderInstance.FolderOid = Oid;
        }
        foreach (var designJobInstance in DesignJob)
        {
            designJobInstance.CreateNewGuids(setTrackingStateAdded);
            designJobInstance.FolderOid = Oid;
        }
        // When excludeChildFolders is true the children keep their ids and parent key; when false,
        // each child renews its own full subtree.
        if (!excludeChildFolders)
        {
            foreach (var childFolderInstance in AbstractChildFolders)
            {
                // The child's own CreateNewGuids keeps its ParentFolderOid, so the key is set
                // afterwards to tie it to this folder's new Oid.
                childFolderInstance.CreateNewGuids(setTrackingStateAdded);
                childFolderInstance.ParentFolderOid = Oid;
            }
        }
        foreach (var folderSampleInstance in FolderSamples)
        {
            // For samples and report settings, the referenced entity gets new ids, when present,
            // and the link receives only the new FolderOid.
            folderSampleInstance.Sample?.CreateNewGuids(setTrackingStateAdded);
            folderSampleInstance.FolderOid = Oid;
        }
        foreach (var folderReportSettingsInstance in FolderReportSettings)
        {
            folderReportSettingsInstance.ReportSettings?.CreateNewGuids(setTrackingStateAdded);
            folderReportSettingsInstance.FolderOid = Oid;
        }
        // Custom properties are renewed last, after all related items.
        CreateNewCustomPropertyGuids(setTrackingStateAdded);
    }

    public void UncoupleItemsForExport()
    {
        UncoupleItemsForExport(false);
    }

    public void UncoupleItemsForExport(bool excludeChildFolders)
    {
        // Only navigation references are cleared here; folder keys and ids stay as they are.
        ParentFolder = null;
        var results2 = Recipe.GroupResultsByRecipe(Results);
        foreach (var resultGroupedByRecipe in results2)
        {
            resultGroupedByRecipe.UncoupleItemsForExport();
        }
        foreach (var userGroupFolderInstance in UserGroupFolder)
        {
            userGroupFolderInstance.UncoupleItemsForExport();
        }
        if (!excludeChildFolders)
        {
            foreach (var childFolderInstance in AbstractChildFolders)
            {
                // Children use the one-argument overload, so grandchildren are always included
                // once children are.
                childFolderInstance.UncoupleItemsForExport();
            }
        }
        foreach (var folderSampleInstance in FolderSamples)
        {
            folderSampleInstance.Sample?.UncoupleItemsForExport();
        }
        foreach (var folderReportSettingsInstance in FolderReportSettings)
        {
            folderReportSettingsInstance.ReportSettings?.UncoupleItemsForExport();
        }
    }

    /// <summary>
    ///     Updates modification date and user of this Folder and of its results, child folders and samples.
    /// </summary>
    public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        // The time is taken in UTC to match the UTC creation date.
        ModificationDate = DateTime.UtcNow;
        // The user id comes from the provider's current claims principal, and the same provider is
        // passed down to every nested item.
        ColibriUser      = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
		foreach (var result in Results)
		{
			result.UpdateModificationDate(colibriClaimsPrincipalProvider);
		}
		foreach (var childFolder in AbstractChildFolders)
		{
			// Each child repeats this call, so the whole subtree of child folders is stamped.
			childFolder.UpdateModificationDate(colibriClaimsPrincipalProvider);
		}
		foreach (var folderSample in FolderSamples)
		{
			folderSample.UpdateModificationDate(colibriClaimsPrincipalProvider);
        }
    }
}
