/*
 * A view model that exposes the style of one report template's header or footer for editing: font,
 * font style flags, size, colours, separation line and height are read from and written to
 * `Data.Header.Style` or `Data.Footer.Style`, chosen by `IsHeaderStyle`. `Initialize` must run
 * before any style property is read, since every getter and setter dereferences the template it
 * stores. Getters read the template on each access, so the template is the source of truth.
 * Setters write the template first and then pass the value to `SetValue`. Four commands toggle
 * single flags within the font style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Reporting;
using Selratia.Ui.ColorQualityReportTemplateEditor.Service;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

public class ColorQualityReportTemplateHeaderFooterStyleViewModel: ColibriViewModel, IDisposable
{
    readonly IColibriLoggerSingleton log;
    readonly IColibriFontFamilyService selratiaFontFamilyService;

    
    public ColorQualityReportTemplateHeaderFooterStyleViewModel(IColibriLoggerSingleton log, 
        IColibriFontFamilyService selratiaFontFamilyService)
    {
        WatchPropertyChanges = true;
        this.log = log;
        this.selratiaFontFamilyService = selratiaFontFamilyService;
    }
    
    /// <summary>
    /// The template reference is kept, not copied, so edits made through this view model change the
    /// caller's template directly; `headerStyle` true targets the header, false the footer.
    /// </summary>
    public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate, bool headerStyle)
    {
        log.Debug("Initialize ColorQualityReportTemplateHeaderFooterStyleViewModel");
        
        ColorQualityReportTemplate = colorQualityReportTemplate;
        IsHeaderStyle = headerStyle;
    }

    [DoNotSerializeToUi]
    public ColorQualityReportTemplate ColorQualityReportTemplate {get; private set;}

    
    private bool isHeaderStyle;
    public bool IsHeaderStyle
    {
        get { return isHeaderStyle; }
        set { SetValue(ref isHeaderStyle, value); }
    }
    
    private List<string>? allFonts;
    
    /// <summary>
    /// The names are fetched from the font family service once, on first read, and cached, so fonts
    /// the service reports later do not appear in this list.
    /// </summary>
    public List<string> AllFonts => allFonts ??= selratiaFontFamilyService.GetFontFamilies().Select(i => i.Name).ToList();
    
    private string currentFont;
    public string CurrentFont
    {
        get
        {
            // Reading also refreshes `currentFont`, so the field matches the value last shown
            // before the setter hands a new value to `SetValue`.
            currentFont = IsHeaderStyle ? ColorQualityReportTemplate.Data.Header.Style.Font : ColorQualityReportTemplate.Data.Footer.Style.Font;
            return currentFont;
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.Font = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.Font = value;
            }
            // The template is updated before `SetValue`; the backing field only mirrors the last
            // value and is never what the getter returns.
            SetValue(ref currentFont, value);
        }
    }
    
    private ColorQualityReportFontStyle currentFontStyle;
    public ColorQualityReportFontStyle CurrentFontStyle
    {
        get
        {
            // This refresh of `currentFontStyle` is relied on by the toggle commands below, which
            // combine flags with the field right after reading this property.
            currentFontStyle = IsHeaderStyle ? ColorQualityReportTemplate.Data.Header.Style.FontStyle : ColorQualityReportTemplate.Data.Footer.Style.FontStyle;
            return currentFontStyle;
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.FontStyle = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.FontStyle = value;
            }
            SetValue(ref currentFontStyle, value);
        }
    }
    
    
    private float fontSize;
    public float FontSize
    {
        get
        {
            // Unlike the font and font style getters, this one leaves `fontSize` untouched, so the
            // field holds only the last value assigned through the setter.
            if (!IsHeaderStyle) return ColorQualityReportTemplate.Data.Footer.Style.FontSize;
            return ColorQualityReportTemplate.Data.Header.Style.FontSize;
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.FontSize = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.FontSize = value; 
            }
            SetValue(ref fontSize, value);
        }
    }
    
    
    private string fontColor;
    public string FontColor
    {
        get
        {
            // A null colour is shown as opaque black, but the default is only returned; nothing is
            // stored in the template until a value is set.
            if (!IsHeaderStyle) return ColorQualityReportTemplate.Data.Footer.Style.FontColor ?? "rgba(0, 0, 0, 1)";
            return ColorQualityReportTemplate.Data.Header.Style.FontColor ?? "rgba(0, 0, 0, 1)";
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.FontColor = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.FontColor = value;
            }
            SetValue(ref fontColor, value);
        }
    }
    
    
    private string backgroundColor;
    public string BackgroundColor
    {
        get
        {
            // Same display-only fallback as the font colour, here opaque white.
            if (!IsHeaderStyle) return ColorQualityReportTemplate.Data.Footer.Style.BackgroundColor ?? "rgba(255, 255, 255, 1)";
            return ColorQualityReportTemplate.Data.Header.Style.BackgroundColor ?? "rgba(255, 255, 255, 1)";
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.BackgroundColor = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.BackgroundColor = value;
            }
            SetValue(ref backgroundColor, value);
        }
    }
    
    
    private bool enableSeparationLine;
    public bool EnableSeparationLine
    {
        get
        {
            if (!IsHeaderStyle) return ColorQualityReportTemplate.Data.Footer.Style.EnableSeparationLine;
            return ColorQualityReportTemplate.Data.Header.Style.EnableSeparationLine;
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.EnableSeparationLine = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.EnableSeparationLine = value;
            }
            SetValue(ref enableSeparationLine, value);
        }
    }
    
    
    private string lineColor;
    public string LineColor
    {
        get
        {
            // Same display-only fallback, a mid grey for the separation line.
            if (!IsHeaderStyle) return ColorQualityReportTemplate.Data.Footer.Style.LineColor ?? "rgba(196, 196, 196, 1)";
            return ColorQualityReportTemplate.Data.Header.Style.LineColor ?? "rgba(196, 196, 196, 1)";
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.LineColor = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.LineColor = value;
            }
            SetValue(ref lineColor, value);
        }
    }
    
    /// <summary>
    /// This ignores `IsHeaderStyle` and always uses the header's `Margin`, just as `MarginTop`
    /// always uses the footer's, so either instance edits both margins.
    /// </summary>
    private float marginBottom;
    public float MarginBottom
    {
        get
        {
            return ColorQualityReportTemplate.Data.Header.Style.Margin;
        }
        set
        {
            ColorQualityReportTemplate.Data.Header.Style.Margin = value;
            SetValue(ref marginBottom, value);
        }
    }
    
    private float marginTop;
    public float MarginTop
    {
        get
        {
            return ColorQualityReportTemplate.Data.Footer.Style.Margin;
        }
        set
        {
            ColorQualityReportTemplate.Data.Footer.Style.Margin = value;
            SetValue(ref marginTop, value);
        }
    }
    
    
    private float height;
    public float Height
    {
        get
        {
            if (!IsHeaderStyle) return ColorQualityReportTemplate.Data.Footer.Style.Height;
            return ColorQualityReportTemplate.Data.Header.Style.Height;
        }
        set
        {
            if (IsHeaderStyle)
            {
                ColorQualityReportTemplate.Data.Header.Style.Height = value;
            }
            else
            {
                ColorQualityReportTemplate.Data.Footer.Style.Height = value;
            }
            SetValue(ref height, value);
        }
    }

    /// <summary>
    /// Both unit strings are looked up from the template's `Unit` on every read, so they follow the
    /// template rather than a cached value.
    /// </summary>
    public string CurrentUnitAbbreviation => ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit).Abbreviation;
    
    public string CurrentUnitDisplayName => ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit).DisplayName;
    
    
        
    /// <summary>
    /// Derived from `CurrentFontStyle` and without a setter, so the command below announces its
    /// change by name.
    /// </summary>
    public bool IsBold => CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Bold);

    private RamphastosVoidCommand? boldCommand;
    public RamphastosVoidCommand BoldCommand => boldCommand ?? CreateCommand(ref boldCommand, () =>
    {
        // Toggle trace: with style `Bold|Italic`, `IsBold` is true and its read refreshes
        // `currentFontStyle`, so `Bold|Italic & ~Bold` gives `Italic`, written back through the
        // `CurrentFontStyle` setter; running it again ORs `Bold` back in.
        if (IsBold)
        {
            if (CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Bold))
                CurrentFontStyle = currentFontStyle & ~ColorQualityReportFontStyle.Bold;
        }
        else
        {
            if (!CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Bold))
                CurrentFontStyle = currentFontStyle | ColorQualityReportFontStyle.Bold;
        }
        // `IsBold` is computed, so its change is raised here, after `CurrentFontStyle` has already
        // been updated.
        OnPropertyChanged(nameof(IsBold));
    });

    
    public bool IsItalic => CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Italic);
    
    private RamphastosVoidCommand? italicCommand;
    
    /// <summary>
    /// Same toggle as bold for the `Italic` flag: `Italic|Underline` becomes `Underline`, and
    /// `Underline` becomes `Italic|Underline`.
    /// </summary>
    public RamphastosVoidCommand ItalicCommand => italicCommand ?? CreateCommand(ref italicCommand, () =>
    {
        if (IsItalic)
        {
            if (CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Italic))
                CurrentFontStyle = currentFontStyle & ~ColorQualityReportFontStyle.Italic;
        }
        else
        {
            if (!CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Italic))
                CurrentFontStyle = currentFontStyle | ColorQualityReportFontStyle.Italic;
        }
        OnPropertyChanged(nameof(IsItalic));
    });

    public bool IsUnderlined => CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Underline);
    private RamphastosVoidCommand? underlineCommand;
    /// <summary>
    /// Same toggle for `Underline`; the other flags pass through the bit operations unchanged.
    /// </summary>
    public RamphastosVoidCommand UnderlineCommand => underlineCommand ?? CreateCommand(ref underlineCommand, () =>
    {
        if (IsUnderlined)
        {
            if (CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Underline))
                CurrentFontStyle = currentFontStyle & ~ColorQualityReportFontStyle.Underline;
        }
        else
        {
            if (!CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Underline))
                CurrentFontStyle = currentFontStyle | ColorQualityReportFontStyle.Underline;
        }
        OnPropertyChanged(nameof(IsUnderlined));
    });

    
    public bool IsStrikeout => CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Strikeout);
    private RamphastosVoidCommand? strikeoutCommand;
    /// <summary>
    /// Same toggle for `Strikeout`, raising `IsStrikeout` afterwards because it is computed.
    /// </summary>
    public RamphastosVoidCommand StrikeoutCommand => strikeoutCommand ?? CreateCommand(ref strikeoutCommand, () =>
    {
        if (IsStrikeout)
        {
            if (CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Strikeout))
                CurrentFontStyle = currentFontStyle & ~ColorQualityReportFontStyle.Strikeout;
        }
        else
        {
            if (!CurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Strikeout))
                CurrentFontStyle = currentFontStyle | ColorQualityReportFontStyle.Strikeout;
        }
        OnPropertyChanged(nameof(IsStrikeout));
    });

    
    public void Dispose()
    {
    }
}
