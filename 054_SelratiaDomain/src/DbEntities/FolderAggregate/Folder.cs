/*
 * Adds the concrete folder's own collections of brands, can data, production data and product
 * templates on top of AbstractFolder. Its Add methods set both sides of each relation.
 * SetTrackingStateToDeleted marks links, design jobs and the real child subtree Deleted before the
 * folder itself. CreateNewGuids extends the base walk to its own collections.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.DbEntities.FolderAggregate;

public partial class Folder : AbstractFolder, IClipboardPasteable, IPreviewFolder
{
    private ManualTrackingCollection<Brand> brands;
    private ManualTrackingCollection<Folder_CanData> folderCanData;
    private ManualTrackingCollection<ProductionData> productionDatas;
    private ManualTrackingCollection<JobAggregate.ColormatchTemplateV2.ProductTemplate> productTemplates;

    public Folder() {}

    /// <summary>
    /// The memo defaults to an empty string.
    /// </summary>
    public Folder(string name, FolderType.FolderTypeEnum folderType) : this(name, folderType, "") {}

    public Folder(string name, FolderType.FolderTypeEnum folderType, string memo)
    {
        Name = name;
        FolderType = folderType;
        Memo = memo;
        // Both dates are read from the clock separately, so they can differ by a few ticks; an
        // empty name still becomes "NoName" through the setter.
        CreationDate = DateTime.UtcNow;
        ModificationDate = DateTime.UtcNow;
    }

    [ModelProperty(PropertyAlias = "Br")]
    [DoNotSerializeToUi]
    public virtual ManualTrackingCollection<Brand> Brands => brands ??= [];

    [ModelProperty(PropertyAlias = "FoCaDa")]
    [DoNotSerializeToUi]
    public virtual ManualTrackingCollection<Folder_CanData> FolderCanData => folderCanData ??= [];

    [ModelProperty(PropertyAlias = "PrDa")]
    [DoNotSerializeToUi]
    public virtual ManualTrackingCollection<ProductionData> ProductionDatas => productionDatas ??= [];

    [ModelProperty(PropertyAlias = "PrTe")]
    [DoNotSerializeToUi]
    public virtual ManualTrackingCollection<JobAggregate.ColormatchTemplateV2.ProductTemplate> ProductTemplates => productTemplates ??= [];

    /// <summary>
    /// A folder is the root when its Oid equals the root id defined by its folder type.
    /// </summary>
    public bool IsRootFolder => FolderTypeClass?.RootFolderOid == Oid;

    /// <summary>
    /// Returns null when the parent is not loaded or does not implement IPreviewFolder.
    /// </summary>
    public IPreviewFolder GetParentFolderPreview() => ParentFolder as IPreviewFolder;

    public void AddProductTemplate(JobAggregate.ColormatchTemplateV2.ProductTemplate productTemplate)
    {
        ProductTemplates.Add(productTemplate);
        // The template is added here first and then given this folder as its owner, so both sides
        // agree.
        productTemplate.SetFolder(this);
    }

    public void AddChildFolder(Folder newChildFolder)
    {
        AbstractChildFolders.Add(newChildFolder);
        // SetParentFolder sets the child's reference and key together, so the key matches the
        // parent's current Oid.
        newChildFolder.SetParentFolder(this);
    }

    public void AddSample(AbstractSample newAbstractSample)
    {
        // A single FolderSample link is created, pointed at both ends, and added to both the
        // folder's and the sample's collections.
        var sampleFolder = new FolderSample();
        sampleFolder.SetSample(newAbstractSample);
        sampleFolder.SetFolder(this);
        FolderSamples.Add(sampleFolder);
        newAbstractSample.FolderSamples.Add(sampleFolder);
    }

    private void SetFolderCanDataToDeleted()
    {
        foreach (var folderCanData in FolderCanData)
        {
            folderCanData.TrackingState = TrackingState.Deleted;
        }
    }

    private void SetRealChildFoldersToDeleted(AbstractFolder folder)
    {
        // Recursion follows RealChildFolders only, so unreal children and their descendants are
        // not marked here.
        foreach (var realChildFolder in folder.RealChildFolders)
        {
            realChildFolder.TrackingState = TrackingState.Deleted;
            SetRealChildFoldersToDeleted(realChildFolder);
        }
    }

    /// <summary>
    /// Links, design jobs and the real subtree are marked before the folder itself; nothing is
    /// removed from any collection.
    /// </summary>
    public override void SetTrackingStateToDeleted()
    {
        SetFolderSampleToDeleted();
        SetUserGroupFolderToDeleted();
        SetReportSettingsFolderToDeleted();
        SetFolderCanDataToDeleted();
        SetDesignJobsToDeleted();
        SetRealChildFoldersToDeleted(this);
        TrackingState = TrackingState.Deleted;
    }

    public override void CreateNewGuids(bool setTrackingStateAdded, bool excludeChildFolders)
    {
        // Running the base first assigns the new Oid before these loops copy it. For example, if
        // the base gives Oid G, every brand, can data entry, production data entry and template
        // ends up with FolderOid G.
        base.CreateNewGuids(setTrackingStateAdded, excludeChildFolders);
        foreach (var brand in Brands)
        {
            brand.CreateNewGuids(setTrackingStateAdded);
            brand.FolderOid = Oid;
        }
        foreach (var folderCanDataInstance in FolderCanData)
        {
            folderCanDataInstance.CreateNewGuids(setTrackingStateAdded);
            folderCanDataInstance.FolderOid = Oid;
        }
        foreach (var productionData in ProductionDatas)
        {
            productionData.CreateNewGuids(setTrackingStateAdded);
            productionData.FolderOid = Oid;
        }
        foreach (var productionData in ProductTemplates)
        {
            productionData.CreateNewGuids(setTrackingStateAdded);
            productionData.FolderOid = Oid;
        }
    }

    public bool IsTopLevelFolder()
    {
        // True when this folder's parent key is the root id for its type, that is, it sits
        // directly under the root folder.
        return ParentFolderOid == FolderTypeClass.RootFolderOid;
    }

    /// <summary>
    /// Exposes the method as the property that IPreviewFolder requires.
    /// </summary>
    bool IPreviewFolder.IsTopLevelFolder => IsTopLevelFolder();

    public string GetColorPreview()
    {
        // Always returns an empty string.
        return "";
    }
}
