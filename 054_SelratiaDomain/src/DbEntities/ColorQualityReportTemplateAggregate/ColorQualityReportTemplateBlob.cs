/*
 * Defines the object graph stored behind a report template's Data: a versioned root with header,
 * footer, page layout and a text watermark, plus the container, style, data field and layout page
 * types it is built from. Every type derives from ModelBase and routes its setters through
 * SetValuePersistent. The root names its migrator and current version through UseBlobMigrator, and
 * BlobVersion reports the same constant. Layout holds a collection of pages, each with its own
 * margins, print options and a collection of gridster items, and it can look a page up by its Oid.
 */
using System;
using System.IO.Compression;
using System.Linq;
using Selratia.Compute.Abstractions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Reporting;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

/// <summary>
/// The attribute and BlobVersion both use ConstBlobVersion, so raising the constant changes the
/// version given to the migrator attribute and the version every new blob reports.
/// </summary>
[UseBlobMigrator(typeof(ColorQualityReportTemplateBlobMigrator), ConstBlobVersion)]
public class ColorQualityReportTemplateBlob : ModelBase, IHasBlobVersion
{
    public const int ConstBlobVersion = 4;
    
    private ColorQualityReportTemplateHeaderFooterContainer header;
    private ColorQualityReportTemplateHeaderFooterContainer footer;
    private ColorQualityReportTemplateLayout layout;
    private ColorQualityReportTemplateTextWaterMarkContainer textWaterMark = null;

    [ModelProperty(PropertyAlias = "He")]
    public ColorQualityReportTemplateHeaderFooterContainer Header
    {
        get => this.header;
        set => this.SetValuePersistent(ref this.header, value);
    }

    [ModelProperty(PropertyAlias = "Fo")]
    public ColorQualityReportTemplateHeaderFooterContainer Footer
    {
        get => this.footer;
        set => this.SetValuePersistent(ref this.footer, value);
    }

    [ModelProperty(PropertyAlias = "La")]
    public ColorQualityReportTemplateLayout Layout
    {
        get => this.layout;
        set => this.SetValuePersistent(ref this.layout, value);
    }
    
    [ModelProperty(PropertyAlias = "TxtWm")]
    public ColorQualityReportTemplateTextWaterMarkContainer TextWaterMark
    {
        // Creates an empty watermark container on first read and stores it directly into the
        // field, bypassing SetValuePersistent. A blob that carries no watermark therefore still
        // returns a non-null object. Header, Footer and Layout have no such default and can be
        // null.
        get => this.textWaterMark is not null ? this.textWaterMark : this.textWaterMark = new ColorQualityReportTemplateTextWaterMarkContainer();
        set => this.SetValuePersistent(ref this.textWaterMark, value);
    }
    
    /// <summary>
    /// Has no setter, so code always sees ConstBlobVersion, currently 4.
    /// </summary>
    [ModelProperty(PropertyAlias = "_BlVe")]
    public int BlobVersion { get; } = ConstBlobVersion;
}

/// <summary>
/// A header or footer band, made of one Style and three slots placed left, center and right, each
/// holding a data field.
/// </summary>
public class ColorQualityReportTemplateHeaderFooterContainer : ModelBase
{
    private ColorQualityReportTemplateStyle style;
    private ColorQualityReportTemplateDataField left;
    private ColorQualityReportTemplateDataField center;
    private ColorQualityReportTemplateDataField right;

    [ModelProperty(PropertyAlias = "St")]
    public ColorQualityReportTemplateStyle Style
    {
        get => this.style;
        set => this.SetValuePersistent(ref this.style, value);
    }

    [ModelProperty(PropertyAlias = "Le")]
    public ColorQualityReportTemplateDataField Left
    {
        get => this.left;
        set => this.SetValuePersistent(ref this.left, value);
    }

    [ModelProperty(PropertyAlias = "Ce")]
    public ColorQualityReportTemplateDataField Center
    {
        get => this.center;
        set => this.SetValuePersistent(ref this.center, value);
    }

    [ModelProperty(PropertyAlias = "Ri")]
    public ColorQualityReportTemplateDataField Right
    {
        get => this.right;
        set => this.SetValuePersistent(ref this.right, value);
    }
}

public class ColorQualityReportTemplateStyle : ModelBase
{
    private float height;
    private float margin;
    private string fontColor;
    private string font;
    private float fontSize;
    private ColorQualityReportFontStyle fontStyle;

    private string backgroundColor;

    private bool enableSeparationLine;
    private string lineColor;

    [ModelProperty(PropertyAlias = "He")]
    public float Height
    {
        get => this.height;
        set => this.SetValuePersistent(ref this.height, value);
    }

    [ModelProperty(PropertyAlias = "Ma")]
    public float Margin
    {
        get => this.margin;
        set => this.SetValuePersistent(ref this.margin, value);
    }

    [ModelProperty(PropertyAlias = "FoCo")]
    public string FontColor
    {
        get => this.fontColor;
        set => this.SetValuePersistent(ref this.fontColor, value);
    }

    [ModelProperty(PropertyAlias = "Fo")]
    public string Font
    {
        get => this.font;
        set => this.SetValuePersistent(ref this.font, value);
    }

    [ModelProperty(PropertyAlias = "FoSi")]
    public float FontSize
    {
        get => this.fontSize;
        set => this.SetValuePersistent(ref this.fontSize, value);
    }

    [ModelProperty(PropertyAlias = "FoSt")]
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

    [ModelProperty(PropertyAlias = "EnSeLi")]
    public bool EnableSeparationLine
    {
        get => this.enableSeparationLine;
        set => this.SetValuePersistent(ref this.enableSeparationLine, value);
    }

    [ModelProperty(PropertyAlias = "LiCo")]
    public string LineColor
    {
        get => this.lineColor;
        set => this.SetValuePersistent(ref this.lineColor, value);
    }
}

/// <summary>
/// Pairs the kind of field with a value typed as object. The value's runtime type is whatever was
/// assigned or deserialized.
/// </summary>
public class ColorQualityReportTemplateDataField : ModelBase
{
    private ReportTemplateDataFieldEnumeration dataFieldEnumeration;
    private object dataFieldValue;
    
    [ModelProperty(PropertyAlias = "DaFiEn")]
    public ReportTemplateDataFieldEnumeration DataFieldEnumeration
    {
        get => this.dataFieldEnumeration;
        set => this.SetValuePersistent(ref this.dataFieldEnumeration, value);
    }

    [ModelProperty(PropertyAlias = "DaFiVa")]
    public object DataFieldValue
    {
        get => this.dataFieldValue;
        set => this.SetValuePersistent(ref this.dataFieldValue, value);
    }
}

public class ColorQualityReportTemplateLayout : ModelBase
{
    /// <summary>
    /// Not created by the class, so it stays null until assigned.
    /// </summary>
    private ImprovedObservableCollection<ColorQualityReportTemplateLayoutPage> layoutPages;

    [ModelProperty(PropertyAlias = "LaPa")]
    public ImprovedObservableCollection<ColorQualityReportTemplateLayoutPage> LayoutPages
    {
        get => this.layoutPages;
        set => this.SetValuePersistent(ref this.layoutPages, value);
    }

    /// <summary>
    /// Returns the first page whose Oid matches, or null when none does; with duplicate Oids only
    /// the first is found. LayoutPages must be non-null, since FirstOrDefault throws on a null
    /// source.
    /// </summary>
    public ColorQualityReportTemplateLayoutPage GetLayoutPageByOid(Guid oid)
    {
        return LayoutPages.FirstOrDefault(l => l.Oid == oid);
    }
}

public class ColorQualityReportTemplateLayoutPage : ModelBase
{
    private string name;
    private Guid jobLayoutTabTypeOid;
    private float marginX;
    private float marginY;
    private bool printTitle;
    private ReportTemplateSequencePrintEnumeration sequencePrintEnumeration;
    /// <summary>
    /// Not created here, so a page built without assigning it holds null.
    /// </summary>
    private ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems;

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => this.name;
        set => this.SetValuePersistent(ref this.name, value);
    }

    [ModelProperty(PropertyAlias = "JoLaTaTyOi")]
    public Guid JobLayoutTabTypeOid
    {
        get => this.jobLayoutTabTypeOid;
        set => this.SetValuePersistent(ref this.jobLayoutTabTypeOid, value);
    }

    [ModelProperty(PropertyAlias = "MaX")]
    public float MarginX
    {
        get => this.marginX;
        set => this.SetValuePersistent(ref this.marginX, value);
    }

    [ModelProperty(PropertyAlias = "MaY")]
    public float MarginY
    {
        get => this.marginY;
        set => this.SetValuePersistent(ref this.marginY, value);
    }

    [ModelProperty(PropertyAlias = "PrTi")]
    public bool PrintTitle
    {
        get => this.printTitle;
        set => this.SetValuePersistent(ref this.printTitle, value);
    }

    [ModelProperty(PropertyAlias = "SePrEn")]
    public ReportTemplateSequencePrintEnumeration SequencePrintEnumeration
    {
        get => this.sequencePrintEnumeration;
        set => this.SetValuePersistent(ref this.sequencePrintEnumeration, value);
    }

    [ModelProperty(PropertyAlias = "ReTeGrIt")]
    public ImprovedObservableCollection<ReportTemplateGridsterItem> ReportTemplateGridsterItems
    {
        get => this.reportTemplateGridsterItems;
        set => this.SetValuePersistent(ref this.reportTemplateGridsterItems, value);
    }
}
