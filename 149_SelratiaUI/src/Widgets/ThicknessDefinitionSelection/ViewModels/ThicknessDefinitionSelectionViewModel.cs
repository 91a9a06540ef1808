/*
 * Lets the user pick a thickness for a colorant set, either from stored thickness definitions or
 * as a custom relative percentage, which can also be entered as an absolute ink film thickness.
 * InitAsync loads the colorant set preview and its definitions, then writes the backing fields
 * directly and announces them. After that, the ThicknessDefinitionOid, ThicknessPercent and
 * InkFilmThickness setters feed one another. Each user change ends in ThicknessDefinitionChanged,
 * which carries the chosen stored definition, a newly built custom one, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Ui.Widgets.ThicknessDefinitionSelection.ViewModels
{
    public class ThicknessDefinitionSelectionViewModel : ColibriViewModel
    {
        private readonly IThicknessDefinitionFactory thicknessDefinitionFactory;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly IConversion conversion;

        private Guid? thicknessDefinitionOid;
        private double? inkFilmThickness;
        private ImprovedObservableCollection<ThicknessDefinition> thicknessDefinitions = new();
        private IColorantSetPreview? colorantSetPreview;
        private bool enabled;
        private Guid colorantSetOid;
        private bool thicknessFromSelection = true;
        private double? thicknessPercent = 100.0;
        private bool showAbsThickness;
        private string thicknessUserUnit;
        private readonly IThicknessDefinitionRepository thicknessDefinitionRepository;

        public ThicknessDefinitionSelectionViewModel(IThicknessDefinitionRepository thicknessDefinitionRepository,
            IThicknessDefinitionFactory thicknessDefinitionFactory, IColorantSetRepository colorantSetRepository,
            IConversion conversion)
        {
            this.thicknessDefinitionRepository = thicknessDefinitionRepository;
            this.thicknessDefinitionFactory = thicknessDefinitionFactory;
            this.colorantSetRepository = colorantSetRepository;
            this.conversion = conversion;
            ThicknessDefinitions = new();
            WatchPropertyChanges = true;
        }

        /// <summary>
        /// Raised with the definition now in effect: a stored one found by Oid, a custom one built
        /// from a percentage, or null when neither applies.
        /// </summary>
        internal event ThicknessDefinitionChangedEventHandler? ThicknessDefinitionChanged;

        public Guid? ThicknessDefinitionOid
        {
            get => thicknessDefinitionOid;
            set
            {
                this.SetValue(ref thicknessDefinitionOid, value, nameof(ThicknessDefinitionOid));
                // A null value, Guid.Empty or an Oid missing from the loaded list gives null here,
                // and that null is passed on in the event.
                var thicknessDefinition = ThicknessDefinitions.FirstOrDefault(i => i.Oid == value);


                ThicknessDefinitionChanged?.Invoke(new ThicknessDefinitionChangedEventArgs(thicknessDefinition));

                // The field is written instead of the ThicknessPercent property, so that setter
                // does not build a custom definition and reset the Oid just chosen; a missing
                // definition leaves the percent null.
                thicknessPercent = thicknessDefinition?.RelativeThicknessInPercent;
                OnPropertyChanged(nameof(ThicknessPercent));
            }
        }

        public bool ThicknessFromSelection
        {
            get => thicknessFromSelection;
            set
            {
                this.SetValue(ref thicknessFromSelection, value, nameof(ThicknessFromSelection));
                if (thicknessFromSelection)
                {
                    // Self-assignment reruns the lookup, the event and the percent sync for the
                    // stored Oid.
                    ThicknessDefinitionOid = ThicknessDefinitionOid;
                    return;
                }

                // This goes through the setter even when the value is unchanged, so switching to
                // custom mode raises a custom definition for the current percent (100 if none) and
                // clears the stored Oid.
                ThicknessPercent = ThicknessPercent ?? 100;
                if (ShowAbsThickness)
                {
                    // Turns the percent back into an absolute value; that setter then sets
                    // ThicknessPercent again from the result, which raises one more custom
                    // definition.
                    InkFilmThickness = GetThicknessFromPercent(thicknessPercent ?? 100);
                }
            }
        }

        public double? ThicknessPercent
        {
            get => thicknessPercent;
            set
            {
                this.SetValue(ref thicknessPercent, value, nameof(ThicknessPercent));
                // Null, NaN or infinite input reports no definition and keeps the stored Oid.
                if (value is null or double.NaN || double.IsInfinity((double)value))
                {
                    ThicknessDefinitionChanged?.Invoke(new ThicknessDefinitionChangedEventArgs(null));
                    return;
                }

                // A custom percentage replaces any stored selection; the field is cleared without
                // a change notification.
                thicknessDefinitionOid = Guid.Empty;
                var customThicknessDefinition = thicknessDefinitionFactory.CreateEmpty();
                // The percent becomes a fraction, so 80 gives a RelativeThickness of 0.8.
                customThicknessDefinition.RelativeThickness = (double)value / 100.0;
                ThicknessDefinitionChanged?.Invoke(new ThicknessDefinitionChangedEventArgs(customThicknessDefinition));
            }
        }

        public double? InkFilmThickness
        {
            // Reads as 0 when unset and is rounded to three decimals, so 1.23456 shows as 1.235.
            get => Math.Round(inkFilmThickness ?? 0, 3);
            set
            {
                if (value is null)
                {
                    return;
                }

                this.SetValue(ref inkFilmThickness, value, nameof(InkFilmThickness));
                ThicknessPercent = GetPercentFromThickness((double)value);
            }
        }

        private double? GetPercentFromThickness(double currentThickness)
        {
            // Divides by the default thickness, converted from millimeters into ThicknessUnit, and
            // scales the result to a percent: a converted default of 4.0 and an input of 3.0 give
            // 75. If the converted default is zero, the division gives Infinity or NaN, and
            // ThicknessPercent answers that with a null definition.
            var valueInMmt =
                currentThickness /
                conversion.ThicknessFromMillimeter(colorantSetPreview?.DefaultThickness ?? 0, ThicknessUnit);
            return valueInMmt * 100;
        }

        private double GetThicknessFromPercent(double value)
        {
            // The inverse of GetPercentFromThickness: with a converted default of 4.0, 75 percent
            // gives 3.0.
            return (conversion.ThicknessFromMillimeter(colorantSetPreview?.DefaultThickness ?? 0, ThicknessUnit) *
                    value / 100);
        }

        private ThicknessUnit ThicknessUnit =>
            colorantSetPreview?.DefaultThicknessUnitClass ?? ThicknessUnit.CubicCentiMetersPerSquareMeters;

        public double ThicknessMax => conversion.ThicknessFromMillimeter(colorantSetPreview?.MaxThickness ?? double.MaxValue,
            ThicknessUnit);

        public double ThicknessMin => conversion.ThicknessFromMillimeter(colorantSetPreview?.MinThickness ?? 0,
            ThicknessUnit);

        public ImprovedObservableCollection<ThicknessDefinition> ThicknessDefinitions
        {
            get => thicknessDefinitions;
            private set => this.SetValue(ref thicknessDefinitions, value, nameof(ThicknessDefinitions));
        }

        public bool Enabled
        {
            get => enabled;
            private set => this.SetValue(ref enabled, value, nameof(Enabled));
        }

        public Guid ColorantSetOid
        {
            get => colorantSetOid;
            private set
            {
                this.SetValue(ref colorantSetOid, value, nameof(ColorantSetOid));
                // The widget is enabled only while a non-empty colorant set Oid is set.
                Enabled = ColorantSetOid != Guid.Empty;
            }
        }

        public bool ShowAbsThickness
        {
            get => showAbsThickness;
            private set => this.SetValue(ref showAbsThickness, value, nameof(ShowAbsThickness));
        }

        public string ThicknessUserUnit
        {
            get => thicknessUserUnit;
            private set => this.SetValue(ref thicknessUserUnit, value, nameof(ThicknessUserUnit));
        }

        public async Task InitAsync(Guid newColorantSetOid, double newRelativeThickness, Guid newThicknessDefinitionOid)
        {
            ColorantSetOid = newColorantSetOid;
            // With ConfigureAwait(false), the rest of the method can continue off the calling
            // context, so the notifications below may be raised from a thread-pool thread.
            colorantSetPreview = await colorantSetRepository.GetSinglePreviewAsync(ColorantSetOid, RamphastosCancellationToken)
                .ConfigureAwait(false);

            var thicknessDefinitions = await LoadThicknessDefinitionsAsync()
                .ConfigureAwait(false);
            // The collection is replaced instead of filled, so bindings see a single
            // ThicknessDefinitions change.
            ThicknessDefinitions = new(thicknessDefinitions);

            // The Oid field is stored without its setter, so no lookup or event happens here.
            thicknessDefinitionOid = newThicknessDefinitionOid;
            showAbsThickness = false;
            // Absolute entry is offered only when the preview has both a default unit class and a
            // default thickness.
            if (colorantSetPreview?.DefaultThicknessUnitClass is not null && colorantSetPreview?.DefaultThickness is not null)
            {
                showAbsThickness = true;
                ThicknessUserUnit = colorantSetPreview?.DefaultThicknessUnitClass?.DisplayNameShort ?? "";
                // The field is written directly, so the stored selection is kept and no custom
                // definition is raised here.
                inkFilmThickness = conversion.ThicknessFromMillimeter(
                    colorantSetPreview?.DefaultThickness * newRelativeThickness ?? 0, ThicknessUnit);
                OnPropertyChanged(nameof(InkFilmThickness));
            }

            // Fields are set directly and then announced, so loading does not fire
            // ThicknessDefinitionChanged.
            thicknessPercent = newRelativeThickness * 100;
            // With a newRelativeThickness of 0.8, the percent above is 80.
            OnPropertyChanged(nameof(ThicknessPercent));
            OnPropertyChanged(nameof(ShowAbsThickness));
            OnPropertyChanged(nameof(ThicknessDefinitionOid));
            // Selection mode is on only when a non-empty stored definition Oid was passed in.
            thicknessFromSelection = newThicknessDefinitionOid != Guid.Empty;
            OnPropertyChanged(nameof(ThicknessFromSelection));
        }

        public void Clear()
        {
            // The list is emptied in place. The colorant set, preview, Enabled, ink film thickness
            // and ShowAbsThickness keep their values, and no ThicknessDefinitionChanged is raised.
            ThicknessDefinitions.Clear();
            thicknessPercent = 100.0;
            thicknessDefinitionOid = Guid.Empty;

            OnPropertyChanged(nameof(ThicknessPercent));
            OnPropertyChanged(nameof(ThicknessDefinitions));
            thicknessFromSelection = false;
            OnPropertyChanged(nameof(ThicknessFromSelection));
        }

        private async Task<IList<ThicknessDefinition>> LoadThicknessDefinitionsAsync()
        {
            var filterSet = new ThicknessDefinitionFilterSet();

            // An empty colorant set Oid returns an empty list without querying the repository.
            if (ColorantSetOid.Equals(Guid.Empty))
            {
                return new List<ThicknessDefinition>();
            }

            filterSet.AddColorantSetKeys(ColorantSetOid);

            return await thicknessDefinitionRepository.GetByFilterAsync(filterSet,
                    RamphastosCancellationToken)
                .ConfigureAwait(false);
        }
    }
}
