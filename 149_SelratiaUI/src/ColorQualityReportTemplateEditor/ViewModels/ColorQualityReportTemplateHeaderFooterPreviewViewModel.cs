/*
 * Backs a live preview of either the header band or the footer band of a color quality report
 * template. Initialize stores the template and builds three position wrappers. It then subscribes
 * one handler to the template, its Data, and the chosen band's style and left, center and right
 * items. That handler turns domain property names into this view model's own property names so
 * bindings refresh. Lengths are converted to pixels and scaled by the current UI width against the
 * page width in pixels. Dispose removes the subscriptions using the same header/footer switch.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Reporting;
using Selratia.Ui.ColorQualityReportTemplateEditor.Model;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

/// <summary>
/// All values are computed on read from the template, not cached, so a refresh only needs the
/// matching property name to be raised.
/// </summary>
public class ColorQualityReportTemplateHeaderFooterPreviewViewModel : ColibriViewModel, IDisposable
{
    private readonly IColibriLoggerSingleton log;
    private readonly IReportUnitHelper        reportUnitHelper;

    /// <summary>
    /// The helper is used for every unit conversion below, both for the pixel scaling and for the
    /// dimension labels.
    /// </summary>
    public ColorQualityReportTemplateHeaderFooterPreviewViewModel(IColibriLoggerSingleton log, IReportUnitHelper reportUnitHelper)
    {
        WatchPropertyChanges = true;
        this.log                = log;
        this.reportUnitHelper = reportUnitHelper;
    }

    /// <summary>
    /// Must be called once, before any getter is read. Nearly every getter dereferences
    /// ColorQualityReportTemplate, so it must not be null. When Data is present, the chosen band's
    /// Header or Footer is dereferenced without a null check. Dispose removes only one subscription
    /// per source, so a second call would leave extra handlers attached.
    /// </summary>
    public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate, bool headerPreview)
    {
        log.Debug("Initialize ColorQualityReportTemplatePreviewViewModel");
        
        ColorQualityReportTemplate = colorQualityReportTemplate;

        // The wrappers read IsHeaderPreview lazily inside their lambdas, so building them before
        // the flag is set still yields values for the right band.
        InitDataFields();

        IsHeaderPreview = headerPreview;

        ColorQualityReportTemplate.PropertyChanged += OnPropertyChanged;
        // Without Data, only template-level changes such as margins or background color are
        // watched.
        if (ColorQualityReportTemplate.Data != null)
        {
            ColorQualityReportTemplate.Data.PropertyChanged += OnPropertyChanged;

            // if colorQualityReportTemplate is header-preview, then only watch header data fields
            if (IsHeaderPreview)
            {
                // Only the previewed band is watched, so edits to the other band raise nothing
                // here.
                if (ColorQualityReportTemplate.Data.Header.Style != null) ColorQualityReportTemplate.Data.Header.Style.PropertyChanged += OnPropertyChanged;
                if (ColorQualityReportTemplate.Data.Header.Left != null) ColorQualityReportTemplate.Data.Header.Left.PropertyChanged += OnPropertyChanged;
                if (ColorQualityReportTemplate.Data.Header.Center != null) ColorQualityReportTemplate.Data.Header.Center.PropertyChanged += OnPropertyChanged;
                if (ColorQualityReportTemplate.Data.Header.Right != null) ColorQualityReportTemplate.Data.Header.Right.PropertyChanged += OnPropertyChanged;
            }
            // Preview of footer
            else
            {
                if (ColorQualityReportTemplate.Data.Footer.Style != null) ColorQualityReportTemplate.Data.Footer.Style.PropertyChanged += OnPropertyChanged;
                if (ColorQualityReportTemplate.Data.Footer.Left != null) ColorQualityReportTemplate.Data.Footer.Left.PropertyChanged += OnPropertyChanged;
                if (ColorQualityReportTemplate.Data.Footer.Center != null) ColorQualityReportTemplate.Data.Footer.Center.PropertyChanged += OnPropertyChanged;
                if (ColorQualityReportTemplate.Data.Footer.Right != null) ColorQualityReportTemplate.Data.Footer.Right.PropertyChanged += OnPropertyChanged;
            }
        }
    }

    /// <summary>
    /// Initialize the Datafieldd beased on headerPreview or footerpreview
    /// </summary>
    private void InitDataFields()
    {
        // Each lambda captures this and re-reads the template and IsHeaderPreview on every access.
        // For example, with a header preview and a Static left field, DataFieldLeft.Value returns
        // Header.Left.DataFieldValue as text. Because of this, raising DataFieldLeft is enough to
        // refresh it without building a new object.
        DataFieldLeft  = new DataField(() => IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Left.DataFieldEnumeration : ColorQualityReportTemplate.Data.Footer.Left.DataFieldEnumeration, () => GetDataFieldValueAsString(HeaderFooterPositionEnumeration.Left));
        DataFieldCenter = new DataField(() => IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Center.DataFieldEnumeration : ColorQualityReportTemplate.Data.Footer.Center.DataFieldEnumeration, () => GetDataFieldValueAsString(HeaderFooterPositionEnumeration.Center));
        DataFieldRight = new DataField(() => IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Right.DataFieldEnumeration : ColorQualityReportTemplate.Data.Footer.Right.DataFieldEnumeration, () => GetDataFieldValueAsString(HeaderFooterPositionEnumeration.Right));
    }

    /// <summary>
    /// handle property changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // A band style margin changes both the scaled HeaderFooterMargin and the DimensionYMargin
        // label. The name "Margin" itself is not re-raised.
        if (e.PropertyName is "Margin" or nameof(ColorQualityReportTemplateStyle.Margin))
        {
            OnPropertyChanged(nameof(HeaderFooterMargin));
            OnPropertyChanged(nameof(DimensionYMargin));
        }
        else if (e.PropertyName == "DataFieldEnumeration")
        {
            // A new enumeration can change both Enumeration and Value, because
            // GetDataFieldValueAsString branches on it. The sender is not checked, so a change at
            // any position refreshes all three.
            OnPropertyChanged(nameof(DataFieldLeft));
            OnPropertyChanged(nameof(DataFieldCenter));
            OnPropertyChanged(nameof(DataFieldRight));
        }
        else if (e.PropertyName == "DataFieldValue")
        {
            // Only static, measurement-file and library-file fields show the stored value, but all
            // three wrappers are refreshed regardless.
            OnPropertyChanged(nameof(DataFieldLeft));
            OnPropertyChanged(nameof(DataFieldCenter));
            OnPropertyChanged(nameof(DataFieldRight));
        }
        else if (e.PropertyName == "Height")
        {
            // Height is raised again because this class has its own pixel-scaled Height, along
            // with the unscaled height label.
            OnPropertyChanged(e.PropertyName);
            OnPropertyChanged(nameof(DimensionYHeaderFooterContainer));
        }
        else if (e.PropertyName == nameof(ColorQualityReportTemplateStyle.FontStyle))
        {
            // The FontStyle flags feed three separate CSS-like strings, so all three are raised.
            OnPropertyChanged(e.PropertyName);
            OnPropertyChanged(nameof(TextDecoration));
            OnPropertyChanged(nameof(FontWeight));
        }
        else if (e.PropertyName is not ("TrackingState" or "ModificationDate" or "Folder" or "Blob"))
        {
            OnPropertyChanged(e.PropertyName);
            // The template and the band style both raise "BackgroundColor". Only the template's
            // one maps to the page background, hence the reference check. The forwarded
            // BackgroundColor fires in both cases.
            if (ReferenceEquals(sender, ColorQualityReportTemplate) && e.PropertyName == "BackgroundColor") OnPropertyChanged(nameof(PageBackgroundColor));
            // The header sits against the top margin and the footer against the bottom one, so
            // either margin can change MarginPageTopBottom.
            if (e.PropertyName is "MarginTop" or "MarginBottom") OnPropertyChanged(nameof(MarginPageTopBottom));
        }
    }

    /// <summary>
    /// Every computed property reads this template. Assigning it directly, instead of through
    /// Initialize, attaches no change handlers.
    /// </summary>
    [DoNotSerializeToUi]
    public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

    /// <summary>
    /// Chooses the band read by every band-dependent getter. Setting it raises only its own name
    /// here. Dispose relies on it keeping the value it had in Initialize.
    /// </summary>
    public bool IsHeaderPreview
    {
        get;
        set => SetValue(ref field, value);
    }

    public bool EnableHelp
    {
        get;
        set => SetValue(ref field, value);
    }

    /// <summary>
    /// Gets/Sets the current width of the UI
    /// </summary>
    public int CurrentWidth
    {
        get;
        set => SetValue(ref field, value);
    }

    public string PageBackgroundColor
    {
        // Returned unconverted, so the template's color string passes straight to the UI.
        get { return ColorQualityReportTemplate.BackgroundColor; }
    }

    /// <summary>
    /// Gets the top margin in pixel
    /// </summary>
    public float MarginTop
    {
        get
        {
            // The value is in the template's unit, so the result changes whenever CurrentWidth
            // changes.
            return ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginTop);
        }
    }

    /// <summary>
    /// Gets the left margin in pixel
    /// </summary>
    public float MarginLeft
    {
        get
        {
            return ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginLeft);
        }
    }

    /// <summary>
    /// Gets the right margin in pixel
    /// </summary>
    public float MarginRight
    {
        get
        {
            return ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginRight);
        }
    }

    /// <summary>
    /// Gets the bottom margin in pixel
    /// </summary>
    public float MarginBottom
    {
        get
        {
            return ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginBottom);
        }
    }

    public float Height
    {
        get
        {
            // Reads the band style height in the template's unit and scales it to the preview
            // width.
            return ConvertToPixelIfNecessary(IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Style.Height : ColorQualityReportTemplate.Data.Footer.Style.Height);
        }
    }

    public string BackgroundColor
    {
        get
        {
            // Colors and flags are passed through without conversion, unlike the length values.
            return IsHeaderPreview ?
                       ColorQualityReportTemplate.Data.Header.Style.BackgroundColor
                           :
                           ColorQualityReportTemplate.Data.Footer.Style.BackgroundColor;
        }
    }

    public string FontColor
    {
        get
        {
            return IsHeaderPreview ?
                       ColorQualityReportTemplate.Data.Header.Style.FontColor
                           :
                           ColorQualityReportTemplate.Data.Footer.Style.FontColor;
        }
    }

    public string LineColor
    {
        get
        {
            return IsHeaderPreview ?
                       ColorQualityReportTemplate.Data.Header.Style.LineColor
                           :
                           ColorQualityReportTemplate.Data.Footer.Style.LineColor;
        }
    }

    public bool EnableSeparationLine
    {
        get
        {
            return IsHeaderPreview ?
                       ColorQualityReportTemplate.Data.Header.Style.EnableSeparationLine
                           :
                           ColorQualityReportTemplate.Data.Footer.Style.EnableSeparationLine;
        }
    }

    public float FontSize
    {
        get
        {
            // The font size is scaled like a length, so preview text grows and shrinks with the
            // preview width.
            return ConvertToPixelIfNecessary(IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Style.FontSize : ColorQualityReportTemplate.Data.Footer.Style.FontSize);
        }
    }

    public float HeaderFooterMargin
    {
        get
        {
            return ConvertToPixelIfNecessary(IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Style.Margin : ColorQualityReportTemplate.Data.Footer.Style.Margin);
        }
    }

    public string FontStyle
    {
        get
        {
            var fontStyle = IsHeaderPreview ?
                                 ColorQualityReportTemplate.Data.Header.Style.FontStyle
                                     :
                                     ColorQualityReportTemplate.Data.Footer.Style.FontStyle;
            // FontStyle is a flags value. For example, Bold|Italic yields "italic" here and "bold"
            // from FontWeight.
            return fontStyle.HasFlag(ColorQualityReportFontStyle.Italic) ? "italic" : "normal";
        }
    }

    public string TextDecoration
    {
        get
        {
            var fontStyle = IsHeaderPreview ?
                                 ColorQualityReportTemplate.Data.Header.Style.FontStyle
                                     :
                                     ColorQualityReportTemplate.Data.Footer.Style.FontStyle;

            // Decorations are appended in a fixed order. Strikeout|Underline gives "line-through
            // underline " with a trailing space, and no flag gives an empty string.
            var res = string.Empty;

            if (fontStyle.HasFlag(ColorQualityReportFontStyle.Strikeout))
            {
                res += "line-through ";
            }

            if (fontStyle.HasFlag(ColorQualityReportFontStyle.Underline))
            {
                res += "underline ";
            }

            return res;
        }
    }

    public string FontWeight
    {
        get
        {
            var fontStyle = IsHeaderPreview ?
                                 ColorQualityReportTemplate.Data.Header.Style.FontStyle
                                     :
                                     ColorQualityReportTemplate.Data.Footer.Style.FontStyle;
            return fontStyle.HasFlag(ColorQualityReportFontStyle.Bold) ? "bold" : "normal";
        }
    }

    public string Font
    {
        get
        {
            return IsHeaderPreview ?
                       ColorQualityReportTemplate.Data.Header.Style.Font
                           :
                           ColorQualityReportTemplate.Data.Footer.Style.Font;
        }
    }

    /// <summary>
    /// The three wrappers are assigned once, in InitDataFields. Later refreshes come from
    /// OnPropertyChanged raising their names, not from new instances.
    /// </summary>
    public DataField DataFieldLeft
    {
        get;
        set => SetValue(ref field, value);
    }

    public DataField DataFieldCenter
    {
        get;
        set => SetValue(ref field, value);
    }

    public DataField DataFieldRight
    {
        get;
        set => SetValue(ref field, value);
    }

    /// <summary>
    /// Picks the margin the band is adjacent to: the top margin for a header, the bottom margin for
    /// a footer.
    /// </summary>
    public float MarginPageTopBottom => IsHeaderPreview ? MarginTop : MarginBottom;

    public string PageSize
    {
            // Formatting is delegated to ReportTemplatePageSize using the template's size, unit
            // and orientation.
            get { return ReportTemplatePageSize.GetDimensionStringForSpecificUnit(ColorQualityReportTemplate.PageSize, ColorQualityReportTemplate.Unit, ColorQualityReportTemplate.Orientation, true); }
    }

    public string DimensionX
    {
        get
        {
            // The page width comes from the predefined size table, not from the template.
            // Landscape swaps axes, so the table's Y becomes the width. For example, with X=210
            // and Y=297, portrait gives 210 and landscape gives 297.
            var pageSizeWithDefaultOrientationUnit = ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(ColorQualityReportTemplate.PageSize);

            var x = ColorQualityReportTemplate.Orientation == ReportTemplateOrientationEnumeration.Portrait
                        ? pageSizeWithDefaultOrientationUnit.X
                        : pageSizeWithDefaultOrientationUnit.Y;

            // convert to unit used by colorQualityReportTemplate if necessary
            if (pageSizeWithDefaultOrientationUnit.UnitEnumeration != ColorQualityReportTemplate.Unit) x = reportUnitHelper.ConvertUnit(x, pageSizeWithDefaultOrientationUnit.UnitEnumeration, ColorQualityReportTemplate.Unit);

            var unitString = ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit);

            // Math.Round with a digit count uses banker's rounding by default, so a midpoint goes
            // to the even digit. The unit abbreviation is then appended.
            return Math.Round(x, unitString.DefaultDecimals) + unitString.Abbreviation;
        }
    }

    public string DimensionYHeaderFooterContainer
    {
        get
        {
            // Unlike Height, this stays in the template's unit for the dimension label and is not
            // scaled to pixels.
            var x = IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Style.Height : ColorQualityReportTemplate.Data.Footer.Style.Height;

            var unitString = ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit);

            return Math.Round(x, unitString.DefaultDecimals) + unitString.Abbreviation;
        }
    }

    public string DimensionXHeaderFooterContainer
    {
        get
        {
            var pageSizeWithDefaultOrientationUnit = ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(ColorQualityReportTemplate.PageSize);

            var x = ColorQualityReportTemplate.Orientation == ReportTemplateOrientationEnumeration.Portrait
                        ? pageSizeWithDefaultOrientationUnit.X
                        : pageSizeWithDefaultOrientationUnit.Y;

            // convert to unit used by colorQualityReportTemplate if necessary
            if (pageSizeWithDefaultOrientationUnit.UnitEnumeration != ColorQualityReportTemplate.Unit) x = reportUnitHelper.ConvertUnit(x, pageSizeWithDefaultOrientationUnit.UnitEnumeration, ColorQualityReportTemplate.Unit);

            // Splits the width between the margins into three equal columns, one for each
            // position. The margins are already in the template's unit, matching x after
            // conversion. For example, (210 - 20 - 15) / 3 = 58.333…, which rounds to 58.33 with 2
            // decimals.
            x = (x - ColorQualityReportTemplate.MarginLeft - ColorQualityReportTemplate.MarginRight) / 3;

            var unitString = ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit);

            return Math.Round(x, unitString.DefaultDecimals) + unitString.Abbreviation;
        }
    }

    public string DimensionXMargin
    {
        get
        {
            var pageSizeWithDefaultOrientationUnit = ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(ColorQualityReportTemplate.PageSize);

            var x = ColorQualityReportTemplate.Orientation == ReportTemplateOrientationEnumeration.Portrait
                        ? pageSizeWithDefaultOrientationUnit.X
                        : pageSizeWithDefaultOrientationUnit.Y;

            // convert to unit used by colorQualityReportTemplate if necessary
            if (pageSizeWithDefaultOrientationUnit.UnitEnumeration != ColorQualityReportTemplate.Unit) x = reportUnitHelper.ConvertUnit(x, pageSizeWithDefaultOrientationUnit.UnitEnumeration, ColorQualityReportTemplate.Unit);

            // The full content width between the side margins, for example 210 - 20 - 15 = 175.
            x = x - ColorQualityReportTemplate.MarginLeft - ColorQualityReportTemplate.MarginRight;

            var unitString = ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit);

            return Math.Round(x, unitString.DefaultDecimals) + unitString.Abbreviation;
        }
    }

    public string DimensionYMargin
    {
        get
        {
            // The band's own margin, in the template's unit and unscaled.
            var x = IsHeaderPreview ? ColorQualityReportTemplate.Data.Header.Style.Margin : ColorQualityReportTemplate.Data.Footer.Style.Margin;

            var unitString = ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit);

            return Math.Round(x, unitString.DefaultDecimals) + unitString.Abbreviation;
        }
    }

    [RamphastosCommand]
    public void OnSizeChanged(int newWidth)
    {
        // Returns early when the width is unchanged to avoid redundant notifications.
        if (CurrentWidth == newWidth)
            return;

        CurrentWidth = newWidth;

        // Raises every property that goes through ConvertToPixelIfNecessary, since each depends on
        // CurrentWidth. The Dimension* labels do not depend on width, so they are not raised.
        OnPropertyChanged(nameof(MarginTop));
        OnPropertyChanged(nameof(MarginLeft));
        OnPropertyChanged(nameof(MarginRight));
        OnPropertyChanged(nameof(MarginBottom));
        OnPropertyChanged(nameof(Height));
        OnPropertyChanged(nameof(FontSize));
        OnPropertyChanged(nameof(HeaderFooterMargin));
        OnPropertyChanged(nameof(MarginPageTopBottom));
    }

    /// <summary>
    /// Returns the stored value for static, measurement-file and library-file fields, and the
    /// display name of the field type otherwise. The result is null when the stored value is null,
    /// because of the ?. operator, and stays empty when no position matches.
    /// </summary>
    public string GetDataFieldValueAsString(HeaderFooterPositionEnumeration position)
    {
        var dataFieldValue = string.Empty;

        if (IsHeaderPreview)
        {
            if (position == HeaderFooterPositionEnumeration.Left)
            {
                var dataFieldEnumeration = ColorQualityReportTemplate.Data.Header.Left.DataFieldEnumeration;

                // Only these three kinds carry a user-supplied value. Every other kind shows the
                // name of the field type as a placeholder.
                if (dataFieldEnumeration is ReportTemplateDataFieldEnumeration.SpectralMeasurementFile or ReportTemplateDataFieldEnumeration.ImportedLibraryFile or ReportTemplateDataFieldEnumeration.Static)
                {
                    dataFieldValue = ColorQualityReportTemplate.Data.Header.Left.DataFieldValue?.ToString();
                }
                else
                {
                    // The type lookup is dereferenced directly, so every enumeration value other
                    // than the three above needs an entry there.
                    dataFieldValue = ReportTemplateDataFieldType.GetReportTemplateDataFieldTypeByEnum(dataFieldEnumeration).DisplayName;
                }
            }

            if (position == HeaderFooterPositionEnumeration.Center)
            {
                var dataFieldEnumeration = ColorQualityReportTemplate.Data.Header.Center.DataFieldEnumeration;

                if (dataFieldEnumeration is ReportTemplateDataFieldEnumeration.SpectralMeasurementFile or ReportTemplateDataFieldEnumeration.ImportedLibraryFile or ReportTemplateDataFieldEnumeration.Static)
                {
                    dataFieldValue = ColorQualityReportTemplate.Data.Header.Center.DataFieldValue?.ToString();
                }
                else
                {
                    dataFieldValue = ReportTemplateDataFieldType.GetReportTemplateDataFieldTypeByEnum(dataFieldEnumeration).DisplayName;
                }
            }

            if (position == HeaderFooterPositionEnumeration.Right)
            {
                var dataFieldEnumeration = ColorQualityReportTemplate.Data.Header.Right.DataFieldEnumeration;

                if (dataFieldEnumeration is ReportTemplateDataFieldEnumeration.SpectralMeasurementFile or ReportTemplateDataFieldEnumeration.ImportedLibraryFile or ReportTemplateDataFieldEnumeration.Static)
                {
                    dataFieldValue = ColorQualityReportTemplate.Data.Header.Right.DataFieldValue?.ToString();
                }
                else
                {
                    dataFieldValue = ReportTemplateDataFieldType.GetReportTemplateDataFieldTypeByEnum(dataFieldEnumeration).DisplayName;
                }
            }
        }
        else
        {
            // The footer branch mirrors the header branch, reading Footer instead of Header.
            if (position == HeaderFooterPositionEnumeration.Left)
            {
                var dataFieldEnumeration = ColorQualityReportTemplate.Data.Footer.Left.DataFieldEnumeration;

                if (dataFieldEnumeration is ReportTemplateDataFieldEnumeration.SpectralMeasurementFile or ReportTemplateDataFieldEnumeration.ImportedLibraryFile or ReportTemplateDataFieldEnumeration.Static)
                {
                    dataFieldValue = ColorQualityReportTemplate.Data.Footer.Left.DataFieldValue?.ToString();
                }
                else
                {
                    dataFieldValue = ReportTemplateDataFieldType.GetReportTemplateDataFieldTypeByEnum(dataFieldEnumeration).DisplayName;
                }
            }

            if (position == HeaderFooterPositionEnumeration.Center)
            {
                var dataFieldEnumeration = ColorQualityReportTemplate.Data.Footer.Center.DataFieldEnumeration;

                if (dataFieldEnumeration is ReportTemplateDataFieldEnumeration.SpectralMeasurementFile or ReportTemplateDataFieldEnumeration.ImportedLibraryFile or ReportTemplateDataFieldEnumeration.Static)
                {
                    dataFieldValue = ColorQualityReportTemplate.Data.Footer.Center.DataFieldValue?.ToString();
                }
                else
                {
                    dataFieldValue = ReportTemplateDataFieldType.GetReportTemplateDataFieldTypeByEnum(dataFieldEnumeration).DisplayName;
                }
            }

            if (position == HeaderFooterPositionEnumeration.Right)
            {
                var dataFieldEnumeration = ColorQualityReportTemplate.Data.Footer.Right.DataFieldEnumeration;

                if (dataFieldEnumeration is ReportTemplateDataFieldEnumeration.SpectralMeasurementFile or ReportTemplateDataFieldEnumeration.ImportedLibraryFile or ReportTemplateDataFieldEnumeration.Static)
                {
                    dataFieldValue = ColorQualityReportTemplate.Data.Footer.Right.DataFieldValue?.ToString();
                }
                else
                {
                    dataFieldValue = ReportTemplateDataFieldType.GetReportTemplateDataFieldTypeByEnum(dataFieldEnumeration).DisplayName;
                }
            }
        }

        return dataFieldValue;
    }

    /// <summary>
    /// handle the convert to pixel if the UiUnit is not Pixel
    /// </summary>
    private float ConvertToPixelIfNecessary(float value)
    {
        // This works in two steps. First the value is converted from the template's unit to
        // pixels. Then it is scaled by CurrentWidth divided by the page width in pixels. For
        // example, if 10 units convert to 40 px, the page width is 800 px, and CurrentWidth is
        // 400, the result is 400 * 40 / 800 = 20.
        var convertedValue = value;

        // With a Pixel unit the conversion is skipped, but the width scaling below still applies.
        if (ColorQualityReportTemplate.Unit != ReportTemplateUnitEnumeration.Pixel)
        {
            // 1. convert from unit to default pixel (depends on page size and orientation)
            convertedValue = (float)reportUnitHelper.ConvertUnit(value, ColorQualityReportTemplate.Unit, ReportTemplateUnitEnumeration.Pixel);
        }

        // 2. appply the calculation of the current unit size of the ui
        // get default pixel unit size width starting from default ReportTemplatePageSize which does not    depend of the ColorQualityReportTemplate.PageSize
        var colorQualityReportTemplatePageSizeWithDefaultUnit = ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(ColorQualityReportTemplate.PageSize);
        // Orientation picks the table's X or Y, as in DimensionX, so the divisor is the page width
        // in pixels on the visible axis.
        double colorQualityReportTemplatePageSize             = ColorQualityReportTemplate.Orientation == ReportTemplateOrientationEnumeration.Portrait
                                                                    ? (float)reportUnitHelper.ConvertUnit(colorQualityReportTemplatePageSizeWithDefaultUnit.X, colorQualityReportTemplatePageSizeWithDefaultUnit.UnitEnumeration, ReportTemplateUnitEnumeration.Pixel)
                                                                    : (float)reportUnitHelper.ConvertUnit(colorQualityReportTemplatePageSizeWithDefaultUnit.Y, colorQualityReportTemplatePageSizeWithDefaultUnit.UnitEnumeration, ReportTemplateUnitEnumeration.Pixel);

        // The arithmetic runs in double and is narrowed to float only at the end.
        convertedValue = (float)(CurrentWidth * convertedValue / colorQualityReportTemplatePageSize);
        return convertedValue;
    }

    /// <summary>
    /// Mirrors the subscriptions made in Initialize and chooses the band by IsHeaderPreview, as
    /// Initialize did. The ?. on Header and Footer lets this run on partly built data, and removing
    /// a handler that was never added does nothing for .NET events.
    /// </summary>
    public void Dispose()
    {
        if (ColorQualityReportTemplate != null)
        {
            ColorQualityReportTemplate.PropertyChanged -= OnPropertyChanged;
            if (ColorQualityReportTemplate.Data != null)
            {
                ColorQualityReportTemplate.Data.PropertyChanged -= OnPropertyChanged;

                // if colorQualityReportTemplate is header-preview, then only unwatch header data fields
                if (IsHeaderPreview)
                {
                    if (ColorQualityReportTemplate.Data.Header?.Style != null) ColorQualityReportTemplate.Data.Header.Style.PropertyChanged -= OnPropertyChanged;
                    if (ColorQualityReportTemplate.Data.Header?.Left != null) ColorQualityReportTemplate.Data.Header.Left.PropertyChanged -= OnPropertyChanged;
                    if (ColorQualityReportTemplate.Data.Header?.Center != null) ColorQualityReportTemplate.Data.Header.Center.PropertyChanged -= OnPropertyChanged;
                    if (ColorQualityReportTemplate.Data.Header?.Right != null) ColorQualityReportTemplate.Data.Header.Right.PropertyChanged -= OnPropertyChanged;
                }
                // Preview of footer
                else
                {
                    if (ColorQualityReportTemplate.Data.Footer?.Style != null)  ColorQualityReportTemplate.Data.Footer.Style.PropertyChanged  -= OnPropertyChanged;
                    if (ColorQualityReportTemplate.Data.Footer?.Left != null)   ColorQualityReportTemplate.Data.Footer.Left.PropertyChanged   -= OnPropertyChanged;
                    if (ColorQualityReportTemplate.Data.Footer?.Center != null) ColorQualityReportTemplate.Data.Footer.Center.PropertyChanged -= OnPropertyChanged;
                    if (ColorQualityReportTemplate.Data.Footer?.Right != null)  ColorQualityReportTemplate.Data.Footer.Right.PropertyChanged  -= OnPropertyChanged;
                }
            }
        }
    }

    /// <summary>
    /// Class to wrap the Enumeration & value for a specif DataField Position and make an eventing to the object itself.
    /// </summary>
    public class DataField
    {
        /// <summary>
        /// Supplies the position's current enumeration. It is re-evaluated on every read of
        /// Enumeration.
        /// </summary>
        private readonly Func<ReportTemplateDataFieldEnumeration> enumFunc;
        /// <summary>
        /// Supplies the position's display text. It is re-evaluated on every read of Value.
        /// </summary>
        private readonly Func<string>                             value;

        /// <summary>
        /// Nothing is cached, so each read reflects the template at that moment.
        /// </summary>
        public ReportTemplateDataFieldEnumeration Enumeration => enumFunc();

        public string Value => value();

        public DataField(Func<ReportTemplateDataFieldEnumeration> enumFunc, Func<string> value)
        {
            this.enumFunc = enumFunc;
            this.value    = value;
        }
    }
}
