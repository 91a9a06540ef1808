/*
 * A view model for an advanced substrate search form. Initialize copies a
 * SubstrateAdvancedSearchModel into bindable properties. It loads the color-specification custom
 * property definitions, fills them with any values the model carries, and gives the color picker
 * delegates for reading and writing the model's CIE and delta-E fields. SearchCommand later
 * collects the current form state into a new model and passes it to the delegate that Initialize
 * stored. Initialize must therefore run first, or no search callback exists. Dispose drops the
 * callback and disposes both child view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Library.ViewModels.Search;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch
{
    public class SubstrateAdvancedSearchViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLogger logger;
        private readonly ISearchBizService searchBizService;

        /// <summary>
        /// Set by Initialize and cleared by Dispose. While it is null, SearchCommand still builds
        /// the model but invokes nothing.
        /// </summary>
        private Func<SubstrateAdvancedSearchModel, Task<bool>> onSearchDelegate;
        private ColorPickerViewModel specificColorPickerViewModel;
        private CustomPropertiesViewModel specificCustomPropertiesViewModel;
        private string standardId;
        private string standardName;

        private Guid? selectedStatusOid;

        private DateTime? modificationDateStart;
        private DateTime? modificationDateEnd;
        private DateTime? creationDateStart;
        private DateTime? creationDateEnd;

        /// <summary>
        /// Filled in place rather than reassigned, so Initialize raises the AllStatusValues change
        /// notification by hand after refilling it.
        /// </summary>
        private readonly List<SpecificAdvancedSearchItem> allStatusValues = new();
        /// <summary>
        /// Holds only the custom property values passed in through the model, used to prefill the
        /// panel. SearchCommand builds its own list from the panel instead.
        /// </summary>
        private readonly List<SpecificAdvancedSearchCustomPropertySearchItem> customProperties = new();

        public SubstrateAdvancedSearchViewModel(IColibriLogger logger, ColorPickerViewModel c, CustomPropertiesViewModel p, ISearchBizService searchBizService)
        {
            this.logger = logger;
            WatchPropertyChanges = false;

            SpecificColorPickerViewModel = c;
            SpecificColorPickerViewModel.DoubleColumn = false;

            SpecificCustomPropertiesViewModel = p;
            this.searchBizService = searchBizService;

            SpecificCustomPropertiesViewModel.RenderStyle = RenderStyle.ListStyle;
            SpecificCustomPropertiesViewModel.RightAligned = false;
            SpecificCustomPropertiesViewModel.EditMode = true;
            SpecificCustomPropertiesViewModel.ShowCheckboxes = false;
            SpecificCustomPropertiesViewModel.ColibriModule = ColibriModule.ColorSpec;
        }

        public ColorPickerViewModel SpecificColorPickerViewModel
        {
            get => specificColorPickerViewModel;
            private set => SetValue(ref specificColorPickerViewModel, value);
        }

        public CustomPropertiesViewModel SpecificCustomPropertiesViewModel
        {
            get => specificCustomPropertiesViewModel;
            private set => SetValue(ref specificCustomPropertiesViewModel, value);
        }

        [RamphastosWatchOnClient]
        public string? SubstrateId
        {
            get => standardId;
            set => SetValue(ref standardId, value);
        }

        [RamphastosWatchOnClient]
        public string? SubstrateName
        {
            get => standardName;
            set => SetValue(ref standardName, value);
        }

        [RamphastosWatchOnClient]
        public Guid? SelectedStatusOid
        {
            get => selectedStatusOid;
            set => SetValue(ref selectedStatusOid, value);
        }

        public IReadOnlyCollection<SpecificAdvancedSearchItem> AllStatusValues => allStatusValues;

        [RamphastosWatchOnClient]
        public DateTime? ModificationDateStart
        {
            get => modificationDateStart;
            set => SetValue(ref modificationDateStart, value);
        }

        [RamphastosWatchOnClient]
        public DateTime? ModificationDateEnd
        {
            get => modificationDateEnd;
            set => SetValue(ref modificationDateEnd, value);
        }

        [RamphastosWatchOnClient]
        public DateTime? CreationDateStart
        {
            get => creationDateStart;
            set => SetValue(ref creationDateStart, value);
        }

        [RamphastosWatchOnClient]
        public DateTime? CreationDateEnd
        {
            get => creationDateEnd;
            set => SetValue(ref creationDateEnd, value);
        }

        [RamphastosCommand]
        public void SearchCommand()
        {
            try
            {
                // Properties whose PropertyValue is null or empty are dropped. For example, a
                // property with value "A" and two enumeration entries becomes one item carrying
                // its type id, "A", two (value, display label) pairs, and "A" again as the last
                // argument.
                var customProperties = SpecificCustomPropertiesViewModel.CustomPropertiesContainer.Properties.Where(i => !string.IsNullOrEmpty(i.PropertyValue)).Select(i =>
                    new SpecificAdvancedSearchCustomPropertySearchItem(i.Type.PropertyTypeId, i.PropertyValue, i.Type.PropertyEnumerations.Select(j => new SpecificAdvancedSearchCustomPropertyEnumerationItem(j.PropertyValue, j.DisplayLabel())).ToList(), i.PropertyValue)).ToList();
                // The returned task is not awaited. Only exceptions thrown while building the
                // model, or before the delegate's first await, reach the catch below. The colour
                // fields use ?. so a missing picker sends nulls.
                onSearchDelegate?.Invoke(new SubstrateAdvancedSearchModel()
                {
                    SubstrateId = SubstrateId,
                    SubstrateName = SubstrateName,
                    SelectedStatusOid = SelectedStatusOid,
                    CustomProperties = customProperties,
                    ModificationDateStart = ModificationDateStart,
                    ModificationDateEnd = ModificationDateEnd,
                    CreationDateStart = CreationDateStart,
                    CreationDateEnd = CreationDateEnd,
                    CieL = SpecificColorPickerViewModel?.CieL,
                    CieA = SpecificColorPickerViewModel?.CieA,
                    CieB = SpecificColorPickerViewModel?.CieB,
		            DeltaE = SpecificColorPickerViewModel?.DeltaE,
		            DeltaE00 = SpecificColorPickerViewModel?.DeltaE00,
		            DeltaECmc = SpecificColorPickerViewModel?.DeltaECmc
                });
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the command never fails towards the
                // caller.
                logger.Error("Could not search.", ex);
            }
        }

        public override MeasurementReceivedHandler MeasurementReceived(
            ImprovedObservableCollection<AbstractSample> sampleList,
            SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            // Returns null when no color picker is set; otherwise the picker handles incoming
            // measurements.
            return SpecificColorPickerViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
        }

        public void Dispose()
        {
            try
            {
                // Clearing the callback first means a later SearchCommand finds no delegate and
                // invokes nothing.
                onSearchDelegate = null;
                SpecificCustomPropertiesViewModel?.Dispose();
                SpecificColorPickerViewModel?.Dispose();
            }
            catch (Exception e)
            {
                // Only logged. If disposing the custom properties view model throws, the color
                // picker is never disposed.
                logger.Error(e);
            }
        }

        public void Initialize(SubstrateAdvancedSearchModel model, Func<SubstrateAdvancedSearchModel, Task<bool>> onSearch, CancellationToken ct = default)
        {
            try
            {
                // guard clauses
                Check.ArgumentNullCheck(model, nameof(model), nameof(Initialize));
                // The guard clauses run inside the try, so a null argument is logged as an init
                // problem and then rethrown.
                Check.ArgumentNullCheck(onSearch, nameof(onSearch), nameof(Initialize));

                onSearchDelegate = onSearch;

                SubstrateId = model.SubstrateId;
                SubstrateName = model.SubstrateName;
                SelectedStatusOid = model.SelectedStatusOid;

                allStatusValues.Clear();
                // A null status list from the model counts as empty.
                allStatusValues.AddRange(model.AllStatusValues ?? new List<SpecificAdvancedSearchItem>());
                OnPropertyChanged(nameof(AllStatusValues));

                customProperties.Clear();
                customProperties.AddRange(model.CustomProperties ?? new List<SpecificAdvancedSearchCustomPropertySearchItem>());

                var container = new CustomPropertiesContainer();
                // Task.Run starts the asynchronous call on the thread pool, and the caller then
                // blocks until it finishes. This keeps the blocking wait from deadlocking on a
                // single-threaded synchronization context. A cancelled token surfaces as an
                // exception, which is logged and rethrown.
                var allCustomProperties = Task.Run(() => searchBizService.GetSearchCustomPropertiesAsync(ct), ct).GetAwaiter().GetResult();
                // Only entries under ColorSpecification are used. If that key is missing, the
                // panel gets an empty list.
                var customPropertiesFullList = allCustomProperties.TryGetValue(CustomPropertyEntityTypeEnum.ColorSpecification, out var customPropertiesOfType) ? customPropertiesOfType : new List<SearchCustomProperty>();
                foreach (var property in customPropertiesFullList)
                {
                    // Properties are matched by PropertyTypeId, and the first match wins when ids
                    // repeat. A property with no match gets a null value, which clears any value
                    // left from an earlier Initialize.
                    var x = customProperties.FirstOrDefault(i => i.PropertyTypeId == property.Type.PropertyTypeId);
                    property.PropertyValue = x?.PropertyValue;
                }
                // The panel lists properties in SortOrder. For example, sort orders 3, 1, 2 are
                // shown as 1, 2, 3.
                container.Properties = customPropertiesFullList.OrderBy(i => i.Type.SortOrder).ToList();
                // The container is assigned only after its values are filled, so the panel
                // receives complete data.
                SpecificCustomPropertiesViewModel.CustomPropertiesContainer = container;


                ModificationDateStart = model.ModificationDateStart;
                ModificationDateEnd = model.ModificationDateEnd;

                CreationDateStart = model.CreationDateStart;
                CreationDateEnd = model.CreationDateEnd;

                // Each getter/setter pair lets the picker read its starting values from the
                // passed-in model and write edits back into that same instance, so the caller's
                // model changes as the user edits. SearchCommand reads the picker's own
                // properties, not this model.
                SpecificColorPickerViewModel.Initialize(
                    (out double? l, out double? a, out double? b) =>
                    {
                        l = model.CieL;
                        a = model.CieA;
                        b = model.CieB;
                    },
                    (l, a, b) =>
                    {
                        model.CieL = l;
                        model.CieA = a;
                        model.CieB = b;
                    },
                    (out double? d) =>
                    {
                        d = model.DeltaE;
                    },
                    (d) =>
                    {
                        model.DeltaE = d;
                    },
                    (out double? d00) =>
                    {
                        d00 = model.DeltaE00;
                    },
                    (d00) =>
                    {
                        model.DeltaE00 = d00;
                    },
                    (out double? cmc) =>
                    {
                        cmc = model.DeltaECmc;
                    },
                    (cmc) =>
                    {
                        model.DeltaECmc = cmc;
                    },
                    null);
            }
            catch (Exception e)
            {
                logger.Error("Problem during init.", e);
                // The exception is rethrown after logging so the caller sees the failure. Steps
                // that already ran, such as storing the callback or setting the id, are not
                // undone.
                throw;
            }
        }
    }
}
