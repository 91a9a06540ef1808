namespace Selratia.Ui.ColorQualityEditor.ViewModels.Settings;

using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;

/// <summary>
/// The view model for the color quality schema editor modal.
/// </summary>
public class ColorQualitySchemaEditorModalViewModel : ColibriViewModel, IModalDialogViewModel
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IPropertyTypeCache propertyTypeCache;
    private bool editSubFolderPath;
    /// <summary>
    /// This is filled by InitAsync and stays empty until a load succeeds, so no custom-property
    /// keywords are offered before then.
    /// </summary>
    private readonly List<CustomPropertyTypeReadOnlyModel> propertyTypes = new();

    /// <summary>
    /// These are the date and time tokens offered to the user for insertion. The text after the
    /// comma is a .NET custom date/time format.
    /// </summary>
    private const string DateFormatYyyyMmDd = "<Date,yyyy-MM-dd>";
    private const string DateFormatYyMmDd = "<Date,yy-MM-dd>";
    private const string DateFormatDdMmYyyy = "<Date,dd-MM-yyyy>";
    private const string DateFormatDdMmYy = "<Date,dd-MM-yy>";
    private const string DateFormatYyyy = "<Date,yyyy>";
    private const string DateFormatMm = "<Date,MM>";
    private const string DateFormatDd = "<Date,dd>";
    /// <summary>
    /// The time tokens also use the Date keyword. They differ from the date tokens only in their
    /// format part.
    /// </summary>
    private const string TimeFormatHhMmSs = "<Date,HH:mm:ss>";
    private const string TimeFormatHhMm = "<Date,HH:mm>";
    /// <summary>
    /// The combined date-and-time token is listed among the date templates, not the time templates.
    /// </summary>
    private const string DateFormatYyyyMmDdHhMmSs = "<Date,yyyy-MM-dd HH:mm:ss>";

    /// <summary>
    /// Loading is derived from this semaphore. One slot means CurrentCount is 1 when idle and 0
    /// while InitAsync holds it, so only one load can be in progress at a time.
    /// </summary>
    private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreCount, LoadingSemaphoreCount);
    private const int LoadingSemaphoreCount = 1;

    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new();
    private string? schemaStringPreview;
    private string? numericPreviewString;

    /// <inheritdoc/>
    public bool ModalModeActive { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the schema is about the job path (false) or the sub path (true).
    /// </summary>
    public bool EditSubFolderPath => this.editSubFolderPath;

    /// <summary>
    /// Gets the cancellation token.
    /// </summary>
    private CancellationToken CancellationToken => this.colibriCancellationTokenSource.CancellationTokenSource.Token;

    /// <summary>
    /// Gets a value indicating whether the view model is loading.
    /// </summary>
    public bool Loading => this.loadingSemaphoreSlim.CurrentCount < 1;

    /// <summary>
    /// Gets the number formatting template dictionary.
    /// </summary>
    public IReadOnlyDictionary<string, NumberFormattingTemplate> NumberFormattingTemplateDictionary => NumberFormattingTemplate.GetDictionary();

    /// <summary>
    /// Gets the date formatting templates.
    /// </summary>
    public ICollection<string> DateFormattingTemplates { get; private set; }

    /// <summary>
    /// Gets the time formatting templates.
    /// </summary>
    public ICollection<string> TimeFormattingTemplates { get; private set; }

    /// <summary>
    /// Initiates the date and time formatting templates.
    /// </summary>
    private void InitiateDateAndTimeFormattingTemplates()
    {
        this.DateFormattingTemplates = new List<string>
        {
            DateFormatYyyyMmDd,
            DateFormatYyMmDd,
            DateFormatDdMmYyyy,
            DateFormatDdMmYy,
            DateFormatYyyy,
            DateFormatMm,
            DateFormatDd,
            DateFormatYyyyMmDdHhMmSs,
        };

        this.TimeFormattingTemplates = new List<string>
        {
            TimeFormatHhMmSs,
            TimeFormatHhMm,
        };

        this.OnPropertyChanged(nameof(this.DateFormattingTemplates));
        this.OnPropertyChanged(nameof(this.TimeFormattingTemplates));
    }

    /// <summary>
    /// Gets or sets the schema string preview which will be shown to the user under the schema string field.
    /// </summary>
    public string? SchemaStringPreview
    {
        get => this.schemaStringPreview;
        set => this.SetValue(ref this.schemaStringPreview, value);
    }

    /// <summary>
    /// Gets or sets the numeric preview string which will be shown to the user under the numeric fields.
    /// </summary>
    public string? NumericPreviewString
    {
        get => this.numericPreviewString;
        set => this.SetValue(ref this.numericPreviewString, value);
    }

    #region hard coded keywords per category

    /// <summary>
    /// Gets all schema keywords that belong to the standard category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsStandard =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.Standard)
            .ToArray();

    /// <summary>
    /// Gets all schema keywords that belong to the folder category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsFolder =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.Folder)
            .ToArray();

    /// <summary>
    /// Gets all schema keywords that belong to the date category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsDate =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.Date)
            .ToArray();

    /// <summary>
    /// Gets all schema keywords that belong to the numeric category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsNumeric =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.Numeric)
            .ToArray();

    /// <summary>
    /// Gets all schema keywords that belong to the user/system category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsUserInfo =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.UserInfo)
            .ToArray();

    /// <summary>
    /// Gets all schema keywords that belong to the brand info category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsBrandInfo =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.BrandInfo)
            .ToArray();

    /// <summary>
    /// Gets all schema keywords that belong to the job info category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsJobInfo =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.JobInfo)
            .ToArray();

    /// <summary>
    /// Gets all schema keywords that belong to the custom category.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsCustom =>
        SchemaKeywords
            .SchemaKeywordsDict.Values.Where(keyword =>
                keyword.SchemaKeywordCategory == SchemaKeywords.SchemaKeywordCategoryEnum.Custom)
            .ToArray();

    #endregion

    #region keywords which are retrieved from the system

    /// <summary>
    /// Gets all schema keywords which represents a custom property.
    /// </summary>
    public SchemaKeywords[] SchemaKeywordsCustomProperty
        => this.propertyTypes.Select(i => SchemaKeywords.GetCustomProperty(i.PropertyTypeId)).ToArray();

    #endregion

    /// <summary>
    /// Gets the apply button info text.
    /// </summary>
    public string ApplyButtonInfo => LiteralsResx.SchemaEditorApplyButtonInfo;

    /// <summary>
    /// Gets the label for the schema editor: either JobNameSchema or SubFolderSchema.
    /// </summary>
    public string SchemaLabel =>
        this.EditSubFolderPath ? LiteralsResx.SubFolderSchema : LiteralsResx.JobNameSchema;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorQualitySchemaEditorModalViewModel"/> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="propertyTypeCache">The property type cache.</param>
    public ColorQualitySchemaEditorModalViewModel(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache)
    {
        this.logger = logger;
        this.propertyTypeCache = propertyTypeCache;
        this.InitiateDateAndTimeFormattingTemplates();
    }

    /// <summary>
    /// Initializes the view model.
    /// </summary>
    /// <param name="schemaString">The schema string to edit.</param>
    /// <param name="editSubFolder">Selects if the schema is about the job path (false) or the sub path (true).</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public async Task InitAsync(string schemaString, bool editSubFolder)
    {
        var waitSuccess = false;

        try
        {
            // This rejects a second InitAsync while one is still loading. The exception reaches
            // the general catch below, so the user sees an error. waitSuccess is still false at
            // that point, so the finally block does not release a slot it never took.
            if (this.Loading)
            {
                throw new InvalidOperationException();
            }

            // This is set before the load starts and is never reset within this method, even when
            // loading fails.
            this.ModalModeActive = true;

            // With an infinite timeout, WaitAsync returns true once the slot is taken. If the
            // token is cancelled it throws OperationCanceledException instead, leaving waitSuccess
            // false.
            waitSuccess = await this.loadingSemaphoreSlim
                .WaitAsync(Timeout.InfiniteTimeSpan, this.CancellationToken)
                .ConfigureAwait(false);

            // Loading has no setter of its own, so the view only learns the count has dropped to 0
            // through this explicit notification.
            this.OnPropertyChanged(nameof(this.Loading));

            // load all property types which correspond to job configs (used for the schema keywords).

            var allPropertyTypes = await this.propertyTypeCache.GetAllAsync(this.CancellationToken);

            // Clearing first keeps repeated loads from accumulating duplicate custom-property
            // keywords.
            this.propertyTypes.Clear();

            // Only property types attached to job configs become schema keywords. Types for other
            // entities are left out.
            this.propertyTypes.AddRange(
                allPropertyTypes.Where(i =>
                    i.Entities.Any(j => j == CustomPropertyEntityTypeEnum.JobConfig)));

            // SchemaKeywordsCustomProperty is rebuilt from propertyTypes on every read, so the
            // view must be told the list has changed.
            this.OnPropertyChanged(nameof(this.SchemaKeywordsCustomProperty));

            this.editSubFolderPath = editSubFolder;

            this.SchemaStringPreview = schemaString;

            // The date and time template lists are assigned again here, after the property types
            // have loaded. Each call replaces the previous lists with new instances.
            this.InitiateDateAndTimeFormattingTemplates();
        }
        catch (OperationCanceledException exception)
        {
            // A cancelled load is expected, for example when the dialog is closed, so it is only
            // logged and not shown to the user.
            this.logger.Debug(exception);
        }
        catch (Exception exception)
        {
            // Any other failure, including the InvalidOperationException from an overlapping call,
            // is shown to the user and logged in detail.
            this.ShowErrorAndLogDetails(this.logger, exception, ColibriModule.ColibriModuleEnum.ColibriOutputProducerUi);
        }
        finally
        {
            // Release only when the wait succeeded. Releasing a slot that was never taken would
            // push the count above its maximum of 1, and SemaphoreSlim would throw
            // SemaphoreFullException.
            if (waitSuccess)
            {
                this.loadingSemaphoreSlim.Release();
            }

            // This is raised on every exit path, including failures, so the view never stays in
            // the loading state after the slot is freed.
            this.OnPropertyChanged(nameof(this.Loading));
        }
    }

    /// <summary>
    /// Refreshes the <see cref="NumericPreviewString"/> by using the formatting string and the value.
    /// </summary>
    /// <param name="value">The value to format.</param>
    /// <param name="formatting">The formatting string.</param>
    [RamphastosCommand]
    public void RefreshNumericPreviewString(double value, string formatting)
    {
        // The format uses the current culture and is not caught here, so a malformed format string
        // throws FormatException to the caller. For example, value 2.345 with "{0:F1}" gives "2.3"
        // under a culture that uses a point as the decimal separator.
        this.NumericPreviewString = string.Format(formatting, value);
    }

    /// <summary>
    /// Wrapper class for number formatting templates.
    /// </summary>
    public class NumberFormattingTemplate
    {
        /// <summary>
        /// The dictionary containing all number formatting templates.
        /// </summary>
        private static readonly Dictionary<string, NumberFormattingTemplate> TemplateDictionary = new();

        /// <summary>
        /// Gets the number formatting template FullNumbers.
        /// </summary>
        public static readonly NumberFormattingTemplate TemplateFullNumbers = new(
            key: "FullNumbers",
            nameDelegate: () => LiteralsResx.NumericFormattingFullNumber,
            decimalPlaces: 0,
            thousandSeparator: false,
            minNumberOfShownDigits: 2,
            enableRounding: false,
            roundingClosestNumber: 1.0d);

        /// <summary>
        /// Gets the number formatting template OneDecimal.
        /// </summary>
        public static readonly NumberFormattingTemplate TemplateOneDecimal = new(
            key: "OneDecimal",
            nameDelegate: () => LiteralsResx.NumericFormattingDecimalOne,
            decimalPlaces: 1,
            thousandSeparator: false,
            minNumberOfShownDigits: 2,
            enableRounding: true,
            roundingClosestNumber: 0.5d);

        /// <summary>
        /// Gets the number formatting template TwoDecimals.
        /// </summary>
        public static readonly NumberFormattingTemplate TemplateTwoDecimals = new(
            key: "TwoDecimals",
            nameDelegate: () => LiteralsResx.NumericFormattingDecimalTwo,
            decimalPlaces: 2,
            thousandSeparator: false,
            minNumberOfShownDigits: 2,
            enableRounding: false,
            roundingClosestNumber: 0.05d);

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Gets the display name, i.e. the name shown to the user.
        /// </summary>
        public string DisplayName => this.NameDelegate();

        /// <summary>
        /// The name is resolved on every read of DisplayName, so it follows the resource culture
        /// active at that moment rather than the one active at startup.
        /// </summary>
        private Func<string> NameDelegate { get; }

        /// <summary>
        /// Gets the amount of decimal places to show.
        /// </summary>
        public int DecimalPlaces { get; }

        /// <summary>
        /// Gets a value indicating whether to show thousand separators or not.
        /// </summary>
        public bool ThousandSeparator { get; }

        /// <summary>
        /// Gets the minimum number of shown digits.
        /// If this last value is 2 (default), then the value will be 02 for np.int32(2) for example.
        /// </summary>
        public int MinNumberOfShownDigits { get; }

        /// <summary>
        /// Gets a value indicating whether to enable rounding or not.
        /// </summary>
        public bool EnableRounding { get; }

        /// <summary>
        /// Gets the rounding to closest number.
        /// </summary>
        public double RoundingClosestNumber { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NumberFormattingTemplate"/> class.
        /// </summary>
        private NumberFormattingTemplate(string key, Func<string> nameDelegate, int decimalPlaces, bool thousandSeparator, int minNumberOfShownDigits, bool enableRounding, double roundingClosestNumber)
        {
            this.Key = key;
            this.NameDelegate = nameDelegate;

            this.DecimalPlaces = decimalPlaces;
            this.ThousandSeparator = thousandSeparator;
            this.MinNumberOfShownDigits = minNumberOfShownDigits;
            this.EnableRounding = enableRounding;
            this.RoundingClosestNumber = roundingClosestNumber;

            // This relies on static initializers running in textual order. TemplateDictionary must
            // stay declared above the template fields, or it is still null when the first template
            // registers. Dictionary.Add throws on a duplicate key, so every template needs a
            // distinct key.
            TemplateDictionary.Add(key, this);
        }

        /// <summary>
        /// Gets the dictionary containing all number formatting templates.
        /// </summary>
        /// <returns>A read only dictionary containing all number formatting templates.</returns>
        public static IReadOnlyDictionary<string, NumberFormattingTemplate> GetDictionary()
        {
            // This returns the live static dictionary. It already holds all three templates,
            // because the static initializers finish before any member of the class is first used.
            return TemplateDictionary;
        }
    }
}
