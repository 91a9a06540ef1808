/*
 * Backs a modal dialog that edits the per-language labels of one property type and, for
 * enumeration-kind types, the labels of each of its enumeration values. SetPropertyTypeAsync
 * resets all state through Clear, loads the stored translations and fills the upper grid.
 * Selecting a row there fills the lower grid with one row per enumeration value for that row's
 * language, creating empty translations where none exist. Adding or removing a translation keeps
 * Translations, the grid rows, the unused-language list and the to-delete lists in step. No method
 * here saves anything; pending changes stay in these lists.
 */
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.CustomPropertyEditor.Models;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Events;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Domain.EntitySearchParameters;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.CustomPropertyEditor.ViewModels;

/// <summary>
/// Dialog view model holding two linked grids: property type translations above and enumeration
/// translations for the selected language below.
/// </summary>
public class EditPropertyTranslationViewModel : ColibriViewModel, IModalDialogViewModel
{
    private readonly ITranslationRepository translationRepository;
    private readonly IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository;
    private readonly IPropertyEnumerationTranslationFactory propertyEnumerationTranslationFactory;
    private readonly ITranslationFactory translationFactory;
    private readonly IColibriLoggerSingleton logger;

    public EditPropertyTranslationViewModel(ITranslationRepository translationRepository, 
        IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository, 
        ITranslationFactory translationFactory,
        IPropertyEnumerationTranslationFactory propertyEnumerationTranslationFactory,
        IColibriLoggerSingleton logger)
    {
        this.translationRepository = translationRepository;
        this.propertyEnumerationTranslationRepository = propertyEnumerationTranslationRepository;
        this.translationFactory = translationFactory;
        this.propertyEnumerationTranslationFactory = propertyEnumerationTranslationFactory;
        this.logger = logger;

        SelectedCustomPropertiesTypes = new();
        // Goes through the setter, so SelectedCustomPropertiesTypes is recomputed from a null type
        // and ShowPropertyEnumerations is raised, evaluating to false.
        PropertyType = null;
        Translations = new List<Translation>();
        translationsToDelete = new List<Translation>();
        EnumerationTranslations = new List<PropertyEnumerationTranslation>();
        EnumerationTranslationsToDelete = new List<PropertyEnumerationTranslation>();
        // Both row collections must exist before the grids are built, because the grid options
        // capture these instances.
        TranslationsForGrid = new ImprovedObservableCollection<PropertyTypeWithTranslation>();
        enumerationTranslationsForGrid = new ImprovedObservableCollection<PropertyEnumerationWithTranslation>();

        // Columns are filled before the grid init calls below, since the options are built around
        // these column collections.
        propertyTranslationsColumns.AddRange(CreatePropertyTranslationsColumns());
        propertyEnumerationTranslationsColumns.AddRange(CreatePropertyEnumerationTranslationsColumns());

        InitPropertyTranslationsGrid();
        // Only the full language list is built here; AvailableLanguages is derived later by
        // InitAvailableLanguages, once translations are loaded.
        InitAllAvailableLanguages();
        InitPropertyEnumerationTranslationsGrid();
    }

    /// <summary>
    /// Method initializes all available languages as <see cref="ColibriLanguageUiModel"/>.
    /// </summary>
    private void InitAllAvailableLanguages()
    {
        // Maps every known language to its two-letter code and display name; this list is never
        // filtered and serves as the source for AvailableLanguages.
        AllAvailableLanguages = ColibriLanguage.AllLanguages().Select(i => new ColibriLanguageUiModel(i.Iso639TwoLetterCode, i.DisplayName)).ToList();
    }

    /// <summary>
    /// Method initializes all available languages as <see cref="ColibriLanguageUiModel"/> for combobox usage.
    /// </summary>
    private void InitAvailableLanguages()
    {
        // Starts from a fresh copy of all languages, so a language freed by a removal reappears
        // here.
        AvailableLanguages = new List<ColibriLanguageUiModel>(AllAvailableLanguages);

        var usedLanguageCodes = new HashSet<string>(Translations.Select(i2 => i2.LanguageCode));
        // Drops every language that already has a translation, e.g. all languages en, de and fr
        // with a German translation leave en and fr, and en is then selected.
        AvailableLanguages = availableLanguages.Where(i => !usedLanguageCodes.Contains(i.Iso639TwoLetterCode)).ToList();

        OnPropertyChanged(nameof(AvailableLanguages));

        // Also re-evaluates the add button through the SelectedLanguage setter.
        SelectFirstAvailableLanguage();
    }

    /// <summary>
    /// Set property type and get translations from <see cref="ITranslationRepository"/>.
    /// </summary>
    /// <param name="propertyTypeIn">The property type.</param>
    public async Task SetPropertyTypeAsync(PropertyType propertyTypeIn)
    {
        // Clear also detaches CustomAction, so attaching it again on the next line leaves one
        // handler even when this method is called repeatedly.
        Clear();
        PropertyTypeTranslationsGridViewModel.CustomAction += CustomAction;
        if (propertyTypeIn != null)
        {
            PropertyType = propertyTypeIn;

            var filterSet = new TranslationFilterSet();
            filterSet.AddPropertyTypeIds(propertyTypeIn.PropertyTypeId);
            // Replaces the cleared list with the repository result for this property type only.
            Translations = await translationRepository.GetByFilterAsync(filterSet, RamphastosCancellationToken);
            foreach (var translation in Translations)
            {
                // Each grid row shows the type's default label next to the language's display name
                // and wraps the loaded translation.
                TranslationsForGrid.Add(new PropertyTypeWithTranslation(PropertyType.DefaultLabel, ColibriLanguage.FromCodeOrDefault(translation.LanguageCode).DisplayName,
                    translation));
            }

            // Runs only after Translations is loaded, so already translated languages are excluded
            // from the combobox.
            InitAvailableLanguages();

            //Fetch enumerations translations
            if (ShowPropertyEnumerations)
            {
                // Enumeration translations are fetched for all of the type's enumeration values at
                // once, across all languages; the lower grid filters them by language later.
                var propertyEnumerationOids = propertyTypeIn.PropertyEnumeration.Select(i => i.Oid).ToList();
                EnumerationTranslations =
                    await propertyEnumerationTranslationRepository.GetByOidsAsync(propertyEnumerationOids, RamphastosCancellationToken);
            }
        }

        // Raised also when a null type was passed, so the button state reflects the cleared lists.
        OnPropertyChanged(nameof(DisableAddTranslationButton));
    }

    /// <summary>
    /// Get or sets the property type.
    /// </summary>
    public PropertyType PropertyType
    {
        get
        {
            // Every read copies the string selection bound to the UI back into the entity, so
            // callers always get the current custom property types.
            if (propertyType != null)
            {
                // Converts the selected strings back into the entity's list type.
                propertyType.CustomPropertiesTypes = CustomPropertiesType.GetListFromStringList(SelectedCustomPropertiesTypes);
            }

            return propertyType;
        }
        private set
        {
            SetValue(ref propertyType, value);
            // Converts the entity's types into strings for binding; the getter reverses this.
            SelectedCustomPropertiesTypes = CustomPropertiesType.GetStringListFromList(propertyType?.CustomPropertiesTypes);
            OnPropertyChanged(nameof(SelectedCustomPropertiesTypes));
            OnPropertyChanged(nameof(ShowPropertyEnumerations));
        }
    }

    /// <summary>
    /// Get or sets all translations.
    /// </summary>
    public IList<Translation> Translations { get => translations; set => SetValue(ref translations, value); }

    /// <summary>
    /// Get or sets all available languages for combobox.
    /// </summary>
    public IList<ColibriLanguageUiModel> AvailableLanguages
    {
        get => availableLanguages;
        set
        {
            // The add button depends on whether any language is still selectable.
            SetValue(ref availableLanguages, value);
            OnPropertyChanged(nameof(DisableAddTranslationButton));
        }
    }
    
    /// <summary>
    /// Get or sets all known languages.
    /// </summary>
    public IList<ColibriLanguageUiModel> AllAvailableLanguages { get; private set; }

    /// <summary>
    /// Get or sets translations for grid.
    /// </summary>
    public ImprovedObservableCollection<PropertyTypeWithTranslation> TranslationsForGrid { get => translationsForGrid; set => SetValue(ref translationsForGrid, value); }

    /// <summary>
    /// Get or sets translations to delete.
    /// </summary>
    public IList<Translation> TranslationsToDelete { get => translationsToDelete; set => SetValue(ref translationsToDelete, value); }

    /// <summary>
    /// Get or sets property enumeration translations.
    /// </summary>
    public IList<PropertyEnumerationTranslation> EnumerationTranslations { get => enumerationTranslations; set => SetValue(ref enumerationTranslations, value); }

    /// <summary>
    /// Get or sets enumeration translations to delete.
    /// </summary>
    public IList<PropertyEnumerationTranslation> EnumerationTranslationsToDelete { get => enumerationTranslationsToDelete; set => SetValue(ref enumerationTranslationsToDelete, value); }

    /// <summary>
    /// Get or sets enumeration translations for grid.
    /// </summary>
    public ImprovedObservableCollection<PropertyEnumerationWithTranslation> EnumerationTranslationsForGrid { get => enumerationTranslationsForGrid; set => SetValue(ref enumerationTranslationsForGrid, value); }

    /// <summary>
    /// The currently selected language.
    /// </summary>
    [RamphastosWatchOnClient]
    public string SelectedLanguage { get => selectedLanguage; set
        {
            // The add button depends on the selected language.
            SetValue(ref selectedLanguage, value);
            OnPropertyChanged(nameof(DisableAddTranslationButton));
        }
    }

    /// <summary>
    /// Get or sets custom property types.
    /// </summary>
    public List<string> SelectedCustomPropertiesTypes { get => selectedCustomPropertiesTypes; set => SetValue(ref selectedCustomPropertiesTypes, value); }

    /// <summary>
    /// Generic grid view model with property type translations.
    /// </summary>
    public GenericGridViewModel<PropertyTypeWithTranslation> PropertyTypeTranslationsGridViewModel { get => propertyTypeTranslationsGridViewModel; set => SetValue(ref propertyTypeTranslationsGridViewModel, value); }

    /// <summary>
    /// Generic grid view model with property enumeration translations.
    /// </summary>
    public GenericGridViewModel<PropertyEnumerationWithTranslation> PropertyEnumerationTranslationsGridViewModel { get => propertyEnumerationTranslationsGridViewModel; set => SetValue(ref propertyEnumerationTranslationsGridViewModel, value); }

    /// <summary>
    /// Check whether enumerations should be shown.
    /// </summary>
    public bool ShowPropertyEnumerations => propertyType?.DataTypeEnhanced?.IsNormalEnumKind == true;

    /// <summary>
    /// Check whether addtranslation button is disabled.
    /// </summary>
    public bool DisableAddTranslationButton => SelectedLanguage == null || 
                                               Translations?.Any(i => i.LanguageCode == SelectedLanguage) != false;



    /// <summary>
    /// Columns of the upper grid, filled once in the constructor.
    /// </summary>
    private readonly ImprovedObservableCollection<ColumnDefiniton> propertyTranslationsColumns = new();
    private PropertyType propertyType;
    private List<string> selectedCustomPropertiesTypes;
    private IList<ColibriLanguageUiModel> availableLanguages;
    private string selectedLanguage;
    private IList<Translation> translations;
    private IList<Translation> translationsToDelete;
    private IList<PropertyEnumerationTranslation> enumerationTranslationsToDelete;
    private ImprovedObservableCollection<PropertyTypeWithTranslation> translationsForGrid;
    private IList<PropertyEnumerationTranslation> enumerationTranslations;
    private ImprovedObservableCollection<PropertyEnumerationWithTranslation> enumerationTranslationsForGrid;
    private readonly ImprovedObservableCollection<ColumnDefiniton> propertyEnumerationTranslationsColumns = new();
    private GenericGridViewModel<PropertyTypeWithTranslation> propertyTypeTranslationsGridViewModel;
    private GenericGridViewModel<PropertyEnumerationWithTranslation> propertyEnumerationTranslationsGridViewModel;
    /// <summary>
    /// Backing field for the lazily created AddTranslationCommand.
    /// </summary>
    private RamphastosVoidCommand addTranslationCommand;

    /// <summary>
    /// Initialize grid model.
    /// </summary>
    private void InitPropertyTranslationsGrid()
    {
        // Detaches from the previous grid before replacing it, so the old instance no longer calls
        // PropertyTypeGridChanged.
        if (PropertyTypeTranslationsGridViewModel != null)
        {
            PropertyTypeTranslationsGridViewModel.SelectionChanged -= PropertyTypeGridChanged;
        }

        PropertyTypeTranslationsGridViewModel = new GenericGridViewModel<PropertyTypeWithTranslation>(CreatePropertyTranslationsOptions());
        // Selecting a row in the upper grid drives which language the enumeration grid shows.
        PropertyTypeTranslationsGridViewModel.SelectionChanged += PropertyTypeGridChanged;
    }

    /// <summary>
    /// Initialize grid model.
    /// </summary>
    private void InitPropertyEnumerationTranslationsGrid()
    {
        // The enumeration grid gets no selection handler; it only displays and edits rows.
        PropertyEnumerationTranslationsGridViewModel = new GenericGridViewModel<PropertyEnumerationWithTranslation>(CreatePropertyEnumerationTranslationsOptions());
    }

    /// <summary>
    /// Create column definitions.
    /// </summary>
    /// <returns>The <see cref="ColumnDefiniton"/>.</returns>
    private ColumnDefiniton[] CreatePropertyTranslationsColumns()
    {
        // Column names match row properties; the Oid column shows the remove button, whose click
        // arrives in CustomAction with that row's Oid.
        return [
            new ColumnDefiniton() { name = "LanguageDisplayName", displayName = LiteralsResx.Language, DataType=UiGridDataType.String},
            new ColumnDefiniton() { name = "LanguageCode", displayName = LiteralsResx.LanguageCode},
            new ColumnDefiniton() { name = "TranslationText", displayName = $"{LiteralsResx.Label}", cellTemplate= "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/editableStringCell.html"},
            new ColumnDefiniton() { name = "Oid", cellTemplate="ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/removeButtonCell.html", displayName= " ", enableColumnMenu=false, enableFiltering=false, maxWidth=50}
        ];
    }

    /// <summary>
    /// Handles cell actions from the upper grid; only the remove button action is acted on.
    /// </summary>
    private void CustomAction(object sender, CustomActionEventHandlerArgs args)
    {
        if (args.ActionName == "remove-button")
        {
            RemoveTranslation(args.Oid);
        }
    }

    /// <summary>
    /// Removes a language entirely: its grid row, its property type translation and all enumeration
    /// translations with the same language code.
    /// </summary>
    public void RemoveTranslation(Guid rowOidToRemove)
    {
        // Rows are matched by Oid, the value the remove button cell passes on.
        var rowToRemove = TranslationsForGrid.FirstOrDefault(i => i.Oid == rowOidToRemove);

        TranslationsForGrid.Remove(rowToRemove);
        Translations.Remove(rowToRemove?.Translation);

        var languageCodeToRemove = rowToRemove?.LanguageCode;
        // Iterates backwards so RemoveAt does not shift entries still to be visited; each match
        // moves to the enumeration delete list.
        for (int i = enumerationTranslations.Count - 1; i >= 0; i--)
        {
            if (enumerationTranslations[i].LanguageCode == languageCodeToRemove)
            {
                enumerationTranslationsToDelete.Add(enumerationTranslations[i]);
                enumerationTranslations.RemoveAt(i);
            }
        }

        //Reset if selected language was deleted
        if (rowToRemove?.Oid == PropertyTypeTranslationsGridViewModel.FirstSelectedElementOid)
        {
            // Clears the lower grid only when the removed row is the selected one, since its
            // enumeration rows belong to the removed language.
            EnumerationTranslationsForGrid.Clear();
        }
        
        // Recorded for deletion alongside the enumeration translations collected above.
        TranslationsToDelete.Add(rowToRemove?.Translation);

        OnPropertyChanged("TranslationsForGrid");
        // Makes the removed language selectable again.
        InitAvailableLanguages();
        // Both grids are refreshed because rows in both may have changed.
        PropertyTypeTranslationsGridViewModel.TriggerOptionsChanged();
        PropertyEnumerationTranslationsGridViewModel.TriggerOptionsChanged();
    }

    /// <summary>
    /// Create column definitions.
    /// </summary>
    /// <returns>The <see cref="ColumnDefiniton"/>.</returns>
    private ColumnDefiniton[] CreatePropertyEnumerationTranslationsColumns()
    {
        // The enumeration grid has no remove column; rows come and go only with their language.
        return
        [
            new ColumnDefiniton() { name = "LanguageDisplayName", displayName = LiteralsResx.Language, DataType=UiGridDataType.String},
            new ColumnDefiniton() { name = "LanguageCode", displayName = LiteralsResx.LanguageCode, DataType=UiGridDataType.String},
            new ColumnDefiniton() { name = "DefaultLabel", displayName = LiteralsResx.DefaultLabel, DataType=UiGridDataType.String},
            new ColumnDefiniton() { name = "TranslationText", displayName = $"{LiteralsResx.Label}", cellTemplate= "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/editableStringCell.html"},
        ];
    }

    /// <summary>
    /// Created on first access through CreateCommand, which stores it in the backing field for
    /// later reads.
    /// </summary>
    public RamphastosVoidCommand AddTranslationCommand => addTranslationCommand ?? CreateCommand(ref addTranslationCommand, () => AddTranslation());

    /// <summary>
    /// Add new empty translation.
    /// </summary>
    public void AddTranslation()
    {
        // Same check as DisableAddTranslationButton, so a direct call cannot add a second
        // translation for a language.
        if (SelectedLanguage == null || Translations.Any(i => i.LanguageCode == SelectedLanguage))
        {
            return;
        }

        // A new translation starts with empty text; the user fills it in the editable grid cell.
        var translation = translationFactory.Create(PropertyType.PropertyTypeId, SelectedLanguage, "");
        Translations.Add(translation);
        // Looked up before the selection moves on, so the display name below belongs to the
        // language just added.
        var languageModel = AvailableLanguages.FirstOrDefault(i => i.Iso639TwoLetterCode == SelectedLanguage);
        AvailableLanguages.Remove(languageModel);
        OnPropertyChanged(nameof(AvailableLanguages));
        // Moves the combobox to the next unused language, or to null when none remain, which
        // disables the add button.
        SelectFirstAvailableLanguage();
        // An empty display name is used when the language was not in the available list.
        TranslationsForGrid.Add(new PropertyTypeWithTranslation(PropertyType.DefaultLabel, languageModel?.DisplayName ?? "", translation));
        PropertyTypeTranslationsGridViewModel.TriggerOptionsChanged();
        PropertyEnumerationTranslationsGridViewModel.TriggerOptionsChanged();
    }

    private void SelectFirstAvailableLanguage()
    {
        // Yields null when the list is empty.
        SelectedLanguage = AvailableLanguages.FirstOrDefault()?.Iso639TwoLetterCode;
    }

    /// <summary>
    /// Updates the enumeration grid when the upper grid's selection changes; any error is shown as
    /// a toast and logged.
    /// </summary>
    private void PropertyTypeGridChanged(object sender, SelectionChangedEventArgs args)
    {
        try
        {
            // Guid.Empty means nothing is selected, so the lower grid is left as it is.
            if (PropertyTypeTranslationsGridViewModel.FirstSelectedElementOid == Guid.Empty)
            {
                return;
            }

            //If oid not in translations for gird...
            if (translationsForGrid?.FirstOrDefault(i => i.Oid == PropertyTypeTranslationsGridViewModel.FirstSelectedElementOid) == null)
            {
                // A selection no longer in the grid, for example after a removal, clears the lower
                // grid after saving its edits.
                ShowEnumerationsByLanguageCode(null);
            }

            // Enumeration rows are shown only for enumeration-kind property types.
            if (ShowPropertyEnumerations)
            {
                Guid currentTranslationOid = PropertyTypeTranslationsGridViewModel.FirstSelectedElementOid;
                var propertyType = translationsForGrid?.FirstOrDefault(pt => pt.Oid == currentTranslationOid);
                // A missing row gives a null code, which clears the lower grid.
                ShowEnumerationsByLanguageCode(propertyType?.LanguageCode);
            }
        }
        catch (Exception ex)
        {
            CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error,
                ToastrMessageTypeEnum.ToastError, ex);
            logger.Error(nameof(PropertyTypeGridChanged), ex);
        }
    }

    /// <summary>
    /// Show enumerations of property type.
    /// </summary>
    public void ShowEnumerationsByLanguageCode(string elementLanguageCode)
    {
        //Backup current selected translation
        CollectCurrentEnumerationTranslations();

        // The lower grid is cleared before the empty-code check, so a null or empty code leaves it
        // empty.
        enumerationTranslationsForGrid.Clear();
        IList<PropertyEnumerationWithTranslation> propertyEnumerationWithTranslations = new List<PropertyEnumerationWithTranslation>();
        if (string.IsNullOrEmpty(elementLanguageCode))
        {
            return;
        }

        // Builds one row per enumeration value, reusing the stored translation for this language
        // when one exists.
        foreach (var propertyEnumeration in PropertyType.PropertyEnumeration)
        {
            var enumTranslation =
                enumerationTranslations.FirstOrDefault(i => i.PropertyEnumerationOid == propertyEnumeration.Oid &&
                                                            i.LanguageCode == elementLanguageCode);
            if (enumTranslation == null)
            {
                // Created empty and flagged as new, so CollectCurrentEnumerationTranslations keeps
                // it only once text is entered.
                enumTranslation = propertyEnumerationTranslationFactory.Create(propertyEnumeration, elementLanguageCode, "");
                var propertyEnumerationWithTranslation =
                    new PropertyEnumerationWithTranslation(propertyEnumeration.Label, ColibriLanguage.FromCodeOrDefault(elementLanguageCode).Iso639TwoLetterCode, enumTranslation,
                        true);
                propertyEnumerationWithTranslations.Add(propertyEnumerationWithTranslation);
            }
            else
            {
                // Flagged as not new: the translation already belongs to enumerationTranslations
                // and must not be added again.
                var propertyEnumerationWithTranslation =
                    new PropertyEnumerationWithTranslation(propertyEnumeration.Label, ColibriLanguage.FromCodeOrDefault(elementLanguageCode).Iso639TwoLetterCode, enumTranslation,
                        false);
                propertyEnumerationWithTranslations.Add(propertyEnumerationWithTranslation);
            }
        }

        // Rows are added in one batch after the loop, then the grid is told to refresh.
        EnumerationTranslationsForGrid.AddRange(propertyEnumerationWithTranslations);
        PropertyEnumerationTranslationsGridViewModel.TriggerOptionsChanged();
    }

    /// <summary>
    /// Saves newly created enumeration translations from the lower grid before it is rebuilt.
    /// </summary>
    public void CollectCurrentEnumerationTranslations()
    {
        foreach (var propertyEnumerationWithTranslation in EnumerationTranslationsForGrid)
        {
            var enumerationTranslation = propertyEnumerationWithTranslation.PropertyEnumerationTranslation;
            // Keeps only new rows with text that are not in the list yet, so switching languages
            // repeatedly never adds duplicates and empty placeholders are dropped.
            if (propertyEnumerationWithTranslation.NewAdded &&
                !string.IsNullOrEmpty(propertyEnumerationWithTranslation.TranslationText) &&
                !enumerationTranslations.Any(i => i.Equals(enumerationTranslation)))
            {
                enumerationTranslations.Add(enumerationTranslation);
            }
        }
    }

    /// <summary>
    /// Create grid options.
    /// </summary>
    /// <returns>The <see cref="GridOptions{T}"/>.</returns>
    private GridOptions<PropertyTypeWithTranslation> CreatePropertyTranslationsOptions()
    {
        // Single selection with noUnselect keeps one translation row selected, which
        // PropertyTypeGridChanged relies on.
        return new(propertyTranslationsColumns, TranslationsForGrid)
        {
            enableGridMenu = false,
            enableExpandable = false,
            flatEntityAccess = false,
            fastWatch = true,
            excessRows = 30,
            enableColumnResizing = true,
            enableRowHeaderSelection = false,
            enableRowSelection = true,
            noUnselect = true,
            multiSelect = false,
            enableFiltering = true,
            enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
            enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
        };
    }

    /// <summary>
    /// Create grid options.
    /// </summary>
    /// <returns>The <see cref="GridOptions{T}"/>.</returns>
    private GridOptions<PropertyEnumerationWithTranslation> CreatePropertyEnumerationTranslationsOptions()
    {
        // Uses the same settings as the upper grid, bound to the enumeration row collection.
        return new(propertyEnumerationTranslationsColumns, enumerationTranslationsForGrid)
        {
            enableGridMenu = false,
            enableExpandable = false,
            flatEntityAccess = false,
            fastWatch = true,
            excessRows = 30,
            enableColumnResizing = true,
            enableRowHeaderSelection = false,
            enableRowSelection = true,
            noUnselect = true,
            multiSelect = false,
            enableFiltering = true,
            enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
            enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
        };
    }

    /// <summary>
    /// Empties every list and grid collection in place, keeping the same instances the grid options
    /// are bound to.
    /// </summary>
    public void Clear()
    {
        Translations.Clear();
        TranslationsForGrid.Clear();
        TranslationsToDelete.Clear();

        EnumerationTranslations.Clear();
        EnumerationTranslationsForGrid.Clear();
        enumerationTranslationsToDelete.Clear();

        // Resets the field directly, bypassing the setter, so no change notifications are raised
        // and SelectedCustomPropertiesTypes is kept.
        propertyType = null;

        // Must run before SetPropertyTypeAsync attaches the handler again.
        PropertyTypeTranslationsGridViewModel.CustomAction -= CustomAction;
    }

    /// <summary>
    /// Always reports modal mode for the dialog.
    /// </summary>
    public bool ModalModeActive => true;
}
