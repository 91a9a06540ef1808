/*
 * Connects a color picker to the shared search filter. The constructor hands the picker a set of
 * delegates, and the picker calls them later to read and write the CIE L*a*b* target and the three
 * Delta E tolerances on SearchFilter, and to read the MaxDeltaEValue cap. Every filter delegate
 * checks SearchFilter for null, so the picker can call them before Init or after Dispose: reads
 * then give null and writes are dropped.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Search;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Library.ViewModels.Search
{
    public class LibrarySearchConfigColorFilterViewModel : LibrarySearchConfigFromFilterViewModel
    {
        private readonly IColibriLogger logger;
        private ColorPickerViewModel colorPickerViewModel;
        private bool showCheckboxes;

        public LibrarySearchConfigColorFilterViewModel(ColorPickerViewModel viewModel, IColibriLogger logger)
        {
            ColorPickerViewModel = viewModel;
            this.logger = logger;
            // Initialize takes the handlers by position, so their order must match its parameter
            // list. Note that the two DeltaE00 handlers come before the two Cmc handlers here.
            ColorPickerViewModel.Initialize(HandlerGet, HandlerSet, HandlerDeltaEGet, HandlerDeltaESet, HandlerDeltaE00Get, HandlerDeltaE00Set, HandlerDeltaECmcGet, HandlerDeltaECmcSet, HandlerMaxDeltaEGet);
            // Checkboxes start visible; the owner may turn them off after construction.
            ShowCheckboxes = true;
        }

        public ColorPickerViewModel ColorPickerViewModel
        {
            get { return colorPickerViewModel; }
            private set { SetValue(ref colorPickerViewModel, value); }
        }

        public string FilterText => LiteralsResx.SearchByColor;

        public bool ShowCheckboxes
        {
            get { return showCheckboxes; }
            set { SetValue(ref showCheckboxes, value); }
        }

        /// <summary>
        /// The maximum Delta E value allowed for the search.
        /// </summary>
        public double? MaxDeltaEValue { get; set; }

        /// <summary>
        /// Returns the CIE values of the SearchFilter to the ColorPickerViewModel.
        /// </summary>
        private void HandlerGet(out double? l, out double? a, out double? b)
        {
            l = SearchFilter?.CieL;
            a = SearchFilter?.Ciea;
            b = SearchFilter?.Cieb;
        }

        /// <summary>
        /// Registers the CIE values coming from the ColorPickerViewModel in the SearchFilter.
        /// </summary>
        private void HandlerSet(double? l, double? a, double? b)
        {
            // All three Lab components are written in one SetLab call, so they change together.
            // With no filter, the values are simply lost.
            SearchFilter?.SetLab(l, a, b);
        }

        private void HandlerDeltaEGet(out double? d)
        {
            d = SearchFilter?.DeltaE;
        }

        private void HandlerDeltaECmcGet(out double? d)
        {
            d = SearchFilter?.DeltaECmc;
        }

        private void HandlerDeltaE00Get(out double? d)
        {
            d = SearchFilter?.DeltaE00;
        }

        private void HandlerDeltaESet(double? d)
        {
            // Unlike the getters, the setters use an explicit null test, because a
            // null-conditional member assignment would not read as clearly here.
            if (SearchFilter != null)
            {
                SearchFilter.DeltaE = d;
            }
        }

        private void HandlerDeltaECmcSet(double? d)
        {
            if (SearchFilter != null)
            {
                SearchFilter.DeltaECmc = d;
            }
        }

        private void HandlerDeltaE00Set(double? d)
        {
            if (SearchFilter != null)
            {
                SearchFilter.DeltaE00 = d;
            }
        }

        private void HandlerMaxDeltaEGet(out double? d)
        {
            // MaxDeltaEValue is not stored on SearchFilter. The picker gets whatever the owner
            // assigned, or null if nothing was set.
            d = MaxDeltaEValue;
        }

        public override void Dispose()
        {
            try
            {
                // The picker is disposed before base.Dispose clears SearchFilter, so the picker's
                // handlers still see the filter while it shuts down. An exception from either call
                // is logged and not rethrown; if the picker throws, base.Dispose is not reached.
                ColorPickerViewModel?.Dispose();
                base.Dispose();
            }
            catch (Exception e)
            {
                logger.Error("Could not dispose.", e);
            }
        }
    }
}
