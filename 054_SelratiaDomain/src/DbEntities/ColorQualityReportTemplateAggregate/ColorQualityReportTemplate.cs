/*
 * Holds a color quality report template as a persisted entity. The flat properties carry page
 * setup, margins, fonts, colors and watermark, and a Blob string is paired with a Data object that
 * carries header, footer and page layout. Every settable property except the Folder navigation
 * goes through SetValuePersistent; Folder uses SetValue. Folder membership is kept as FolderOid,
 * an optional Folder reference and a cached FolderPath: SetFolder updates the first two together,
 * while ChangeFolder drops the reference and refreshes the path in the background through the
 * folder repository. The remaining members assign identities, mark tracking state, stamp the
 * editing user and build read-only display strings for page size, unit and orientation.
 */
using Selratia.Auth.Abstractions;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Reporting;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

public class ColorQualityReportTemplate : ModelBase, IModificationDate, IDeletable, IClipboardPasteable, ITrackable,
    INameableWithParentFolderOid, INameable, IEntityWithParentFolderOid, IHasReadableOid<Guid>, ICloneableEntity, ICloneableDetailEntity,
    Interfaces.Ui.LibraryPreviewElements.IPreviewColorQualityReportTemplate, IEntityWithColorPreview
{
    private string name = string.Empty;
    private string comment = string.Empty;
    /// <summary>
    /// Both dates start at construction time in UTC, so a new instance already has a modification
    /// date before any edit.
    /// </summary>
    private DateTime creationDate = DateTime.UtcNow;
    private DateTime? modificationDate = DateTime.UtcNow;

    /// <summary>
    /// UpdateModificationDate writes a user id string into this field; no method here ever sets
    /// colibriUserOid.
    /// </summary>
    private string colibriUser;

    private Guid colibriUserOid;

    private Guid? folderOid;
    private Folder folder;
    private string folderPath;

    private string blob;
    private ColorQualityReportTemplateBlob data;


    private ReportTemplatePageSizeEnumeration pageSize;
    private ReportTemplateUnitEnumeration unit;

    private float marginTop;
    private float marginLeft;
    private float marginRight;
    private float marginBottom;
    private ReportTemplateOrientationEnumeration orientation;

    private string fontColor;
    private string font;
    private float fontSize;
    private ColorQualityReportFontStyle fontStyle;

    private string backgroundColor;
    private bool enableWidgetBorders;
    private string borderColor;
    private string watermark;

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => this.name;
        set => this.SetValuePersistent(ref this.name, value);
    }

    [ModelProperty(PropertyAlias = "Co")]
    public string Comment
    {
        get => this.comment;
        set => this.SetValuePersistent(ref this.comment, value);
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => this.creationDate;
        set => this.SetValuePersistent(ref this.creationDate, value);
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get => this.modificationDate;
        set => this.SetValuePersistent(ref this.modificationDate, value);
    }

    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get => this.colibriUser;
        set => this.SetValuePersistent(ref this.colibriUser, value);
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "CoUsOid")]
    public Guid ColibriUserOid
    {
        get => this.colibriUserOid;
        set => this.SetValuePersistent(ref this.colibriUserOid, value);
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "FoOi")]
    public Guid? FolderOid
    {
        get => this.folderOid;
        set => this.SetValuePersistent(ref this.folderOid, value);
    }

    [DoNotSerializeToUi]
    [ReverseNavigationProperty(PropertyAlias = "Fo")]
    public Folder Folder
    {
        get => this.folder;
        set => this.SetValue(ref this.folder, value);
    }
    
    /// <summary>
    /// Keeps the navigation and its key in step, and passing null clears both. FolderPath is left
    /// as it was, unlike ChangeFolder.
    /// </summary>
    public void SetFolder(Folder newFolder)
    {
        Folder = newFolder;
        FolderOid = newFolder?.Oid;
    }

    [ModelProperty(PropertyAlias = "FoPa")]
    public string FolderPath
    {
        get => this.folderPath;
        set => this.SetValuePersistent(ref this.folderPath, value);
    }

    /// <summary>
    /// Sets the key and drops the loaded Folder so it cannot disagree with the new key. It then
    /// starts UpdateFolderPath on the thread pool without awaiting it. FolderPath therefore changes
    /// some time after this returns, and a caller reading it right away sees the previous path.
    /// Failures in the lookup do not reach the caller.
    /// </summary>
    public void ChangeFolder(Guid newFolderOid)
    {
        this.FolderOid = newFolderOid;
        this.Folder = null;

        _ = Task.Run(async () => await UpdateFolderPath());
    }

    [ModelProperty(PropertyAlias = "PaSi")]
    public ReportTemplatePageSizeEnumeration PageSize
    {
        get => this.pageSize;
        set => this.SetValuePersistent(ref this.pageSize, value);
    }

    [ModelProperty(PropertyAlias = "Un")]
    public ReportTemplateUnitEnumeration Unit
    {
        get => this.unit; 
        set => this.SetValuePersistent(ref this.unit, value);
    }

    [ModelProperty(PropertyAlias = "MaTo")]
    public float MarginTop
    {
        get => this.marginTop; 
        set => this.SetValuePersistent(ref this.marginTop, value);
    }

    [ModelProperty(PropertyAlias = "MaLe")]
    public float MarginLeft
    {
        get => this.marginLeft; 
        set => this.SetValuePersistent(ref this.marginLeft, value);
    }

    [ModelProperty(PropertyAlias = "MaRi")]
    public float MarginRight
    {
        get => this.marginRight; 
        set => this.SetValuePersistent(ref this.marginRight, value);
    }

    [ModelProperty(PropertyAlias = "MaBo")]
    public float MarginBottom
    {
        get => this.marginBottom; 
        set => this.SetValuePersistent(ref this.marginBottom, value);
    }

    [ModelProperty(PropertyAlias = "Or")]
    public ReportTemplateOrientationEnumeration Orientation
    {
        get => this.orientation; 
        set => this.SetValuePersistent(ref this.orientation, value);
    }

    [ModelProperty(PropertyAlias = "FtCo")]
    public string FontColor
    {
        get => this.fontColor; 
        set => this.SetValuePersistent(ref this.fontColor, value);
    }

    [ModelProperty(PropertyAlias = "Ft")]
    public string Font
    {
        get => this.font; 
        set => this.SetValuePersistent(ref this.font, value);
    }

    [ModelProperty(PropertyAlias = "FtSi")]
    public float FontSize
    {
        get => this.fontSize; 
        set => this.SetValuePersistent(ref this.fontSize, value);
    }

    [ModelProperty(PropertyAlias = "FtSt")]
    public ColorQualityReportFontStyle FontStyle
    {
        get => this.fontStyle; 
        set => this.SetValuePersistent(ref this.fontStyle, value);
    }
    
    [ModelProperty(PropertyAlias = "BaCo")]
    public string BackgroundColor
    {
        get => this.backgroundColor; 
        set => this.SetValuePersistent(ref this.backgroundColor, value);
    }
    
    [ModelProperty(PropertyAlias = "EnWiBo")]
    public bool EnableWidgetBorders
    {
        get => this.enableWidgetBorders; 
        set => this.SetValuePersistent(ref this.enableWidgetBorders, value);
    }
    
    [ModelProperty(PropertyAlias = "BoCo")]
    public string BorderColor
    {
        get => this.borderColor; 
        set => this.SetValuePersistent(ref this.borderColor, value);
    }

    [ModelProperty(PropertyAlias = "Wa")]
    public string Watermark
    {
        get => this.watermark; 
        set => this.SetValuePersistent(ref this.watermark, value);
    }

    /// <summary>
    /// Blob and Data form the BlobbedEntity and DeblobbedEntity pair. Nothing in this class
    /// converts one into the other, so each is assigned on its own.
    /// </summary>
    [BlobbedEntity(PropertyAlias = "Bl")]
    public string Blob
    {
        get => this.blob;
        set => this.SetValuePersistent(ref this.blob, value);
    }

    [DeblobbedEntity(PropertyAlias = "Da")]
    public ColorQualityReportTemplateBlob Data
    {
        get => this.data;
        set => this.SetValuePersistent(ref this.data, value);
    }
    
    public void SetTrackingStateToDeleted()
    {
        this.TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// Uses the given oid. The tracking state changes only when the flag is true; otherwise it
    /// keeps whatever value it had.
    /// </summary>
    public void CreateNewGuids(Guid oid, bool setTrackingStateAdded)
    {
        this.Oid = oid;

        if (setTrackingStateAdded)
            this.TrackingState = TrackingState.Added;
    }

    /// <summary>
    /// Behaves like the overload above, except that the oid comes from SequentialGuidCreator.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        this.Oid = SequentialGuidCreator.NewGuid();

        if (setTrackingStateAdded)
            this.TrackingState = TrackingState.Added;
    }

    public void UncoupleItemsForExport()
    {
    }

    /// <summary>
    /// Stamps the current UTC time and the UserId claim of the provider's principal. ColibriUserOid
    /// is not changed here.
    /// </summary>
    public void UpdateModificationDate(
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        this.ModificationDate = DateTime.UtcNow;
        this.ColibriUser = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
    }

    /// <summary>
    /// Read once from ServiceLocator when the class's static fields are initialized, so the locator
    /// must be configured before this type is first used. A later replacement of
    /// ServiceLocator.ObjectFactory is not picked up.
    /// </summary>
    private static readonly IObjectFactory Factory = ServiceLocator.ObjectFactory;

    /// <summary>
    /// Reads FolderOid when it runs, not the value given to ChangeFolder, so a further change made
    /// before the lookup starts decides which path is fetched. IFolderRepository is resolved
    /// through the factory on each call. With no folder, the path becomes a single space rather
    /// than null or empty.
    /// </summary>
    private async Task UpdateFolderPath()
    {
        if (FolderOid.HasValue)
        {
            await Task.Delay(1);
            var folderRepository = Factory.Create<IFolderRepository>();
            var folderPath = await folderRepository.GetFolderPathAsync(FolderOid.Value, CancellationToken.None);
            this.FolderPath = folderPath;
        }
        else
        {
            this.FolderPath = " ";
        }
    }

    /// <summary>
    /// Every read returns a new empty array, and assignments are discarded.
    /// </summary>
    [Transient(PropertyAlias = "TiSt")]
    public byte[] TimeStamp
    {
        get { return new byte[0]; }
        set { }
    }

    /// <summary>
    /// Recomputed on each read from PageSize, Unit and Orientation, with the last argument fixed to
    /// true, so changing any of the three changes the string.
    /// </summary>
    [Transient(PropertyAlias = "PaSiSt")]
    public string PageSizeString =>
        ReportTemplatePageSize.GetDimensionStringForSpecificUnit(PageSize, Unit, Orientation, true);

    /// <summary>
    /// Null when the unit lookup finds no entry, because of the null-conditional access.
    /// </summary>
    [Transient(PropertyAlias = "UnSt")]
    [DoNotSerializeToUi]
    public string UnitString
        => ReportTemplateUnit.GetReportTemplateUnitByEnum(Unit)?.DisplayName;

    /// <summary>
    /// Gives the enum member's name as returned by ToString.
    /// </summary>
    [Transient(PropertyAlias = "OrSt")]
    public string OrientationString
        => Orientation.ToString();

    public string GetColorPreview()
    {
        return "";
    }
}
