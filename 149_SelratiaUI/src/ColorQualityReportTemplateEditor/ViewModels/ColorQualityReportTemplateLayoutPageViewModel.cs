/*
 * View model for one layout page of a colour-quality report template editor. It finds the page in
 * the template by its Guid and mirrors the page's stored ReportTemplateGridsterItems as a
 * GridsterViewModel, where each grid item carries a label, data-field or widget-chooser view
 * model. Initialize must run right after construction, because almost every property reads
 * ColorQualityReportTemplate or the grid. The add commands append both a stored item and a grid
 * item under gridsterLock. A page-type change runs on a background task that swaps the stored
 * items for defaults, rebuilds the grid and raises PageTypeChanged. Margins are converted to
 * pixels scaled to the rendered width that OnSizeChanged records.
 */
using System.ComponentModel;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Reporting;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Gridster.Models;
using Selratia.Ui.Gridster.ViewModels;
using ObriLin.Core.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels
{
    /// <summary>
    /// Implements IDisposable so that Dispose can unhook OnWidgetTypeChanged and
    /// OnRemoveGridsterItem and dispose the chooser view models and the grid it created.
    /// </summary>
    public class ColorQualityReportTemplateLayoutPageViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IObjectFactory objectFactory;
        private readonly IReportUnitHelper reportUnitHelper;
        private readonly IColorQualityReportTemplateLayoutPageFactory colorQualityReportTemplateLayoutPage;
        private readonly IColorQualityDataContextFactory colorQualityDataContextFactory;

        /// <summary>
        /// Parent wizard, set in Initialize; it is used to switch the loading indicator during
        /// page-type changes and to supply the fake colour quality that every widget data context
        /// is built from.
        /// </summary>
        private ColorQualityReportTemplateWizardLayoutViewModel wizardLayoutViewModel;

        private Guid layoutPageOid;
        /// <summary>
        /// Lazily filled cache of the page looked up by layoutPageOid; it is never reset, which
        /// holds because LayoutPageOid is only set in Initialize.
        /// </summary>
        private ColorQualityReportTemplateLayoutPage currentColorQualityReportTemplateLayoutPage;
        private GridsterViewModel gridsterViewModel;
        /// <summary>
        /// Rendered width in pixels, reported by OnSizeChanged; while it is still 0,
        /// ConvertToPixelIfNecessary returns 0 for every margin.
        /// </summary>
        private int currentWidth;
        private bool layoutLocked;
        /// <summary>
        /// Backing field used only for change notification; the Margin getter reads the page's
        /// MarginX instead.
        /// </summary>
        private float margin;
        /// <summary>
        /// Last value given to the CurrentJobLayoutTabType setter, later read as the old page type;
        /// it starts null, so the first change reports OldPageType as null.
        /// </summary>
        private string currentJobLayoutTabType;
        private string currentSequencePrintType;
        /// <summary>
        /// Guards the grid item collection, because the page-type change rebuilds it on a
        /// thread-pool thread while UI commands add, remove or clear items.
        /// </summary>
        private readonly object gridsterLock = new object();

        public event PageTypeChangedEventHandler PageTypeChanged;

        #region Constructor

        public ColorQualityReportTemplateLayoutPageViewModel(IObjectFactory objectFactory,
            IColibriLoggerSingleton log,
            IReportUnitHelper reportUnitHelper,
            IColorQualityReportTemplateLayoutPageFactory colorQualityReportTemplateLayoutPage,
            IColorQualityDataContextFactory colorQualityDataContextFactory)
        {
            WatchPropertyChanges = true;

            this.objectFactory = objectFactory;
            this.log = log;
            this.reportUnitHelper = reportUnitHelper;
            this.colorQualityReportTemplateLayoutPage = colorQualityReportTemplateLayoutPage;
            this.colorQualityDataContextFactory = colorQualityDataContextFactory;
        }

        #endregion

        /// <summary>
        /// Order matters: the template and page Guid must be set before InitGridsterViewModel,
        /// since building the grid reads the page and its type, and the parent must be set because
        /// each widget chooser asks it for a fake colour quality.
        /// </summary>
        public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate, Guid pageOid, ColorQualityReportTemplateWizardLayoutViewModel parent)
        {
            log.Debug("Initialize ColorQualityReportTemplateLayoutPageViewModel");

            ColorQualityReportTemplate = colorQualityReportTemplate;

            LayoutPageOid = pageOid;

            wizardLayoutViewModel = parent;

            InitGridsterViewModel();
        }

        #region Properties

        [DoNotSerializeToUi]
        public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

        public Guid LayoutPageOid
        {
            get => layoutPageOid;
            private set => SetValue(ref layoutPageOid, value);
        }

        [DoNotSerializeToUi]
        public ColorQualityReportTemplateLayoutPage CurrentColorQualityReportTemplateLayoutPage
        {
            get
            {
                // If the lookup fails, nothing is cached and a new empty page is returned, so each
                // get in that case yields a different object and the lookup is retried next time.
                if (currentColorQualityReportTemplateLayoutPage == null)
                {
                    currentColorQualityReportTemplateLayoutPage = ColorQualityReportTemplate.Data.Layout.GetLayoutPageByOid(layoutPageOid);
                }

                return currentColorQualityReportTemplateLayoutPage ?? new ColorQualityReportTemplateLayoutPage();
            }
        }

        public GridsterViewModel GridsterViewModel
        {
            get => gridsterViewModel;
            private set => SetValue(ref gridsterViewModel, value);
        }

        public int CurrentWidth
        {
            get => currentWidth;
            set => SetValue(ref currentWidth, value);
        }

        public bool LayoutLocked
        {
            get => layoutLocked;
            set => SetValue(ref layoutLocked, value);
        }

        public float Margin
        {
            // Only MarginX is read here, while the setter writes the same value to both MarginX
            // and MarginY, so pages edited here keep equal horizontal and vertical margins.
            get => CurrentColorQualityReportTemplateLayoutPage.MarginX;
            set
            {
                ColorQualityReportTemplate.Data.Layout.GetLayoutPageByOid(layoutPageOid).MarginX = value;
                ColorQualityReportTemplate.Data.Layout.GetLayoutPageByOid(layoutPageOid).MarginY = value;
                SetValue(ref margin, value);

                // The pixel margin is pushed into the grid only once the options exist; the int
                // cast truncates, so 4.7 px becomes 4.
                if (GridsterViewModel?.GridsterOptions?.margin != null)
                {
                    GridsterViewModel.GridsterOptions.margin = (int)ConvertToPixelIfNecessary(value);
                    GridsterViewModel.UpdateGridOptions();
                }
            }
        }

        public string PageBackgroundColor => ColorQualityReportTemplate.BackgroundColor;

        /// <summary>
        /// Template-level page margins, stored in the template unit and scaled by
        /// ConvertToPixelIfNecessary to the current rendered width.
        /// </summary>
        public float MarginTop => ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginTop);

        public float MarginLeft => ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginLeft);

        public float MarginRight => ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginRight);

        public float MarginBottom => ConvertToPixelIfNecessary(ColorQualityReportTemplate.MarginBottom);

        public string CurrentUnitAbbreviation =>
            ReportTemplateUnit.GetReportTemplateUnitByEnum(ColorQualityReportTemplate.Unit).Abbreviation;

        public IReadOnlyCollection<JobLayoutTabType> AllJobLayoutTabTypes =>
            JobLayoutTabType.AllTypes();

        /// <summary>
        /// The getter reads the Guid stored on the page, but the setter only starts background work
        /// and returns at once, so the getter can still show the old type until that task has
        /// written the page.
        /// </summary>
        public string CurrentJobLayoutTabType
        {
            get => CurrentColorQualityReportTemplateLayoutPage.JobLayoutTabTypeOid.ToString();
            set => SetCurrentJobLayoutTabTypeAsync(value);
        }

        /// <summary>
        /// Runs on the thread pool: it turns loading on, then under the lock records the new Guid
        /// on the page and replaces the page's stored items with the defaults for the new type,
        /// discarding the old ones. It then raises change notifications, rebuilds the grid from the
        /// new items and raises PageTypeChanged. If the value is not a Guid, nothing changes, but
        /// loading is still switched on and off.
        /// </summary>
        private void SetCurrentJobLayoutTabTypeAsync(string value)
        {
            Task.Run(async () =>
            {
                await wizardLayoutViewModel.OnLoadingChanged(true);

                lock (gridsterLock)
                {
                if (Guid.TryParse(value, out var oldJobLayoutTabTypeOidGuid))
                {
                    JobLayoutTabType? oldJobLayoutTabTypeOid = null;
                    // The old type comes from the field holding the previous setter value, not
                    // from the page, because the page is overwritten on the next line.
                    if (Guid.TryParse(currentJobLayoutTabType, out var asd))
                    {
                        oldJobLayoutTabTypeOid = JobLayoutTabType.TryGetFromGuid(asd);
                    }

                    CurrentColorQualityReportTemplateLayoutPage.JobLayoutTabTypeOid = oldJobLayoutTabTypeOidGuid;
                    // The defaults are stored before the grid is rebuilt, so
                    // CreateGridsterElements builds from them instead of from the previous page
                    // type's items.
                    CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems = colorQualityReportTemplateLayoutPage.GetDefaultColorReportTemplateGridsterItems(JobLayoutTabType.TryGetFromGuid(oldJobLayoutTabTypeOidGuid));

                    SetValue(ref currentJobLayoutTabType, value, nameof(SetCurrentJobLayoutTabTypeAsync));
                    // ShowSequencePrintTypes depends on the page type, so it is re-announced after
                    // the change.
                    OnPropertyChanged(nameof(ShowSequencePrintTypes));

                    // A whole new collection is assigned instead of the existing one being edited,
                    // so the grid is replaced in one step.
                    GridsterViewModel.GridsterItems = CreateGridsterElements(oldJobLayoutTabTypeOidGuid);

                    OnPageTypeChanged(new PageTypeChangedEventArgs()
                    {
                        LayoutPageOid = LayoutPageOid,
                        OldPageType = oldJobLayoutTabTypeOid,
                        NewPageType = JobLayoutTabType.TryGetFromGuid(oldJobLayoutTabTypeOidGuid)
                    });
                }
                }

                // Reached after the lock is released, whether or not the Guid parsed, so the
                // loading indicator is always switched off again.
                await wizardLayoutViewModel.OnLoadingChanged(false);
            });
        }

        public Dictionary<int, string> AllSequencePrintTypes => ReportTemplateSequencePrintType.AllSequencePrintTypes;

        /// <summary>
        /// The getter refreshes the field from the page's enumeration as its integer text, for
        /// example a value of 2 gives "2". The setter ignores non-numeric text and casts any parsed
        /// integer to the enumeration as is.
        /// </summary>
        public string CurrentSequencePrintType
        {
            get
            {
                currentSequencePrintType = ((int)CurrentColorQualityReportTemplateLayoutPage.SequencePrintEnumeration).ToString();
                return currentSequencePrintType;
            }
            set
            {
                if (int.TryParse(value, out var soso))
                {
                    CurrentColorQualityReportTemplateLayoutPage.SequencePrintEnumeration = (ReportTemplateSequencePrintEnumeration)soso;

                    SetValue(ref currentSequencePrintType, value);
                }
            }
        }

        /// <summary>
        /// Unparseable or empty type text yields Guid.Empty here.
        /// </summary>
        public Guid CurrentJobLayoutTabTypeOid => !Guid.TryParse(CurrentJobLayoutTabType, out var guid) ? Guid.Empty : guid;

        /// <summary>
        /// True only for the two CMYK-and-spot job measurement types, the only page types that
        /// offer a sequence print choice.
        /// </summary>
        public bool ShowSequencePrintTypes => JobLayoutTabType.TryGetFromGuid(CurrentJobLayoutTabTypeOid) == JobLayoutTabType.CmykAndSpotJobMeasurement
                                              || JobLayoutTabType.TryGetFromGuid(CurrentJobLayoutTabTypeOid) == JobLayoutTabType.CmykAndSpotWithCorrectionJobMeasurement;

        public string Font => ColorQualityReportTemplate.Font;

        /// <summary>
        /// Maps the template's flag set to CSS-style values: the Italic flag gives "italic",
        /// anything else gives "normal".
        /// </summary>
        public string FontStyle =>
            ColorQualityReportTemplate.FontStyle.HasFlag(ColorQualityReportFontStyle.Italic)
                ? "italic"
                : "normal";

        /// <summary>
        /// Builds a space-separated decoration list; with both flags set it returns "line-through
        /// underline " with a trailing space, and with neither it returns an empty string.
        /// </summary>
        public string TextDecoration
        {
            get
            {
                var fontStyle = ColorQualityReportTemplate.FontStyle;

                var textDecoration = string.Empty;
                if (fontStyle.HasFlag(ColorQualityReportFontStyle.Strikeout))
                {
                    textDecoration += "line-through ";
                }

                if (fontStyle.HasFlag(ColorQualityReportFontStyle.Underline))
                {
                    textDecoration += "underline ";
                }

                return textDecoration;
            }
        }

        public string FontWeight => ColorQualityReportTemplate.FontStyle.HasFlag(ColorQualityReportFontStyle.Bold) ? "bold" : "normal";

        #endregion

        #region RamphastosCommands

        /// <summary>
        /// Called from the UI with the rendered width. The early return avoids repeated
        /// notifications, and the margins are re-announced because each one is scaled by
        /// CurrentWidth. GridsterViewModel must already exist, so Initialize has to run first.
        /// </summary>
        [RamphastosCommand]
        public void OnSizeChanged(int newWidth)
        {
            if (CurrentWidth == newWidth)
            {
                return;
            }

            CurrentWidth = newWidth;

            OnPropertyChanged(nameof(MarginTop));
            OnPropertyChanged(nameof(MarginLeft));
            OnPropertyChanged(nameof(MarginRight));
            OnPropertyChanged(nameof(MarginBottom));

            OnPropertyChanged(nameof(Margin));
            GridsterViewModel.GridsterOptions.margin = (int)ConvertToPixelIfNecessary(Margin);
        }

        /// <summary>
        /// Flips LayoutLocked and applies the new state to the grid, so the flag and the grid's
        /// lock state change together.
        /// </summary>
        [RamphastosCommand]
        public void ToggleLayoutLocked()
        {
            LayoutLocked = !LayoutLocked;

            if (LayoutLocked)
            {
                GridsterViewModel.LockGridster();
            }
            else
            {
                GridsterViewModel.UnlockGridster();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the grid with 24 columns and no pushing or swapping, so moving one item never
        /// moves others. Remove buttons are wired to OnRemoveGridsterItem, and the grid items are
        /// built from the page's stored items for the current page type.
        /// </summary>
        private void InitGridsterViewModel()
        {
            GridsterViewModel = new GridsterViewModel();

            GridsterViewModel.SelectedGridsterGridType = GridsterGridTypeEnumeration.GridsterGridTypeUnset;
            GridsterViewModel.GridsterOptions.displayGrid = "none";
            // 24 is the same column count passed to GetBestPositionOfNewElement and used as the
            // full width for labels, data fields and widgets.
            GridsterViewModel.GridsterOptions.maxItemCols = 24;
            GridsterViewModel.GridsterOptions.pushItems = false;
            GridsterViewModel.GridsterOptions.swap = false;

            GridsterViewModel.UnlockGridster();

            GridsterViewModel.ShowRemoveElementButtons = true;
            GridsterViewModel.RemoveGridsterElement += OnRemoveGridsterItem;
            GridsterViewModel.GridsterItems = CreateGridsterElements(CurrentJobLayoutTabTypeOid);
        }

        /// <summary>
        /// The id is the current item count as text, for example "3" when three items exist. The
        /// stored item and the grid item are added together under the lock.
        /// </summary>
        [RamphastosCommand]
        public void AddNewLabel()
        {
            lock (gridsterLock)
            {
                var id = GridsterViewModel.GridsterItems.Count.ToString();

                var newGridsterItem = CreateLabelGridsterItem(id);

                CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems.Add(
                    CreateReportTemplateGridsterItem(newGridsterItem));
                GridsterViewModel.GridsterItems.Add(newGridsterItem);
            }
        }

        /// <summary>
        /// Same flow as AddNewLabel, but creates a data field at the next free position.
        /// </summary>
        [RamphastosCommand]
        public void AddNewDataField()
        {
            lock (gridsterLock)
            {
                var id = GridsterViewModel.GridsterItems.Count.ToString();

                var newGridsterItem = CreateDataFieldGridsterItem(id);

                CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems.Add(
                    CreateReportTemplateGridsterItem(newGridsterItem));
                GridsterViewModel.GridsterItems.Add(newGridsterItem);
            }
        }

        /// <summary>
        /// Uses the first widget type allowed for the current page type, both for the chooser and
        /// for the stored item. ElementAt(0) throws if the page type allows no widgets, so at least
        /// one allowed type is required.
        /// </summary>
        [RamphastosCommand]
        public void AddNewWidget()
        {
            lock (gridsterLock)
            {
                var id = GridsterViewModel.GridsterItems.Count.ToString();
                var allowedWidgetTypes = JobLayoutTabType.TryGetFromGuid(CurrentJobLayoutTabTypeOid).AuthorizedWidgetsForReportTemplates();

                var viewModel = CreateColorQualityWizardWidgetChooserViewModel(allowedWidgetTypes, allowedWidgetTypes.ElementAt(0).Oid);
                var newGridsterItem = CreateWidgetGridsterItem(viewModel, id, IsFullWidthNecessary(viewModel.SelectedWidgetTypeOid));

                CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems.Add(
                    CreateReportTemplateGridsterItem(newGridsterItem, allowedWidgetTypes.ElementAt(0).Oid));
                GridsterViewModel.GridsterItems.Add(newGridsterItem);
            }
        }

        /// <summary>
        /// Only the grid collection is cleared; the page's stored ReportTemplateGridsterItems are
        /// left as they are.
        /// </summary>
        [RamphastosCommand]
        public void ClearPage()
        {
            lock (gridsterLock)
            {
                GridsterViewModel.GridsterItems.Clear();
            }
        }

        /// <summary>
        /// Copies the grid geometry into a stored item: cols to SizeX, rows to SizeY, x to Column
        /// and y to Row.
        /// </summary>
        private static ReportTemplateGridsterItem CreateReportTemplateGridsterItem(GridsterItem gridsterItem)
        {
            return new ReportTemplateGridsterItem()
            {
                SizeX = gridsterItem.cols,
                SizeY = gridsterItem.rows,
                Column = gridsterItem.x,
                Row = gridsterItem.y,
            };
        }

        /// <summary>
        /// Same geometry copy, also marking the item as a widget and recording its widget type.
        /// </summary>
        private static ReportTemplateGridsterItem CreateReportTemplateGridsterItem(GridsterItem gridsterItem, Guid? widgetTypeOid)
        {
            var reportTemplateGridsterItem = CreateReportTemplateGridsterItem(gridsterItem);
            reportTemplateGridsterItem.GridsterElementType = ReportTemplateGridsterElementType.Widget;
            reportTemplateGridsterItem.WidgetTypeOid = widgetTypeOid;

            return reportTemplateGridsterItem;
        }

        /// <summary>
        /// A null or empty stored list is replaced by the defaults for the given type and written
        /// back to the page. Grid ids are list positions as text, "0", "1" and so on. An element
        /// type outside Widget, Label and DataField throws ArgumentOutOfRangeException.
        /// </summary>
        private ImprovedObservableCollection<GridsterItem> CreateGridsterElements(Guid jobLayoutTabTypeOid)
        {
            var gridsterItems = new ImprovedObservableCollection<GridsterItem>();

            var jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabTypeOid);
            var allowedWidgetTypesForReportTemplates = jobLayoutTabType.AuthorizedWidgetsForReportTemplates();
            if (CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems == null ||
                CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems.Count == 0)
            {
                // Add default items
                CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems = colorQualityReportTemplateLayoutPage.GetDefaultColorReportTemplateGridsterItems(jobLayoutTabType);
            }

            var counter = 0;
            foreach (var reportTemplateGridsterItem in CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems)
            {
                switch (reportTemplateGridsterItem.GridsterElementType)
                {
                    case ReportTemplateGridsterElementType.Widget:
                        // A stored widget without a type Guid is looked up as Guid.Empty; its
                        // saved settings are handed to the chooser.
                        var widgetViewModel = CreateColorQualityWizardWidgetChooserViewModel(allowedWidgetTypesForReportTemplates, reportTemplateGridsterItem.WidgetTypeOid ?? Guid.Empty, reportTemplateGridsterItem.Settings);
                        gridsterItems.Add(CreateWidgetGridsterItem(widgetViewModel, counter.ToString(), reportTemplateGridsterItem.SizeX,
                            reportTemplateGridsterItem.SizeY, reportTemplateGridsterItem.Column, reportTemplateGridsterItem.Row, IsFullWidthNecessary(widgetViewModel.SelectedWidgetTypeOid)));
                        break;
                    case ReportTemplateGridsterElementType.Label:
                        gridsterItems.Add(CreateLabelGridsterItem(counter.ToString(), reportTemplateGridsterItem));
                        break;
                    case ReportTemplateGridsterElementType.DataField:
                        gridsterItems.Add(CreateDataFieldGridsterItem(counter.ToString(), reportTemplateGridsterItem));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                counter++;
            }

            return gridsterItems;
        }


        private ColorQualityWizardWidgetChooserViewModel CreateColorQualityWizardWidgetChooserViewModel(IReadOnlyCollection<WidgetType> allowedWidgetTypes, Guid widgetTypeOid, IWidgetSettingsModel settings = null)
        {
            return CreateColorQualityWizardWidgetChooserViewModel(allowedWidgetTypes, WidgetType.GetByOid(widgetTypeOid), settings);
        }

        /// <summary>
        /// Each call builds its own data context from the current page type and the parent's fake
        /// colour quality, copies the template's border settings onto the chooser, and subscribes
        /// OnWidgetTypeChanged, which Dispose later removes.
        /// </summary>
        private ColorQualityWizardWidgetChooserViewModel CreateColorQualityWizardWidgetChooserViewModel(IReadOnlyCollection<WidgetType> allowedWidgetTypes, WidgetType widgetType, IWidgetSettingsModel settings = null)
        {
            var dataContext =
                colorQualityDataContextFactory.CreateDataContextTemplatesFromOids(CurrentJobLayoutTabTypeOid, wizardLayoutViewModel.GetOrCreateFakeColorQuality(CurrentJobLayoutTabTypeOid));

            var colorQualityWizardWidgetChooserViewModel =
                objectFactory.Create<ColorQualityWizardWidgetChooserViewModel>();

            colorQualityWizardWidgetChooserViewModel.Initialize(allowedWidgetTypes.ToList(), widgetType, dataContext, settings);

            colorQualityWizardWidgetChooserViewModel.BorderEnabled = ColorQualityReportTemplate.EnableWidgetBorders;
            colorQualityWizardWidgetChooserViewModel.BorderColor = ColorQualityReportTemplate.BorderColor;

            colorQualityWizardWidgetChooserViewModel.PropertyChanged += OnWidgetTypeChanged;

            return colorQualityWizardWidgetChooserViewModel;
        }

        /// <summary>
        /// A new label is 5 columns by 1 row, placed at the best free position in the 24-column
        /// grid.
        /// </summary>
        private GridsterItem CreateLabelGridsterItem(string id)
        {
            GridsterWidgetService.GetBestPositionOfNewElement(GridsterViewModel.GridsterItems, 24, 5, 1, out var col, out var row);
                        
            return CreateLabelGridsterItem(id, 5, 1, col, row);
        }

        private GridsterItem CreateLabelGridsterItem(string id, ReportTemplateGridsterItem reportTemplateGridsterItem)
        {
            return CreateLabelGridsterItem(id, reportTemplateGridsterItem.SizeX, reportTemplateGridsterItem.SizeY,
                reportTemplateGridsterItem.Column, reportTemplateGridsterItem.Row, reportTemplateGridsterItem.LabelValue);
        }

        /// <summary>
        /// Labels default to a minimum of 2×1 and a maximum of 24×1, so they are always one row
        /// high.
        /// </summary>
        private GridsterItem CreateLabelGridsterItem(string id, int sizeX, int sizeY, int col, int row,
            string value = "")
        {
            return CreateLabelGridsterItem(id, sizeX, sizeY, col, row, 2, 1, 24, 1, value);
        }

        private GridsterItem CreateLabelGridsterItem(string id, int sizeX, int sizeY, int col, int row,
            int minSizeX, int minSizeY, int maxSizeX, int maxSizeY, string value = "")
        {
            return new GridsterItem
            {
                Id = id,
                ViewModel = CreateLabelViewModel(value),
                cols = sizeX,
                rows = sizeY,
                x = col,
                y = row,
                minItemCols = minSizeX,
                minItemRows = minSizeY,
                maxItemCols = maxSizeX,
                maxItemRows = maxSizeY
            };
        }

        /// <summary>
        /// The default text is "Label n", where n is one more than the number of labels currently
        /// in the grid; with two labels it is "Label 3". The count comes from the grid being shown,
        /// not from a collection still being built.
        /// </summary>
        private ColorQualityReportTemplateGridsterLabelViewModel CreateLabelViewModel(string value = "")
        {
            var gridsterLabelViewModell = objectFactory.Create<ColorQualityReportTemplateGridsterLabelViewModel>();

            var count = gridsterViewModel.GridsterItems.Count(g =>
                g.ViewModel.GetType() == typeof(ColorQualityReportTemplateGridsterLabelViewModel));

            gridsterLabelViewModell.Initialize(ColorQualityReportTemplate, string.IsNullOrEmpty(value) ? $"Label {count + 1}" : value);

            return gridsterLabelViewModell;
        }

        /// <summary>
        /// A new data field is 7 columns by 1 row, at the best free position; its limits are the
        /// same 2×1 minimum and 24×1 maximum as labels.
        /// </summary>
        private GridsterItem CreateDataFieldGridsterItem(string id)
        {
            GridsterWidgetService.GetBestPositionOfNewElement(GridsterViewModel.GridsterItems, 24, 7, 1, out var col, out var row);

            return CreateDataFieldGridsterItem(id, 7, 1, col, row);
        }

        private GridsterItem CreateDataFieldGridsterItem(string id, ReportTemplateGridsterItem reportTemplateGridsterItem)
        {
            return CreateDataFieldGridsterItem(id, reportTemplateGridsterItem.SizeX, reportTemplateGridsterItem.SizeY,
                reportTemplateGridsterItem.Column, reportTemplateGridsterItem.Row,
                reportTemplateGridsterItem.DataFieldEnumeration);
        }

        private GridsterItem CreateDataFieldGridsterItem(string id, int sizeX, int sizeY, int col, int row,
            ReportTemplateDataFieldEnumeration dataFieldEnumeration = ReportTemplateDataFieldEnumeration.Empty)
        {
            return CreateDataFieldGridsterItem(id, sizeX, sizeY, col, row, 2, 1, 24, 1, dataFieldEnumeration);
        }

        private GridsterItem CreateDataFieldGridsterItem(string id, int sizeX, int sizeY, int col, int row,
            int minSizeX, int minSizeY, int maxSizeX, int maxSizeY,
            ReportTemplateDataFieldEnumeration dataFieldEnumeration = ReportTemplateDataFieldEnumeration.Empty)
        {
            return new GridsterItem
            {
                Id = id,
                ViewModel = CreateDataFieldViewModel(dataFieldEnumeration),
                cols = sizeX,
                rows = sizeY,
                x = col,
                y = row,
                minItemCols = minSizeX,
                minItemRows = minSizeY,
                maxItemCols = maxSizeX,
                maxItemRows = maxSizeY
            };
        }

        /// <summary>
        /// suggestedHeight is passed as the column count: 24 for full-width widgets, otherwise 12,
        /// which is half the grid. The widget is 6 rows high.
        /// </summary>
        private GridsterItem CreateWidgetGridsterItem(ColorQualityWizardWidgetChooserViewModel chooserViewModel, string id, bool onlyFullWidth)
        {
            var suggestedHeight = onlyFullWidth ? 24 : 12;
            GridsterWidgetService.GetBestPositionOfNewElement(GridsterViewModel.GridsterItems, 24, suggestedHeight, 6, out var col, out var row);

            return CreateWidgetGridsterItem(chooserViewModel, id, suggestedHeight, 6, col, row, onlyFullWidth);
        }

        /// <summary>
        /// Full-width widgets get a minimum of 24 columns, others 4. The minimum row count is 4,
        /// the maximum column count is 24, and the maximum row count of 0 leaves that limit unset.
        /// </summary>
        private GridsterItem CreateWidgetGridsterItem(ColorQualityWizardWidgetChooserViewModel chooserViewModel, string id, int sizeX, int sizeY, int col, int row, bool onlyFullWidth)
        {
            var minSizeX = onlyFullWidth ? 24 : 4;
            return CreateWidgetGridsterItem(chooserViewModel, id, sizeX, sizeY, col, row, minSizeX, 4, 24, 0, onlyFullWidth);
        }

        /// <summary>
        /// A limit of 0 is skipped, so the GridsterItem keeps its own default for it; onlyFullWidth
        /// forces both cols and minItemCols to 24.
        /// </summary>
        private static GridsterItem CreateWidgetGridsterItem(ColorQualityWizardWidgetChooserViewModel chooserViewModel, string id, int sizeX, int sizeY, int col, int row,
            int minSizeX, int minSizeY, int maxSizeX, int maxSizeY, bool onlyFullWidth)
        {
            var gridsterItem = new GridsterItem
            {
                Id = id,
                ViewModel = chooserViewModel,
                cols = onlyFullWidth ? 24 : sizeX,
                rows = sizeY,
                x = col,
                y = row
            };

            if (minSizeX != 0)
            {
                gridsterItem.minItemCols = onlyFullWidth ? 24 : minSizeX;
            }

            if (minSizeY != 0)
            {
                gridsterItem.minItemRows = minSizeY;
            }

            if (maxSizeX != 0)
            {
                gridsterItem.maxItemCols = maxSizeX;
            }

            if (maxSizeY != 0)
            {
                gridsterItem.maxItemRows = maxSizeY;
            }

            return gridsterItem;
        } 

        private ColorQualityReportTemplateGridsterDataFieldViewModel CreateDataFieldViewModel(
            ReportTemplateDataFieldEnumeration dataFieldEnumeration)
        {
            var dataFieldViewModel = objectFactory.Create<ColorQualityReportTemplateGridsterDataFieldViewModel>();
            dataFieldViewModel.Initialize(ColorQualityReportTemplate, dataFieldEnumeration);
            return dataFieldViewModel;
        }

        /// <summary>
        /// First converts the value from the template unit to pixels, then scales it by
        /// CurrentWidth over the page dimension in pixels: the X size for landscape, the Y size
        /// otherwise. For example, 20 px on a 1000 px page rendered 500 px wide gives 500 × 20 /
        /// 1000 = 10.
        /// </summary>
        private float ConvertToPixelIfNecessary(float value)
        {
            var converted = value;
            if (ColorQualityReportTemplate.Unit != ReportTemplateUnitEnumeration.Pixel)
            {
                converted =
                    (float)reportUnitHelper.ConvertUnit(value, ColorQualityReportTemplate.Unit,
                        ReportTemplateUnitEnumeration.Pixel, false);
            }

            var pageSize =
                ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(ColorQualityReportTemplate.PageSize);

            double pageSizeInPixel = ColorQualityReportTemplate.Orientation ==
                                  ReportTemplateOrientationEnumeration.Landscape
                ? (float)reportUnitHelper.ConvertUnit(pageSize.X, pageSize.UnitEnumeration, ReportTemplateUnitEnumeration.Pixel, false)
                : (float)reportUnitHelper.ConvertUnit(pageSize.Y, pageSize.UnitEnumeration, ReportTemplateUnitEnumeration.Pixel, false);

            converted = (float)(CurrentWidth * converted / pageSizeInPixel);

            return converted;
        }

        /// <summary>
        /// The fixed set of widget types that must span all 24 columns.
        /// </summary>
        private static bool IsFullWidthNecessary(Guid widgetTypeOid)
        {
            return widgetTypeOid == WidgetType.SingleTargetWidget.Oid
                  || widgetTypeOid == WidgetType.StripComparisonChart.Oid
                  || widgetTypeOid == WidgetType.AllSamplesGridWidget.Oid
                  || widgetTypeOid == WidgetType.AllPatchesGridWidget.Oid
                  || widgetTypeOid == WidgetType.GrayBalanceGridWidget.Oid
                  || widgetTypeOid == WidgetType.ProcessColorsGridWidget.Oid
                  || widgetTypeOid == WidgetType.SpotColorsGridWidget.Oid
                  || widgetTypeOid == WidgetType.SubstratesGridWidget.Oid
                  || widgetTypeOid == WidgetType.SecondariesGridWidget.Oid
                  || widgetTypeOid == WidgetType.TertiariesGridWidget.Oid
                  || widgetTypeOid == WidgetType.DeltaWidget.Oid
                  || widgetTypeOid == WidgetType.RecipeCorrectionHistoryGrid.Oid
                  || widgetTypeOid == WidgetType.ColorimetryWidget.Oid
                  || widgetTypeOid == WidgetType.SummaryWidget.Oid;
        }
        #endregion

        #region Events

        /// <summary>
        /// Reacts only to SelectedWidgetTypeOid changes. It finds the grid item whose chooser has
        /// the same Hash as the sender; the exact type check skips every other view model. A
        /// full-width type moves the item to 24 columns at the first free position, while any other
        /// type only relaxes the minimum width to 4 and keeps the current width.
        /// </summary>
        private void OnWidgetTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedWidgetTypeOid")
            {
                return;
            }

            foreach (var girdsterItem in GridsterViewModel.GridsterItems)
            {
                if (girdsterItem.ViewModel.GetType() != typeof(ColorQualityWizardWidgetChooserViewModel) ||
                    ((ColorQualityWizardWidgetChooserViewModel)girdsterItem.ViewModel).Hash !=
                    ((ColorQualityWizardWidgetChooserViewModel)sender).Hash)
                {
                    continue;
                }

                if (IsFullWidthNecessary(((ColorQualityWizardWidgetChooserViewModel)sender).SelectedWidgetTypeOid))
                {
                    // First, we reset position to [0,0] so we know that we can place it at this position
                    girdsterItem.x = 0;
                    // The chosen position comes from the grid's free space, with cols passed as
                    // the width argument and rows as the height argument.
                    girdsterItem.y = 0;
                    girdsterItem.minItemCols = 24;
                    girdsterItem.cols = 24;
                    GridsterWidgetService.GetBestPositionOfNewElement(GridsterViewModel.GridsterItems, 24,
                      girdsterItem.cols, girdsterItem.rows, out var col, out var row);


                    girdsterItem.x = col;
                    girdsterItem.y = row;
                }
                else
                {
                    girdsterItem.minItemCols = 4;
                }
            }
        }

        /// <summary>
        /// Virtual so that subclasses can change how the page-type change is published.
        /// </summary>
        protected virtual void OnPageTypeChanged(PageTypeChangedEventArgs e)
        {
            PageTypeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Removes only the first grid item whose Hash matches the event's item, and returns at
        /// once so the collection is not enumerated after it has been changed. The page's stored
        /// items are not touched.
        /// </summary>
        private void OnRemoveGridsterItem(object sender, RemoveElementEventArgs e)
        {
            lock (gridsterLock)
            {
                foreach (var gridsterItem in GridsterViewModel.GridsterItems)
                {
                    if (gridsterItem.Hash == e.GridsterItem.Hash)
                    {
                        GridsterViewModel.GridsterItems.Remove(gridsterItem);
                        return;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Safe to call before Initialize, because of the null check. Each widget chooser is
        /// unhooked and disposed before the grid itself is unhooked and disposed.
        /// </summary>
        public void Dispose()
        {
            if (GridsterViewModel == null)
            {
                return;
            }

            foreach (var gridsterItem in GridsterViewModel.GridsterItems)
            {
                if (gridsterItem.ViewModel.GetType() != typeof(ColorQualityWizardWidgetChooserViewModel))
                {
                    continue;
                }

                ((ColorQualityWizardWidgetChooserViewModel)gridsterItem.ViewModel).PropertyChanged -= OnWidgetTypeChanged;
                ((ColorQualityWizardWidgetChooserViewModel)gridsterItem.ViewModel).Dispose();
            }

            GridsterViewModel.RemoveGridsterElement -= OnRemoveGridsterItem;
            GridsterViewModel.Dispose();
        }
    }
}
