/*
 * Describes the text watermark inside a report template blob: a text plus a style whose font
 * color, font, size and style fall back to defaults. The getters fill missing parts lazily by
 * writing the default into the backing field on first read. An instance deserialized without them
 * then reports and keeps the same values its DefaultValue attributes name.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Reporting;
using System.ComponentModel;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

public class ColorQualityReportTemplateTextWaterMarkContainer : ModelBase
{
    private ColorQualityReportTemplateTextWaterMarkStyle style = null;
    private string text;


    [ModelProperty(PropertyAlias = "St")]
    public ColorQualityReportTemplateTextWaterMarkStyle Style
    {
        // Follows the same lazy pattern as TextWaterMark: the first read creates a default style
        // and stores it without going through SetValuePersistent.
        get => this.style is not null ? this.style : this.style = new ColorQualityReportTemplateTextWaterMarkStyle();
        set => this.SetValuePersistent(ref this.style, value);
    }

    [ModelProperty(PropertyAlias = "Txt")]
    public string Text
    {
        get => this.text;
        set => this.SetValuePersistent(ref this.text, value);
    }
}

public class ColorQualityReportTemplateTextWaterMarkStyle : ModelBase
{
    /// <summary>
    /// The fields are nullable so that an unset value can be told apart, and each getter replaces
    /// null with its default. Because the setters take non-nullable values, a filled field cannot
    /// return to null through its property.
    /// </summary>
    private string? fontColor;
    private string? font;
    private float? fontSize;
    private ColorQualityReportFontStyle? fontStyle;

    [DefaultValue("rgba(0, 0, 0, 1)")]
    [ModelProperty(PropertyAlias = "FoCo")]
    public string FontColor
    {
        get => this.fontColor ?? (this.fontColor = "rgba(0, 0, 0, 1)");
        set => this.SetValuePersistent(ref this.fontColor, value);
    }

    [DefaultValue("Arial")]
    [ModelProperty(PropertyAlias = "Fo")]
    public string Font
    {
        get => this.font ?? (this.font = "Arial");
        set => this.SetValuePersistent(ref this.font, value);
    }

    [DefaultValue(9f)]
    [ModelProperty(PropertyAlias = "FoSi")]
    public float FontSize
    {
        // Example: a style with no size reads 9, and fontSize then holds 9 for every later read.
        get => this.fontSize ?? (this.fontSize = 9).Value;
        set => this.SetValuePersistent(ref this.fontSize, value);
    }

    [DefaultValue(ColorQualityReportFontStyle.Regular)]
    [ModelProperty(PropertyAlias = "FoSt")]
    public ColorQualityReportFontStyle FontStyle
    {
        get => this.fontStyle ?? (this.fontStyle = ColorQualityReportFontStyle.Regular).Value;
        set => this.SetValuePersistent(ref this.fontStyle, value);
    }
}
