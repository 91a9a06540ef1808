/*
 * Keeps an attribute column picker: a tag tree narrows the standard and custom property columns to
 * those carrying every selected tag, and user changes to those columns are written back into
 * AttributeSelectionSettings. Initialize, or LoadSettingsAndInitialize, which also keeps the grid
 * chart settings model, fills the tag tree, creates the condition selection child view model and
 * builds FilteredColumns. Each tag change, ClearActiveTags and the OK of the parameter set editor
 * go through UpdateFilteredColumns. It first writes the visible columns into the settings and then
 * rebuilds the list from those settings, so edits survive refiltering. Condition selection changes
 * are copied into the kept model's filter, and GetSettings packages settings and condition into a
 * new model.
 */
#region Using Directives

using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples.CustomProperties;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.ColorQualityEditor.ViewModels.Settings;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Widgets.AttributeSelection.Models;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using ObriLin.Core.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using SpecularGeometryType = Selratia.Spectrometer.Abstractions.Constants.SpecularGeometryType;

#endregion


namespace Selratia.Ui.Widgets.AttributeSelection.ViewModels
{
    public class AttributeSelectionViewModel : WidgetViewModel, IDisposable
    {
        /// <summary>
        /// Handed to the column item factory on every rebuild; replaced by Initialize and, when the
        /// parameter set editor opens, by the current color quality's settings.
        /// </summary>
        private JobAttributeSettings jobAttributeSettings = new JobAttributeSettings();
        /// <summary>
        /// Set only by LoadSettingsAndInitialize; after a plain Initialize it stays null and
        /// condition changes are not forwarded anywhere.
        /// </summary>
        private GridChartSettingsModel myGridChartSettingsModel;
        private readonly IColibriLogger logger;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly IObjectFactory objectFactory;
        private readonly AttributeSelectionColumnItemUiModelFactory attributeSelectionItemFactory;
        private AttributeSelectionSettings attributeSelectionSettings;
        private bool allVisible;
        private ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem> allTags;
        private ImprovedObservableCollection<AttributeSelectionColumnItemUiModel> filteredColumns;
        /// <summary>
        /// A public field rather than a property, so changing it raises no change notification;
        /// Initialize sets it when either showAllUiParts or showAttribute is true.
        /// </summary>
        public bool ShowAttributeRelatedElements;
        /// <summary>
        /// Attribute ids that are left out of both the tag tree and FilteredColumns; a column
        /// without an attribute type is looked up under the empty id.
        /// </summary>
        private HashSet<string> hiddenAttributesSet;
        /// <summary>
        /// Undefined until Initialize; it selects both the tag tree and the list of attribute types
        /// offered as columns.
        /// </summary>
        private JobType jobType;
        private bool showTargetAndSample = true;
        /// <summary>
        /// Starts true; Initialize turns it off for CMYK jobs and nothing in this class turns it
        /// back on.
        /// </summary>
        private bool showTargetAsFirstRow = true;
        private SmallCustomPropertyTypeContainer smallCustomPropertyTypeContainer;
        private RamphastosParameterCommand<int> toggleFirstLevelTagCommand;
        private RamphastosParameterCommand<int> toggleSecondLevelTagCommand;
        private RamphastosParameterCommand<string> editAttributeParameterSetCommand;

        /// <summary>
        /// Starts with empty collections and empty settings so bindings see non-null values before
        /// Initialize runs; the logger comes from the object factory, not from the constructor
        /// arguments.
        /// </summary>
        public AttributeSelectionViewModel(IObjectFactory objectFactory, AttributeSelectionColumnItemUiModelFactory attributeSelectionItemFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.objectFactory = objectFactory;
            this.attributeSelectionItemFactory = attributeSelectionItemFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            WatchPropertyChanges = true;
            FilteredColumns = new ImprovedObservableCollection<AttributeSelectionColumnItemUiModel>();
            AllTags = new ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem>();
            AttributeSelectionSettings = new AttributeSelectionSettings();
            hiddenAttributesSet = new HashSet<string>();
            jobType = JobType.Undefined;

            logger = objectFactory.Create<IColibriLogger>();
        }

        /// <summary>
        /// The order matters: settings, hidden ids, job type and custom property container must all
        /// be set before UpdateFilteredColumns reads them, and AllVisible is computed last because
        /// it reads the rebuilt FilteredColumns.
        /// </summary>
        public void Initialize(
            AttributeSelectionSettings newAttributeSelectionSettings,
            IReadOnlyCollection<IAttributeType> hiddenAttributes,
            bool displayConditionSelectionViewModelEnabled,
            JobType newJobType,
            SmallCustomPropertyTypeContainer newSmallCustomPropertyTypeContainer,
            bool showAllUiParts,
            bool showAttribute,
            JobAttributeSettings newJobAttributeSettings,
            EvaluationConditionFilterSettings evaluationConditionFilterSettings, JobVisibilitySettings jobVisibilitySettings, bool isTemplate, SpecularGeometryType specularGeometryType, IEnumerable<IEvaluationConditionWithConditionOidAndName> evaluationConditions, Guid defaultConditionOid)
        {
            // CMYK jobs never show the target as first row; other job types keep whatever value
            // the property already had.
            if (newJobType.IsCmyk()){
                ShowTargetAsFirstRow = false;
            }

            jobAttributeSettings = newJobAttributeSettings;
            // A null settings argument throws, but by then the job attribute settings and the
            // first-row flag have already been changed.
            AttributeSelectionSettings = newAttributeSelectionSettings ?? throw new ArgumentNullException(nameof(newAttributeSelectionSettings));

            ShowAttributeRelatedElements = showAllUiParts | showAttribute;
            // A null list becomes an empty set; duplicate ids collapse into one entry.
            hiddenAttributesSet = new HashSet<string>((hiddenAttributes ?? new List<IAttributeType>()).Select(ha => ha.GetAttributeId()));
            jobType = newJobType;
            // A null container is replaced by an empty one, so no custom property columns are
            // offered.
            smallCustomPropertyTypeContainer = newSmallCustomPropertyTypeContainer ?? new SmallCustomPropertyTypeContainer(new List<SmallCustomPropertyType>());

            var allRootTags = AttributeSelectionSettingsTree.CreateTagTree(colibriClaimsPrincipalProvider.ClaimsPrincipal, jobType, hiddenAttributesSet);
            AllTags.AddRange(allRootTags);

            DisplayConditionSelectionViewModel = showAllUiParts | displayConditionSelectionViewModelEnabled;
            ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();
            // The child view model is always created anew here and told it may hold several
            // conditions.
            ConditionSelectionViewModel.Initialize(evaluationConditionFilterSettings, jobVisibilitySettings, isTemplate, specularGeometryType, evaluationConditions, new DefaultConditionOid(defaultConditionOid), new IsSupportingMultipleConditions(true));
            ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;

            UpdateFilteredColumns();
            
            // All over an empty list is true, so with no visible columns AllVisible starts as
            // true.
            AllVisible = AreAllVisible;
        }

        /// <summary>
        /// Copies the newly selected condition into the kept grid chart model's filter; it does
        /// nothing when no model was kept or the model has no filter.
        /// </summary>
        private void OnConditionSelectionChange(object? sender, IEvaluationCondition evaluationCondition)
        {
            var gridChartSettingsModel = GetGridChartSettingsModel();
            if (gridChartSettingsModel == null)
            {
                return;
            }
            var conditionFilter= gridChartSettingsModel.EvaluationConditionFilter;
            if (conditionFilter == null)
            {
                return;
            }
            conditionFilter.TakeOverEvaluations(evaluationCondition);
        }

        public AttributeSelectionSettings AttributeSelectionSettings
        {
            get => attributeSelectionSettings;
            set => SetValue(ref attributeSelectionSettings, value);
        }

        /// <summary>
        /// Collects selected root tags first, then selected children of every root; a child tag
        /// already in the list is not added twice. For example, root A and its child B selected
        /// gives [A, B], and a column then needs both tags to stay visible.
        /// </summary>
        private IReadOnlyList<AttributeTag> GetSelectedTags()
        {
            List<AttributeTag> tags = new List<AttributeTag>();

            foreach (var tagItem in AllTags)
            {
                // Handle the root tag directly
                if (tagItem.IsSelected)
                {
                    tags.Add(tagItem.AttributeTag);
                }

                // Traverse the children
                foreach (var child in tagItem.Children)
                {
                    if (child.IsSelected && !tags.Contains(child.AttributeTag))
                    {
                        tags.Add(child.AttributeTag);
                    }
                }
            }

            return tags;
        }

        public bool AllVisible
        {
            get => allVisible;
            set => SetValue(ref allVisible, value);
        }

        public ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem> AllTags
        {
            get => allTags;
            set => SetValue(ref allTags, value);
        }

        public ImprovedObservableCollection<AttributeSelectionColumnItemUiModel> FilteredColumns
        {
            get => filteredColumns;
            set => SetValue(ref filteredColumns, value);
        }

        public bool ShowTargetAndSample
        {
            get => showTargetAndSample;
            set => SetValue(ref showTargetAndSample, value);
        }

        public bool ShowTargetAsFirstRow
        {
            get => showTargetAsFirstRow;
            set => SetValue(ref showTargetAsFirstRow, value);
        }

        /// <summary>
        /// Only child tags are cleared; selected root tags keep their selection. The children are
        /// copied into a new collection and assigned back, so Children gets a new instance holding
        /// the same items.
        /// </summary>
        public void ClearActiveTags()
        {
            foreach (var tagitem in AllTags)
            {
                var childrenCollection = new ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem>();
                foreach (var child in tagitem.Children)
                {
                    child.IsSelected = false;
                    childrenCollection.Add(child);
                }

                tagitem.Children = childrenCollection;
            }

            UpdateFilteredColumns();
            // Raised after the items were changed so bindings to AllTags refresh as a whole.
            OnPropertyChanged(nameof(AllTags));
        }

        /// <summary>
        /// The command is created on first access and stored in its field; the int parameter is
        /// cast to AttributeTagEnum without a range check.
        /// </summary>
        public RamphastosParameterCommand<int> ToggleFirstLevelTagCommand =>
            toggleFirstLevelTagCommand ?? CreateValueCommand<int>(ref toggleFirstLevelTagCommand, i => ToggleFirstLevelTag((AttributeTagEnum)i), nameof(ToggleFirstLevelTagCommand), null);

        public RamphastosParameterCommand<int> ToggleSecondLevelTagCommand =>
            toggleSecondLevelTagCommand ?? CreateValueCommand<int>(ref toggleSecondLevelTagCommand, i => ToggleSecondLevelTag((AttributeTagEnum)i), nameof(ToggleSecondLevelTagCommand), null);

        public RamphastosParameterCommand<string> EditAttributeParameterSetCommand => editAttributeParameterSetCommand ?? CreateCommand<string>(ref editAttributeParameterSetCommand, EditAttributeParameterSet, nameof(EditAttributeParameterSetCommand), null);

        /// <summary>
        /// True for an empty list, since All over no items succeeds.
        /// </summary>
        private bool AreAllVisible => FilteredColumns.All(c => c.IsSelected);

        /// <summary>
        /// Selects each root whose tag equals the given one and deselects every other root, and
        /// clears all children. Calling it again with the same tag keeps that root selected; a tag
        /// that matches no root leaves every root deselected.
        /// </summary>
        private void ToggleFirstLevelTag(AttributeTagEnum tag)
        {
            foreach (var tagitem in AllTags)
            {
                if (tagitem.AttributeTag.TagEnum == tag)
                {
                    tagitem.IsSelected = true;
                }
                else
                {
                    tagitem.IsSelected = false;
                }

                foreach (var child in tagitem.Children)
                {
                    child.IsSelected = false;
                }
            }

            UpdateFilteredColumns();
            OnPropertyChanged(nameof(AllTags));
        }

        /// <summary>
        /// Across all roots, selects each child with the given tag and deselects the rest; root
        /// selections are left untouched. The children are copied into a new collection and
        /// assigned back, as in ClearActiveTags.
        /// </summary>
        private void ToggleSecondLevelTag(AttributeTagEnum tag)
        {
            foreach (var tagitem in AllTags)
            {
                var childrenCollection = new ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem>();
                foreach (var child in tagitem.Children)
                {
                    if (child.AttributeTag.TagEnum == tag)
                    {
                        child.IsSelected = true;
                    }
                    else
                    {
                        child.IsSelected = false;
                    }

                    childrenCollection.Add(child);
                }

                tagitem.Children = childrenCollection;
            }

            UpdateFilteredColumns();
            OnPropertyChanged(nameof(AllTags));
        }

        private void UpdateFilteredColumns()
        {
            // Writes the current column states first; the rebuild below reads from the settings,
            // so without this step checkbox, width and position edits made since the last write
            // would be lost.
            WriteSettings();

            FilteredColumns.Clear();
            var selectedTags = GetSelectedTags();
            List<AttributeSelectionColumnItemUiModel> newModels = new List<AttributeSelectionColumnItemUiModel>();

            // The factory must get the current job attribute settings before any models are
            // created from it.
            attributeSelectionItemFactory.Initialize(jobAttributeSettings);

            var attributeTypeColumns = GetAttributeSelectionColumnItems();
            var customPropertyColumns = GetAttributeSelectionCustomPropertyColumnItems();

            // Standard attribute columns come first, then custom property columns, and
            // FilteredColumns keeps that order.
            var allColumns = new List<IAttributeSelectionColumnItem>(attributeTypeColumns);
            allColumns.AddRange(customPropertyColumns);

            foreach (var columnItem in allColumns)
            {
                if (hiddenAttributesSet.Contains(columnItem.GetAttributeType()?.GetAttributeId() ?? ""))
                {
                    continue;
                }

                // A column must carry every selected tag. With no tag selected, every column that
                // is not hidden fits; with [A, B] selected, a column tagged only [A] is skipped.
                var fitsToTag = true;
                foreach (var tag in selectedTags)
                {
                    if (!columnItem.Tags.Contains(tag))
                    {
                        fitsToTag = false;
                        break;
                    }
                }

                if(!fitsToTag)
                {
                    continue;
                }

                var model = attributeSelectionItemFactory.Create(columnItem);
                newModels.Add(model);
            }

           // Added in one call after the loop, rather than item by item.
           FilteredColumns.AddRange(newModels);
        }

        /// <summary>
        /// The string from the command must parse as a GUID; an unparsable string, or one that
        /// parses to Guid.Empty, is logged and ignored.
        /// </summary>
        private void EditAttributeParameterSet(string uuid)
        {
            try
            {
                var parsedOid = ConvertToGuidOrDefault(uuid);
                if (parsedOid == Guid.Empty)
                {
                    logger.ErrorFormat(
                        "Cannot retrieve {0} with Oid '{1}'.",
                        nameof(AttributeType),
                        uuid);

                    return;
                }

                var colorQuality = GetCurrentColorQuality();
                if (colorQuality == null)
                {
                    logger.ErrorFormat(
                        "Cannot retrieve current {0} object from root view model '{1}'.",
                        typeof(ColorQuality),
                        Root?.GetType());

                    return;
                }

                // The color quality's settings replace the local ones so that the rebuild after OK
                // uses them.
                jobAttributeSettings = colorQuality.Settings.JobAttributeSettings;

                // A parameter set child is mapped to its parent attribute type; an unknown oid
                // yields Guid.Empty, which is still passed to the editor.
                var rootAttributeTypeOid = GetRootAttributeTypeOid(parsedOid);
                var attributeGeneralSettingsViewModel = CreateAttributeParameterSetEditor(rootAttributeTypeOid, colorQuality);
                ShowAttributeParameterSetEditor(attributeGeneralSettingsViewModel);
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is handled by the base class helper instead
                // of escaping the command.
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.UiWidgets, nameof(EditAttributeParameterSet));
            }
        }

        /// <summary>
        /// Only the color quality wizard and the color quality editor main view models are
        /// recognised as the current view; any other view, or a root that is not IMainViewModel,
        /// gives null.
        /// </summary>
        private ColorQuality? GetCurrentColorQuality()
        {
            if (Root is IMainViewModel mainViewModel)
            {
                if (mainViewModel.CurrentViewModel is ColorQualityWizardMainViewModel colorQualityWizardMainViewModel)
                {
                    return colorQualityWizardMainViewModel.ColorQuality;
                }

                if (mainViewModel.CurrentViewModel is ColorQualityMainViewModel colorQualityMainViewModel)
                {
                    return colorQualityMainViewModel.ColorQuality;
                }
            }

            return null;
        }

        private static Guid ConvertToGuidOrDefault(string uuid)
        {
            var hadParsed = Guid.TryParse(uuid, out Guid result);

            return hadParsed ? result : Guid.Empty;
        }

        /// <summary>
        /// Returns the parameter parent when the type has one, otherwise the type itself, and null
        /// when the oid is unknown.
        /// </summary>
        private static AttributeType? GetRootAttributeType(Guid oid)
        {
            var parameterSetChild = AttributeType.GetAttributeType(oid);

            return parameterSetChild?.ParameterParentAttributeType ??
                   parameterSetChild;
        }

        private static Guid GetRootAttributeTypeOid(Guid oid)
        {
            return GetRootAttributeType(oid)?.AttributeOid ?? Guid.Empty;
        }

        private AttributeGeneralSettingsViewModel CreateAttributeParameterSetEditor(Guid rootAttributeTypeOid, ColorQuality colorQuality)
        {
            var viewModel = objectFactory.Create<AttributeGeneralSettingsViewModel>();
            viewModel.Initialize(colorQuality, true);
            // Preselects the root attribute type so the editor opens on that parameter set.
            viewModel.SelectedParameterAttributeTypeOption = rootAttributeTypeOid;

            return viewModel;
        }

        private void ShowAttributeParameterSetEditor(AttributeGeneralSettingsViewModel attributeGeneralSettingsViewModel)
        {
            PushModalDialog(
                LiteralsResx.EditGeneralAttributesSettings,
                attributeGeneralSettingsViewModel,
                LiteralsResx.OK,
                () =>
                {
                    // Rebuilding the columns on OK picks up the changed parameter settings before
                    // the callback returns true.
                    UpdateFilteredColumns();

                    return true;
                },
                ModalDialogSize.Medium);
        }

        /// <summary>
        /// Offers every attribute type valid for the user and job type, in that order. A stored
        /// column whose attribute id matches is reused with its saved state; otherwise a fresh
        /// default item is used. Stored columns whose oid is not among the valid types are left out
        /// of the list but stay in the settings.
        /// </summary>
        private List<AttributeSelectionColumnItem> GetAttributeSelectionColumnItems()
        {
            var validTypes = AttributeType.GetOrderedAttributeTypesForUserSelection(colibriClaimsPrincipalProvider.ClaimsPrincipal, jobType.AttributeListEnum);
            var validTypeOids = new HashSet<Guid>(validTypes.Select(i => i.AttributeOid));

            var selectedItems = AttributeSelectionSettings.Columns.Where(i => validTypeOids.Contains(i.Oid)).ToList();
            // A stored column without an attribute type contributes the empty id.
            var selectedAttributeTypeIds = new HashSet<string>(selectedItems.Count != 0 ? selectedItems.Select(i => i.GetAttributeType()?.GetAttributeId() ?? "") : Array.Empty<string>());

            var columnItems = new List<AttributeSelectionColumnItem>();
            foreach (var validType in validTypes)
            {
                var newColumnItem = new AttributeSelectionColumnItem(validType);

                if (selectedAttributeTypeIds.Contains(validType.GetAttributeId()))
                {
                    // If several stored columns share the id, only the first is used.
                    var columnItem = selectedItems.First(a => a.GetAttributeType()?.GetAttributeId().Equals(validType.GetAttributeId())??false);
                    columnItems.Add(columnItem);
                }
                else
                {
                    columnItems.Add(newColumnItem);
                }
            }

            return columnItems;
        }

        /// <summary>
        /// Custom property types that have no stored column come first, in container order,
        /// followed by every stored custom column, even one whose type is no longer in the
        /// container. For example, container [X, Y, Z] with stored [Y] gives [X, Z, Y].
        /// </summary>
        private List<AttributeSelectionCustomPropertyColumnItem> GetAttributeSelectionCustomPropertyColumnItems()
        {
            var selectedItems = AttributeSelectionSettings.CustomPropertyColumns;
            var selectedAttributeTypeIds = new HashSet<string>(selectedItems.Select(i => i.GetAttributeType().GetAttributeId()));
            var allCustomTypes = smallCustomPropertyTypeContainer.PropertyTypes.Select(pt => new CustomPropertyAttributeType(pt.Id, pt.DisplayName)).ToArray();

            var customItems = new List<AttributeSelectionCustomPropertyColumnItem>();
            foreach (var validType in allCustomTypes)
            {
                if (selectedAttributeTypeIds.Contains(validType.GetAttributeId()))
                {
                    continue;
                }

                var newColumnItem = new AttributeSelectionCustomPropertyColumnItem(validType);
                customItems.Add(newColumnItem);
            }

            customItems.AddRange(selectedItems);

            return customItems;
        }

        public bool DisplayConditionSelectionViewModel
        {
            get => displayConditionSelectionViewModel;
            set => SetValue(ref displayConditionSelectionViewModel, value);
        }

        public EvaluationConditionSelectionViewModel ConditionSelectionViewModel
        {
            get => conditionSelectionViewModel;
            private set => SetValue(ref conditionSelectionViewModel, value);
        }
        
        /// <summary>
        /// Backing fields for the two properties above.
        /// </summary>
        private bool displayConditionSelectionViewModel;
        private EvaluationConditionSelectionViewModel conditionSelectionViewModel;
        
        /// <summary>
        /// The kept model's own settings object becomes AttributeSelectionSettings, so
        /// WriteSettings later updates that same object in place; its condition filter seeds the
        /// child view model.
        /// </summary>
        public void LoadSettingsAndInitialize(
            GridChartSettingsModel gridChartSettingsModel,
            IReadOnlyCollection<IAttributeType> hiddenAttributes,
            bool displayConditionSelectionViewModelEnabled,
            JobType newJobType,
            SmallCustomPropertyTypeContainer newSmallCustomPropertyTypeContainer,
            bool showAllUiParts, bool showAttribute, JobAttributeSettings newJobAttributeSettings, JobVisibilitySettings jobVisibilitySettings, bool isTemplate, SpecularGeometryType specularGeometryType, IEnumerable<IEvaluationConditionWithConditionOidAndName> evaluationConditions, Guid defaultConditionOid)
        {
            myGridChartSettingsModel = gridChartSettingsModel;
            Initialize(gridChartSettingsModel.AttributeSelectionSettings, hiddenAttributes, displayConditionSelectionViewModelEnabled, newJobType, newSmallCustomPropertyTypeContainer, showAllUiParts, showAttribute, newJobAttributeSettings, gridChartSettingsModel.EvaluationConditionFilter, jobVisibilitySettings, isTemplate, specularGeometryType, evaluationConditions, defaultConditionOid);
        }

        /// <summary>
        /// Makes every visible column selected unless all already are, in which case all are
        /// deselected. For example, with 2 of 3 columns selected all 3 become selected; AllVisible
        /// itself is not recomputed here.
        /// </summary>
        [RamphastosCommand]
        public void ChangeVisibilityForAllColumnsAndWriteSettings()
        {
            var newValue = !AreAllVisible;

            foreach (var c in FilteredColumns)
            {
                c.IsSelected = newValue;
            }

            OnPropertyChanged(nameof(FilteredColumns));
            WriteSettings();
        }

        /// <summary>
        /// Called after a single column changes so the select-all state follows it before the
        /// settings are written.
        /// </summary>
        [RamphastosCommand]
        public void UpdateAllVisibleAndWriteSettings()
        {
            AllVisible = AreAllVisible;
            WriteSettings();
        }

        /// <summary>
        /// Writes every visible column back through UpdateColumn or UpdateCustomPropertyColumn,
        /// standard attributes first and then custom properties; columns that are not visible are
        /// not touched.
        /// </summary>
        [RamphastosCommand]
        public void WriteSettings()
        {
            // A column with neither sample nor target selected gets position 0. One whose id and
            // both flags match a currently selected stored column keeps its position; any other
            // goes after the highest stored position.
            int GetPosition(AttributeSelectionColumnItemUiModel model)
            {
                if (!model.IsSelected && !model.IsTargetSelected)
                {
                    return 0;
                }

                var currentlySelectedColumns = AttributeSelectionSettingsExtensions.GetCurrentlySelectedColumns(AttributeSelectionSettings);
                // The flags are part of the id, so a column that changes from sample-only to
                // sample and target counts as new and moves to the end.
                var allSelectedIds = new HashSet<string>(currentlySelectedColumns.Select(c => CalcResultId(c.GetAttributeType()!.GetAttributeId(), c.IsSelected, c.IsTargetSelected)));
                var currentID = CalcResultId(model.GetAttributeType()!.GetAttributeId(), model.IsSelected, model.IsTargetSelected);

                int result;
                if (allSelectedIds.Contains(currentID))
                {
                    result = model.Position;
                }
                else
                {
                    // With no stored selected columns, a newly selected one starts at 0; with
                    // stored positions 0, 1 and 4 it gets 5.
                    result = currentlySelectedColumns.Count == 0 ? 0 : (currentlySelectedColumns.Max(c => c.Position) + 1);
                }

                return result;
            }

            // The type test keeps custom property columns out of this loop; the snapshot is taken
            // before any settings are updated.
            foreach (var model in FilteredColumns.Where(c => c.GetAttributeType() is AttributeType).ToArray())
            {
                var attributeType = (AttributeType)model.GetAttributeType()!;
                var position = GetPosition(model);
                // The same position is used for both the sample and the target column.
                AttributeSelectionSettings.UpdateColumn(new AttributeSelectionColumnItem(attributeType, model.IsSelected, model.ColumnWidth, position, model.IsTargetSelected, model.TargetColumnWidth, position, model.Precision));
            }

            foreach (var model in FilteredColumns.Where(c => c.GetAttributeType() is CustomPropertyAttributeType).ToArray())
            {
                var attributeType = (CustomPropertyAttributeType)model.GetAttributeType()!;
                var position = GetPosition(model);

                AttributeSelectionSettings.UpdateCustomPropertyColumn(
                    new AttributeSelectionCustomPropertyColumnItem(attributeType, model.IsSelected, model.ColumnWidth, position,
                        model.IsTargetSelected, model.TargetColumnWidth, position));
            }
        }

        /// <summary>
        /// Joins the id with the two flags as text, so id L selected without target gives
        /// LTrueFalse.
        /// </summary>
        internal static string CalcResultId(
            string id, bool selected, bool targetSelected)
        {
            return $"{id}{selected}{targetSelected}";
        }

        /// <summary>
        /// The new model holds the same AttributeSelectionSettings object as this view model, not a
        /// copy; without a child view model an empty filter is copied in instead.
        /// </summary>
        public GridChartSettingsModel GetSettings()
        {
            GridChartSettingsModel result = new GridChartSettingsModel
            {
                AttributeSelectionSettings = AttributeSelectionSettings,
            };

            var evaluationCondition = ConditionSelectionViewModel?.GetEvaluationCondition() ?? new EvaluationConditionFilterSettings();
            result.EvaluationConditionFilter.TakeOverEvaluations(evaluationCondition);

            return result;
        }

        /// <summary>
        /// Clears the child view model first, so a second call returns at once without running the
        /// base dispose again.
        /// </summary>
        public void Dispose()
        {
            if (ConditionSelectionViewModel == null){return;}
            
            ConditionSelectionViewModel = null;
            TryTriggerDispose(false);
        }

        /// <summary>
        /// Returns the model kept by LoadSettingsAndInitialize, or null if only Initialize was
        /// used.
        /// </summary>
        public GridChartSettingsModel GetGridChartSettingsModel()
        {
            return myGridChartSettingsModel;
        }
    }
}
