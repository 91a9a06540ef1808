/*
 * Holds two template Guids, which read Guid.Empty until set, plus a nested
 * QcJobConversionUserSettings.
 */
using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

public class ColorQualitySettings
{
    [ModelProperty(PropertyAlias = "TeQuJo")]
    public Guid TemplateOidUsedForQuickJob { get; set; }

    [ModelProperty(PropertyAlias = "TeQuCo")]
    public Guid TemplateOidUsedForQuickCorrection { get; set; }

    private QcJobConversionUserSettings qcJobConversion;
    /// <summary>
    /// Unlike the two Guids, this property has no ModelProperty attribute. The getter creates and
    /// keeps the nested object on first read, so it never returns null.
    /// </summary>
    public QcJobConversionUserSettings QcJobConversion
    {
        get => qcJobConversion ?? (qcJobConversion = new QcJobConversionUserSettings());
        set => qcJobConversion = value;
    }
}
