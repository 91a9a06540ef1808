/*
 * Holds one placed element of a report template grid: its size, row and column, its element kind,
 * and a label, a data field or a widget with settings. Each persisted property writes through
 * SetValuePersistent and carries a short alias. Settings is created lazily from the widget type
 * that WidgetTypeOid identifies, the first time it is read while still unset.
 */
using System;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

public class ReportTemplateGridsterItem : ModelBase
{
    private static readonly IObjectFactory Factory = ServiceLocator.ObjectFactory;

    private int sizeX;
    private int sizeY;
    private int row;
    private int column;
    private Guid? widgetTypeOid;
    private ReportTemplateGridsterElementType gridsterElementType;
    private string labelValue;
    private ReportTemplateDataFieldEnumeration dataFieldEnumeration;
    private IWidgetSettingsModel? settings;


    [ModelProperty(PropertyAlias = "SiX")]
    public int SizeX
    {
        get => sizeX;
        set => SetValuePersistent(ref sizeX, value);
    }


    [ModelProperty(PropertyAlias = "SiY")]
    public int SizeY
    {
        get => sizeY;
        set => SetValuePersistent(ref sizeY, value);
    }

    [ModelProperty(PropertyAlias = "Ro")]
    public int Row
    {
        get => row;
        set => SetValuePersistent(ref row, value);
    }

    [ModelProperty(PropertyAlias = "Co")]
    public int Column
    {
        get => column;
        set => SetValuePersistent(ref column, value);
    }

    [ModelProperty(PropertyAlias = "WiTyOid")]
    public Guid? WidgetTypeOid
    {
        get => widgetTypeOid;
        set => SetValuePersistent(ref widgetTypeOid, value);
    }

    [ModelProperty(PropertyAlias = "GrElTy")]
    public ReportTemplateGridsterElementType GridsterElementType
    {
        get => gridsterElementType;
        set => SetValuePersistent(ref gridsterElementType, value);
    }


    [ModelProperty(PropertyAlias = "LaVa")]
    public string LabelValue
    {
        get => labelValue;
        set => SetValuePersistent(ref labelValue, value);
    }

    [ModelProperty(PropertyAlias = "DaFiEn")]
    public ReportTemplateDataFieldEnumeration DataFieldEnumeration
    {
        get => dataFieldEnumeration;
        set => SetValuePersistent(ref dataFieldEnumeration, value);
    }

    /// <summary>
    /// Replace makes Newtonsoft.Json assign a newly created value instead of populating the
    /// instance the getter returns. Without it, reading the getter during deserialization could
    /// lazily create default settings, and the stored values would be filled into those.
    /// </summary>
    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "Se")]
    [Newtonsoft.Json.JsonProperty(ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace)]
    public IWidgetSettingsModel? Settings
    {
        get
        {
            // A null WidgetTypeOid is treated like Guid.Empty. An item with no widget type
            // therefore never gets settings created and returns whatever was set, possibly null.
            Guid oid = WidgetTypeOid ?? Guid.Empty;
            if ((settings is null) && (oid != Guid.Empty))
            {
                // Create settings if they don't exist
                Type? settingsModelType = WidgetType.GetByOid(oid)?.SettingsModelType;
                // An unknown oid, or a widget type without a settings model, returns null without
                // caching anything, so the lookup repeats on every read.
                if (settingsModelType is null)
                {
                    return null;
                }

                if (settings is null)
                {
                    // Stored in the backing field directly, not through the setter, so the lazily
                    // created defaults bypass SetValuePersistent. If the created object does not
                    // implement IWidgetSettingsModel, the cast yields null and InitializeDefaults
                    // is skipped.
                    settings = Factory.Create(settingsModelType) as IWidgetSettingsModel;
                    settings?.InitializeDefaults();
                }
            }

            return settings;
        }
        set
        {
            SetValuePersistent(ref settings, value);
        }
    }
}
