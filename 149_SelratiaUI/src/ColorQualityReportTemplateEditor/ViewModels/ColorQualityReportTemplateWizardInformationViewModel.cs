using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Reporting;
using Selratia.Domain.Abstractions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityReportTemplateEditor.Service;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Time;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

/// <summary>
/// View model for color quality report template information.
/// </summary>
public class ColorQualityReportTemplateWizardInformationViewModel : ColibriViewModel, IColorQualityReportViewModel, IDisposable
{
    private readonly IColibriLoggerSingleton log;
    private readonly IFolderRepository folderRepository;
    private readonly ILibraryUiService libraryUiService;

    private readonly IReportUnitHelper reportUnitHelper;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IObjectFactory objectFactory;

    private readonly IColibriFontFamilyService colibriFontFamilyService;

    private RamphastosVoidCommand textWaterMarkBoldCommand;
    private RamphastosVoidCommand textWaterMarkItalicCommand;
    private Folder folder;
    private string folderInputValue;
    private bool loading;
    private bool nameNotValid;
    private bool folderNotValid;
    private string settingsTitle;

    private string dateTimeFormat;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="log"></param>
    /// <param name="folderRepository">repository for folders</param>
    /// <param name="libraryUiService">service for ui</param>
    /// <param name="reportUnitHelper">Helper class for units.</param>
    /// <param name="dataBrowserBizService">Service to access data.</param>
    /// <param name="whiteLabelService">Manage branding settings.</param>
    /// <param name="objectFactory"><see cref="IObjectFactory"/></param>
    /// <param name="colibriFontFamilyService">Interface to "get all font family" service.</param>
    public ColorQualityReportTemplateWizardInformationViewModel(IColibriLoggerSingleton log,
        IFolderRepository folderRepository,
        ILibraryUiService libraryUiService,
        IReportUnitHelper reportUnitHelper,
        IDataBrowserBizService dataBrowserBizService,
        IWhiteLabelService whiteLabelService,
        IObjectFactory objectFactory,
        IColibriFontFamilyService colibriFontFamilyService
        )
    {
        WatchPropertyChanges = true;
        this.log = log;
        this.folderRepository = folderRepository;
        this.libraryUiService = libraryUiService;
        this.reportUnitHelper = reportUnitHelper;
        this.dataBrowserBizService = dataBrowserBizService;
        this.objectFactory = objectFactory;
        this.colibriFontFamilyService = colibriFontFamilyService;

        // The global settings context selects the "default" wording. Both texts pass through
        // whitelabel branding.
        var information = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateDefaultInformation)
            : whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateInformation);

        // In the global context the title is "<template title> - <information>". Otherwise it is
        // just the information text.
        SettingsTitle = (GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplate) + @" - "
            : string.Empty) + information;
    }

    /// <summary>
    /// Initialize view model.
    /// </summary>
    /// <param name="colorQualityReportTemplate">view model of color quality report template</param>
    public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate)
    {
        log.Debug(@$"Initialize {nameof(ColorQualityReportTemplateWizardInformationViewModel)}");

        ColorQualityReportTemplate = colorQualityReportTemplate;

        // Stops here when there is no template or it has no folder yet, so Folder and
        // FolderInputValue keep their previous values. The folder name shown in the input comes
        // from the repository, not from the template.
        if (ColorQualityReportTemplate is not {FolderOid: not null}
            ) return;

        Folder = folderRepository.GetSingle(ColorQualityReportTemplate.FolderOid.Value, RamphastosCancellationToken);
        FolderInputValue = Folder?.Name;
    }

    /// <summary>
    /// view model of current report template.
    /// </summary>
    [DoNotSerializeToUi]
    public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

    /// <summary>
    /// fontColor for textWaterMark
    /// </summary>
    public string TextWaterMarkFontColor
    {
        get => ColorQualityReportTemplate.Data.TextWaterMark.Style.FontColor;
        set => ColorQualityReportTemplate.Data.TextWaterMark.Style.FontColor = value;
    }

    /// <summary>
    /// font for textWaterMark
    /// </summary>
    public string TextWaterMarkFont
    {
        get => ColorQualityReportTemplate.Data.TextWaterMark.Style.Font;
        set => ColorQualityReportTemplate.Data.TextWaterMark.Style.Font = value;
    }

    /// <summary>
    /// font size for textWaterMark
    /// </summary>
    public float TextWaterMarkFontSize
    {
        get => ColorQualityReportTemplate.Data.TextWaterMark.Style.FontSize;
        set => ColorQualityReportTemplate.Data.TextWaterMark.Style.FontSize = value;
    }

    /// <summary>
    /// TextWaterMark.Text property
    /// </summary>
    public string TextWaterMarkText
    {
        get => ColorQualityReportTemplate.Data.TextWaterMark.Text;
        set => ColorQualityReportTemplate.Data.TextWaterMark.Text = value;
    }

    private ColorQualityReportFontStyle TextWaterCurrentFontStyle
    {
        get => ColorQualityReportTemplate.Data.TextWaterMark.Style.FontStyle;
        set => ColorQualityReportTemplate.Data.TextWaterMark.Style.FontStyle = value;
    }

    /// <summary>
    /// Is the current TextWaterMarkFontStyle bold?
    /// </summary>
    public bool TextWaterMarkIsBold => TextWaterCurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Bold);

    /// <summary>
    /// Is the current TextWaterMarkFontStyle italic?
    /// </summary>
    public bool TextWaterMarkIsItalic => TextWaterCurrentFontStyle.HasFlag(ColorQualityReportFontStyle.Italic);

    /// <summary>
    /// Toggle command for waterMarkBold
    /// </summary>
    public RamphastosVoidCommand TextWaterMarkBoldCommand => textWaterMarkBoldCommand ??= CreateCommand(ref textWaterMarkBoldCommand, () =>
    {
        // Only the bold bit flips and the other style bits are kept. For example, toggling bold on
        // Bold|Italic leaves Italic.
        if (TextWaterMarkIsBold)
            TextWaterCurrentFontStyle &= ~ColorQualityReportFontStyle.Bold;
        else
            TextWaterCurrentFontStyle |= ColorQualityReportFontStyle.Bold;
        OnPropertyChanged(nameof(TextWaterMarkIsBold));
    }, nameof(TextWaterMarkBoldCommand));

    /// <summary>
    /// Toggle command for waterMarkItalic
    /// </summary>
    public RamphastosVoidCommand TextWaterMarkItalicCommand => textWaterMarkItalicCommand ??= CreateCommand(ref textWaterMarkItalicCommand, () =>
    {
        // Only the italic bit flips. For example, Italic|Underline becomes Underline.
        if (TextWaterMarkIsItalic)
            TextWaterCurrentFontStyle &= ~ColorQualityReportFontStyle.Italic;
        else
            TextWaterCurrentFontStyle |= ColorQualityReportFontStyle.Italic;
        
        OnPropertyChanged(nameof(TextWaterMarkIsItalic));
    }, nameof(TextWaterMarkItalicCommand));

    /// <summary>
    /// Gets or sets the selected folder.
    /// </summary>
    [DoNotSerializeToUi]
    public Folder Folder
    {
        get => folder;
        set
        {
            // A null folder leaves the template's FolderOid unchanged, so clearing the selection
            // does not clear the stored folder.
            SetValue(ref folder, value);
            if (value is not null && ColorQualityReportTemplate is not null)
                ColorQualityReportTemplate.FolderOid = value.Oid;
        }
    }

    /// <summary>
    /// Gets the folder input field value.
    /// </summary>
    public string FolderInputValue
    {
        get => folderInputValue;
        set => SetValue(ref folderInputValue, value);
    }

    /// <summary>
    /// Flag to indicate if view model is currently loading.
    /// </summary>
    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    /// <summary>
    /// Flag if name is not valid.
    /// </summary>
    public bool NameNotValid
    {
        get => nameNotValid;
        private set => SetValue(ref nameNotValid, value);
    }

    /// <summary>
    /// Flag if folder is not valid.
    /// </summary>
    public bool FolderNotValid
    {
        get => folderNotValid;
        private set => SetValue(ref folderNotValid, value);
    }

    /// <summary>
    /// The general page creation workflow title string.
    /// </summary>
    public string SettingsTitle
    {
        get => settingsTitle;
        set => SetValue(ref settingsTitle, value);
    }

    /// <summary>
    /// Gets the UI date time format.
    /// </summary>
    public string DateTimeFormat => dateTimeFormat ??= MakeDateTimeFormatAngularCompatible(objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault()?.DateTimeFormat.ShortDatePattern + " " + objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault()?.DateTimeFormat.LongTimePattern);

    /// <summary>
    /// Gets or sets the name of the <see cref="ColorQualityReportTemplate"/>.
    /// </summary>
    public string Name
    {
        // Reads fall back to an empty string when no template is set, but the setter needs an
        // initialized template.
        get => ColorQualityReportTemplate?.Name ?? string.Empty;
        set
        {
            ColorQualityReportTemplate.Name = value;
            SetValue(ref name, value);
        }
    }

    private string name;

    /// <summary>
    /// Gets or sets the comment of the <see cref="ColorQualityReportTemplate"/>.
    /// </summary>
    public string Comment
    {
        // Same as Name: reads are safe before Initialize, writes are not.
        get => ColorQualityReportTemplate?.Comment ?? string.Empty;
        set
        {
            ColorQualityReportTemplate.Comment = value;
            SetValue(ref comment, value);
        }
    }

    private string comment;
    /// <summary>
    /// Gets the creation date of the <see cref="ColorQualityReportTemplate"/>.
    /// </summary>
    public DateTime CreationDate => ColorQualityReportTemplate?.CreationDate ?? DateTime.Now;

    /// <summary>
    /// Gets the modification date of the <see cref="ColorQualityReportTemplate"/>.
    /// </summary>
    public DateTime? ModificationDate => ColorQualityReportTemplate?.ModificationDate ?? DateTime.Now;

    /// <summary>
    /// Gets the user of the <see cref="ColorQualityReportTemplate"/>.
    /// </summary>
    public string ColibriUser => ColorQualityReportTemplate?.ColibriUser ?? string.Empty;

    /// <summary>
    /// Returns a collection of all of the supported page size options (ie, A0, A1, A2, etc...).
    /// </summary>
    /// <returns>A collection of all of the supported page size options (ie, A0, A1, A2, etc...).</returns>
    public Dictionary<int, string> AllPageSizes => ReportTemplatePageSize.AllPageSizes;

    /// <summary>
    /// Gets or sets the current page size of <see cref="ColorQualityReportTemplate"/>.
    /// </summary>
    public string CurrentPageSize
    {
        get
        {
            // The getter refreshes the backing field from the template on every read, so SetValue
            // compares against the model's current value rather than a stale copy.
            currentPageSize = ((int)ColorQualityReportTemplate.PageSize).ToString();
            return currentPageSize;
        }
        set
        {
            // Input that is not a number is ignored and the page size stays as it was. A changed
            // size also changes the displayed dimension, so CurrentDimension is re-announced.
            if (int.TryParse(value, out var result))
            {
                ColorQualityReportTemplate.PageSize = (ReportTemplatePageSizeEnumeration)result;
                SetValue(ref currentPageSize, value);
                OnPropertyChanged(nameof(CurrentDimension));
            }
        }
    }

    private string currentPageSize;

    /// <summary>
    /// Gets the current dimensions as a string (in the display format; ie, "11 x 17 in").
    /// </summary>
    public string CurrentDimension => ReportTemplatePageSize.GetDimensionStringForSpecificUnit(ColorQualityReportTemplate.PageSize, ColorQualityReportTemplate.Unit, ColorQualityReportTemplate.Orientation, true);

    /// <summary>
    /// Returns a collection of all of the supported page orientations.
    /// </summary>
    /// <returns>A collection of all of the supported page orientations.</returns>
    public Dictionary<int, string> AllOrientations => Enum.GetValues(typeof(ReportTemplateOrientationEnumeration))
        .Cast<int>()
        .ToDictionary(e => e, e => Enum.GetName(typeof(ReportTemplateOrientationEnumeration), e));

    /// <summary>
    /// Gets or sets the current orientation of the page.
    /// </summary>
    public string CurrentOrientation
    {
        get
        {
            currentOrientation = ((int)ColorQualityReportTemplate.Orientation).ToString();
            return currentOrientation;
        }
        set
        {
            // Same rule as page size: only numeric input is applied, and the dimension string is
            // refreshed because orientation swaps width and height.
            if (int.TryParse(value, out var result))
            {
                ColorQualityReportTemplate.Orientation = (ReportTemplateOrientationEnumeration)result;
                SetValue(ref currentOrientation, value);
                OnPropertyChanged(nameof(CurrentDimension));
            }
        }
    }

    private string currentOrientation;

    /// <summary>
    /// Gets a list of all available fonts to be used with this report.
    /// </summary>
    public List<string> AllFonts => allFonts ??= colibriFontFamilyService
        .GetFontFamilies()
        .Select(i => i.Name)
        .ToList();

    private List<string> allFonts;

    /// <summary>
    /// Gets or sets the current font used in this report.
    /// </summary>
    public string CurrentFont
    {
        get
        {
            // The backing field is refreshed from the template on each read, so SetValue compares
            // against the stored font.
            currentFont = ColorQualityReportTemplate.Font;
            return currentFont;
        }
        set
        {
            ColorQualityReportTemplate.Font = value;
            SetValue(ref currentFont, value);
        }
    }

    /// <summary>
    /// Gets or sets the current <see cref="ColorQualityReportFontStyle"/> value.
    /// </summary>
    public ColorQualityReportFontStyle CurrentFontStyle
    {
        get => ColorQualityReportTemplate.FontStyle;
        set
        {
            ColorQualityReportTemplate.FontStyle = value;
            SetValue(ref currentFontStyle, value);
        }
    }

    private string currentFont;

    private ColorQualityReportFontStyle currentFontStyle;
    
    /// <summary>
    /// Whenever this setting is toggled all measurement units are converted to the new measurement units and adjusted accordingly.
    /// </summary>
    public bool ConvertCurrentUnits
    {
        get => convertCurrentUnits;
        set => SetValue(ref convertCurrentUnits, value);
    }

    private bool convertCurrentUnits;

    /// <summary>
    /// The collection of all <see cref="ReportTemplateUnit"/> values.
    /// </summary>
    public Dictionary<int, string> AllUnits => ReportTemplateUnit.AllUnits;

    /// <summary>
    /// Gets or sets the current color quality report unit.
    /// </summary>
    public string CurrentUnit
    {
        get
        {
            currentUnit = ((int)ColorQualityReportTemplate.Unit).ToString();
            return currentUnit;
        }
        set
        {
            // Only numeric input changes the unit. Anything else leaves the unit and all sizes as
            // they are.
            if (int.TryParse(value, out var result))
            {
                // The old unit must be captured before the template's Unit is overwritten.
                // Otherwise the conversion below would convert from the new unit to itself and
                // leave every size unchanged.
                var oldUnit = ColorQualityReportTemplate.Unit;
                ColorQualityReportTemplate.Unit = (ReportTemplateUnitEnumeration)result;

                // The abbreviation, display name and page dimension all read the template's Unit,
                // so they are re-announced only after it has been assigned.
                SetValue(ref currentUnit, value);

                OnPropertyChanged(nameof(CurrentUnitAbbreviation));
                OnPropertyChanged(nameof(CurrentUnitDisplayName));
                OnPropertyChanged(nameof(CurrentDimension));

                // Convert current units if desired
                if (ConvertCurrentUnits)
                {
                    // Each value is converted from oldUnit to the new unit and narrowed to float.
                    // The top, bottom, left and right margins and the base font size are converted
                    // here.
                    ColorQualityReportTemplate.MarginTop = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.MarginTop, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.MarginBottom = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.MarginBottom, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.MarginLeft = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.MarginLeft, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.MarginRight = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.MarginRight, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.FontSize = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.FontSize, oldUnit, (ReportTemplateUnitEnumeration)result);

                    // Header and footer height, margin and font size are converted the same way so
                    // they stay in proportion to the page margins.
                    ColorQualityReportTemplate.Data.Header.Style.Height = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.Data.Header.Style.Height, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.Data.Header.Style.Margin = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.Data.Header.Style.Margin, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.Data.Header.Style.FontSize = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.Data.Header.Style.FontSize, oldUnit, (ReportTemplateUnitEnumeration)result);

                    //Do the same for footer
                    ColorQualityReportTemplate.Data.Footer.Style.Height = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.Data.Footer.Style.Height, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.Data.Footer.Style.Margin = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.Data.Footer.Style.Margin, oldUnit, (ReportTemplateUnitEnumeration)result);
                    ColorQualityReportTemplate.Data.Footer.Style.FontSize = (float)reportUnitHelper.ConvertUnit(ColorQualityReportTemplate.Data.Footer.Style.FontSize, oldUnit, (ReportTemplateUnitEnumeration)result);

                    //Do the same for layoutPages
                    foreach (var layoutPage in ColorQualityReportTemplate.Data.Layout.LayoutPages)
                    {
                        layoutPage.MarginX = (float)reportUnitHelper.ConvertUnit(layoutPage.MarginX, oldUnit, (ReportTemplateUnitEnumeration)result);
                        layoutPage.MarginY = (float)reportUnitHelper.ConvertUnit(layoutPage.MarginY, oldUnit, (ReportTemplateUnitEnumeration)result);
                    }

                    // Only the page-level bound values are re-announced here. The header, footer
                    // and layout page values are not bound on this page.
                    OnPropertyChanged(nameof(MarginTop));
                    OnPropertyChanged(nameof(MarginBottom));
                    OnPropertyChanged(nameof(MarginLeft));
                    OnPropertyChanged(nameof(MarginRight));
                    OnPropertyChanged(nameof(FontSize));
                }
            }
        }
    }

    private string currentUnit;

    /// <summary>
    /// Gets the current color quality report unit abbreviation.
    /// </summary>
    public string CurrentUnitAbbreviation => ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit).Abbreviation;

    /// <summary>
    /// Gets the current color quality report unit display name.
    /// </summary>
    public string CurrentUnitDisplayName => ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit).DisplayName;

    /// <summary>
    /// Gets or sets the current color quality report value for the top margin.
    /// </summary>
    public float MarginTop
    {
        get => ColorQualityReportTemplate.MarginTop;
        set
        {
            ColorQualityReportTemplate.MarginTop = value;
            SetValue(ref marginTop, value);
        }
    }

    private float marginTop;

    /// <summary>
    /// Gets or sets the current color quality report value for the left margin.
    /// </summary>
    public float MarginLeft
    {
        get => ColorQualityReportTemplate.MarginLeft;
        set
        {
            ColorQualityReportTemplate.MarginLeft = value;
            SetValue(ref marginLeft, value);
        }
    }

    private float marginLeft;

    /// <summary>
    /// Gets or sets the current color quality report value for the right margin.
    /// </summary>
    public float MarginRight
    {
        get => ColorQualityReportTemplate.MarginRight;
        set
        {
            ColorQualityReportTemplate.MarginRight = value;
            SetValue(ref marginRight, value);
        }
    }

    private float marginRight;

    /// <summary>
    /// Gets or sets the current color quality report value for the bottom margin.
    /// </summary>
    public float MarginBottom
    {
        get => ColorQualityReportTemplate.MarginBottom;
        set
        {
            ColorQualityReportTemplate.MarginBottom = value;
            SetValue(ref marginBottom, value);
        }
    }

    private float marginBottom;

    /// <summary>
    /// Gets or sets the font size to be used in this report.
    /// </summary>
    public float FontSize
    {
        get => ColorQualityReportTemplate.FontSize;
        set
        {
            ColorQualityReportTemplate.FontSize = value;
            SetValue(ref fontSize, value);
        }
    }

    private float fontSize;

    /// <summary>
    /// Gets or sets the font color to be used in this report.
    /// </summary>
    public string FontColor
    {
        // Black is shown when the template has no font color. The template stays null until the
        // user sets a color.
        get => ColorQualityReportTemplate.FontColor ?? "rgba(0, 0, 0, 1)";
        set
        {
            ColorQualityReportTemplate.FontColor = value;
            SetValue(ref fontColor, value);
        }
    }

    private string fontColor;

    /// <summary>
    /// Gets or sets the background color to be used in this report.
    /// </summary>
    public string BackgroundColor
    {
        // White is shown when no background color is stored. Nothing is written until the value is
        // set.
        get => ColorQualityReportTemplate.BackgroundColor ?? "rgba(255, 255, 255, 1)";
        set
        {
            ColorQualityReportTemplate.BackgroundColor = value;
            SetValue(ref backgroundColor, value);
        }
    }

    private string backgroundColor;

    /// <summary>
    /// Gets or sets if the widget borders should be drawn
    /// </summary>
    public bool EnableWidgetBorders
    {
        get => ColorQualityReportTemplate.EnableWidgetBorders;
        set
        {
            ColorQualityReportTemplate.EnableWidgetBorders = value;
            SetValue(ref enableWidgetBorders, value);
        }
    }

    private bool enableWidgetBorders;

    /// <summary>
    /// Gets or sets the color that should be used for the borders of widgets in this report.
    /// </summary>
    public string BorderColor
    {
        // A light grey is shown when no border color is stored. Nothing is written until the value
        // is set.
        get => ColorQualityReportTemplate.BorderColor ?? "rgba(196, 196, 196, 1)";
        set
        {
            ColorQualityReportTemplate.BorderColor = value;
            SetValue(ref borderColor, value);
        }
    }

    private string borderColor;

    /// <summary>
    /// Gets or sets the Base64 image that will be used for the watermark in this report.
    /// </summary>
    public string Watermark
    {
        get => ColorQualityReportTemplate.Watermark;
        set
        {
            ColorQualityReportTemplate.Watermark = value;
            SetValue(ref watermark, value);
        }
    }

    private string watermark;

    /// <summary>
    /// Gets or sets if the report is the default report.
    /// </summary>
    public bool IsDefaultTemplate
    {
        get => isDefaultTemplate;
        set => SetValue(ref isDefaultTemplate, value);
    }

    private bool isDefaultTemplate;

    /// <summary>
    /// Is the current <see cref="ColorQualityReportFontStyle"/> bold?
    /// </summary>
    public bool IsBold => (CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Bold);

    /// <summary>
    /// Is the current <see cref="ColorQualityReportFontStyle"/> italic?
    /// </summary>
    public bool IsItalic => (CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Italic);

    /// <summary>
    /// Is the current <see cref="ColorQualityReportFontStyle"/> underlined?
    /// </summary>
    public bool IsUnderlined => (CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Underline);

    /// <summary>
    /// Is the current <see cref="ColorQualityReportFontStyle"/> strikeout?
    /// </summary>
    public bool IsStrikeout => (CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Strikeout);


    /// <summary>
    /// Select a folder form the library
    /// </summary>
    public RamphastosVoidCommand SelectFolderCommand => selectFolderCommand ??= CreateCommand(ref selectFolderCommand, async () =>
    {
        try
        {
            log.Debug("SelectFolderCommand");
            // Loading stays true while the modal library is open. The finally block resets it even
            // when opening the library fails.
            Loading = true;
            await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), RamphastosCancellationToken).ConfigureAwait(false);

            // Open modal library and show folders
            await libraryUiService.SelectFolderFromModalLibraryAsync(this, OnFolderSelectedAsync, new List<FolderType> { FolderType.ColorQualityReportTemplate }, null, RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(log, ex, ColibriModuleEnum.ColorQuality);
        }
        finally
        {
            Loading = false;
        }
    }, nameof(SelectFolderCommand));

    /// <summary>
    /// Toggle command for colibri report template font style bold
    /// </summary>
    public RamphastosVoidCommand BoldCommand => boldCommand ??= CreateCommand(ref boldCommand, () =>
    {
        // The flag is cleared only when it is set and added only when it is missing, so the other
        // style bits survive. For example, toggling bold on Bold|Strikeout leaves Strikeout.
        if (IsBold)
        {
            if ((CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Bold))
                CurrentFontStyle = (CurrentFontStyle & ~ColorQualityReportFontStyle.Bold);
        }
        else
        {
            if (!(CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Bold))
                CurrentFontStyle = (CurrentFontStyle | ColorQualityReportFontStyle.Bold);
        }
        OnPropertyChanged(nameof(IsBold));
    }, nameof(BoldCommand));

    /// <summary>
    /// Toggle command for colibri report template font style italic
    /// </summary>
    public RamphastosVoidCommand ItalicCommand => italicCommand ??= CreateCommand(ref italicCommand, () =>
    {
        // Flips only the italic bit and keeps the rest of the style.
        if (IsItalic)
        {
            if ((CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Italic))
                CurrentFontStyle = (CurrentFontStyle & ~ColorQualityReportFontStyle.Italic);
        }
        else
        {
            if (!(CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Italic))
                CurrentFontStyle = (CurrentFontStyle | ColorQualityReportFontStyle.Italic);
        }
        OnPropertyChanged(nameof(IsItalic));
    }, nameof(ItalicCommand));

    /// <summary>
    /// Toggle command for colibri report template font style underline
    /// </summary>
    public RamphastosVoidCommand UnderlineCommand => underlineCommand ??= CreateCommand(ref underlineCommand, () =>
    {
        // Flips only the underline bit and keeps the rest of the style.
        if (IsUnderlined)
        {
            if ((CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Underline))
                CurrentFontStyle = (CurrentFontStyle & ~ColorQualityReportFontStyle.Underline);
        }
        else
        {
            if (!(CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Underline))
                CurrentFontStyle = (CurrentFontStyle | ColorQualityReportFontStyle.Underline);
        }
        OnPropertyChanged(nameof(IsUnderlined));
    }, nameof(UnderlineCommand));

    /// <summary>
    /// Toggle command for colibri report template font style strikeout
    /// </summary>
    public RamphastosVoidCommand StrikeoutCommand => strikeoutCommand ??= CreateCommand(ref strikeoutCommand, () =>
    {
        // Flips only the strikeout bit and keeps the rest of the style.
        if (IsStrikeout)
        {
            if ((CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Strikeout))
                CurrentFontStyle = (CurrentFontStyle & ~ColorQualityReportFontStyle.Strikeout);
        }
        else
        {
            if (!(CurrentFontStyle).HasFlag(ColorQualityReportFontStyle.Strikeout))
                CurrentFontStyle = (CurrentFontStyle | ColorQualityReportFontStyle.Strikeout);
        }
        OnPropertyChanged(nameof(IsStrikeout));
    }, nameof(StrikeoutCommand));

    /// <summary>
    /// Toggle command for removing the current watermark
    /// </summary>
    public RamphastosVoidCommand RemoveWaterMarkCommand => removeWaterMarkCommand ??= CreateCommand(ref removeWaterMarkCommand, () =>
    {
        // Setting the watermark to null removes the image from the template itself, not just from
        // the view.
        Watermark = null;
    }, nameof(RemoveWaterMarkCommand));

    private RamphastosVoidCommand selectFolderCommand;
    private RamphastosVoidCommand boldCommand;
    private RamphastosVoidCommand italicCommand;
    private RamphastosVoidCommand underlineCommand;
    private RamphastosVoidCommand strikeoutCommand;
    private RamphastosVoidCommand removeWaterMarkCommand;

    /// <summary>
    /// Triggered when folder is selected.
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">event data</param>
    private async Task OnFolderSelectedAsync(object sender, FolderSelectedEventArgs e)
    {
        try
        {
            // The folder is reloaded by its Oid instead of using the event's folder object. A
            // failed load ends in the catch below.
            Folder = await dataBrowserBizService.LoadElementAsync(typeof(Folder), e.Folder.Oid, RamphastosCancellationToken).ConfigureAwait(false) as Folder;
            FolderInputValue = Folder?.Name;

            // ModificationDate is recorded in UTC. The fallback in ModificationDate is
            // DateTime.Now, which is local time.
            var now = DateTime.UtcNow;
            ColorQualityReportTemplate.ModificationDate = now;
            ColorQualityReportTemplate.ChangeFolder(Folder.Oid);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(log, ex, ColibriModuleEnum.ColorQuality);
        }
    }

    /// <summary>
    /// Handle actions, when image file of <see cref="RamphastosFileInput"/> and its content stream are being loaded.
    /// </summary>
    /// <param name="fileLoadResults">collection of loaded <see cref="FileLoadResult"/></param>
    /// <returns></returns>
    public async Task OnImageFileLoadAsync(IList<FileLoadResult> fileLoadResults)
    {
        try
        {
            // A null or empty result list shows a warning toast and leaves the current watermark
            // untouched.
            if (fileLoadResults is not {Count: > 0} )
            {
                CreateToastr(LiteralsResx.EMPTY, ColibriModule.ColorQuality.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastWarning);
                log.WarnFormat($"{nameof(ColorQualityReportTemplateDataFieldSelectorViewModel)} no File.");
                return;
            }

            // Extra files are only logged. Only the first file becomes the watermark.
            if (fileLoadResults.Count != 1)
                log.Error("More than one file given. Only take one of them for Image.");

            // The stream is rewound before copying so that a stream already read elsewhere still
            // yields its whole content.
            fileLoadResults[0].Filestream.Position = 0;
            var memoryStream = new System.IO.MemoryStream();
            await fileLoadResults[0].Filestream.CopyToAsync(memoryStream);
            // The copy leaves the memory stream at its end, so it is rewound before it is read or
            // converted.
            memoryStream.Position = 0;

            var extensie = fileLoadResults[0].FileExtension;
            var encoding = "base64";
            string content;

            // SVG is text, so it is embedded as UTF-8 markup under the svg+xml media type. Every
            // other extension is embedded as base64 bytes. The comparison ignores case, so "SVG"
            // also takes this branch.
            if (extensie.ToLower() == "svg")
            {
                //https://developer.mozilla.org/en-US/docs/Web/URI/Schemes/data
                extensie = "svg+xml";
                encoding = "utf8";
                using var reader = new System.IO.StreamReader(memoryStream, System.Text.Encoding.UTF8);
                content = (await reader.ReadToEndAsync()).Replace("%", "%25").Replace("#", "%23");
            }
            else
            {
                content = Convert.ToBase64String(memoryStream.ToArray());
            }
            
            memoryStream.Close();
            // The result is a data URI. For example, a file with extension "png" gives
            // "data:image/png;base64,<bytes>", and an SVG gives
            // "data:image/svg+xml;utf8,<markup>", its '%' and '#' percent-encoded.
            Watermark = $"data:image/{extensie};{encoding},{content}";
        }
        catch (Exception ex)
        {
            log.Error($"{nameof(ColorQualityReportTemplateDataFieldSelectorViewModel)} OnImageFileLoad", ex);
            // The file name is logged only when at least one result exists, because indexing an
            // empty list would throw inside the handler.
            if (fileLoadResults is {Count: > 0} )
                log.ErrorFormat($"{nameof(ColorQualityReportTemplateDataFieldSelectorViewModel)} OnImageFileLoad {{0}} {{1}}",
                    fileLoadResults[0].Filename, ex.Message);
            CreateToastr(ex.Message, ColibriModule.ColorQuality.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, ex);
        }
    }

    /// <summary>
    /// Validates the input fields and returns a flag whether view modal is currently valid.
    /// </summary>
    /// <returns></returns>
    public bool IsValid()
    {
        // Both checks always run, so the user sees a toast for every missing field and both flags
        // are updated in one call, not just the first failure.
        var isValid = true;
        // This check reads the template's Name directly. Null and empty fail, but whitespace-only
        // names pass.
        if (string.IsNullOrEmpty(ColorQualityReportTemplate.Name))
        {
            isValid = false;
            NameNotValid = true;
            log.Debug(@"Name of report template is not valid.");
            CreateToastr(LiteralsResx.NameIsMandatoryAndMustBeFilled, LiteralsResx.Validation, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastWarning);
        }
        else NameNotValid = false;

        // A Guid.Empty folder id counts as unset, just like null.
        if (ColorQualityReportTemplate.FolderOid == null || ColorQualityReportTemplate.FolderOid == Guid.Empty)
        {
            isValid = false;
            FolderNotValid = true;
            log.Debug(@"Folder of report template is not valid.");
            CreateToastr(LiteralsResx.FolderIsMandatoryAndMustBeSet, LiteralsResx.Validation, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastWarning);
        }
        else FolderNotValid = false;

        return isValid;
    }

    public void Dispose() { }
}
