/*
 * Holds the state of a search form as a change-notifying model: name and id text, date, status,
 * recipe-type, folder, colorant-set and custom-property criteria, plus a target colour given in
 * CIE L, a, b, C and h with ΔE tolerances. Editing one colour coordinate through its property
 * recomputes the dependent pair (C/h from a/b, or a/b from C/h) under the updating flag. It then
 * pushes all five through SetLabCh, which rounds them, raises change events and rebuilds the
 * colour preview string. Toggling the search-by flags keeps NumFilters as a count of active
 * criteria, and Reset clears everything back to an empty, unchecked state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Search
{
    public class SearchFilter : ModelBase
    {
        /// <summary>
        /// Created once through the object factory and shared by every SearchFilter instance; all
        /// coordinate conversions and the preview rendering go through it.
        /// </summary>
        private static readonly IColorCoordinateCalculator ColorCoordinateCalculator = ObjectFactory.Create<IColorCoordinateCalculator>();

        private static readonly IColibriLogger Log = ObjectFactory.CreateLogger<SearchFilter>();

        /// <summary>
        /// Decimal places kept for the colour coordinates and contrast; for example 12.34567 is
        /// stored as 12.346.
        /// </summary>
        private const int Precision = 3;
        /// <summary>
        /// Colour coordinates are null until set; the conversion and preview code reads a null as
        /// 0.
        /// </summary>
        private double? cieL;
        private double? ciea;
        private double? cieb;
        private double? cieC;
        private double? cieh;
        private bool searchByColor;
        private double? contrast;
        /// <summary>
        /// The three tolerances start at 3, so with defaults all three are non-null and
        /// GetDeltaESearchType falls back to plain DeltaE.
        /// </summary>
        private double? deltaE = 3;
        private double? deltaE00 = 3;
        private double? deltaECmc = 3;
        private double? deltaContrast = 3;
        private bool searchByContrast;
        /// <summary>
        /// While true, coordinate setters only store their rounded value and skip the
        /// cross-recalculation, which stops UpdateCieab and UpdateCieCh from re-entering each
        /// other.
        /// </summary>
        private bool updating;
        private string name;
        private string id;

        private DateTime? modificationDateBefore;
        private bool modificationDateBeforeChecked;
        private DateTime? modificationDateAfter;
        private bool modificationDateAfterChecked;

        private string colorPreview = string.Empty;
        private bool sampleStatusExpired;
        private bool sampleStatusArchived;
        private bool sampleStatusHistorized;
        private bool recipeTypeProduced;
        private bool recipeTypeInProduction;
        /// <summary>
        /// Only recomputed by UpdateNumFilter when one of the counted setters runs, so it reads 0
        /// after construction even though several search-by flags default to true.
        /// </summary>
        private int numFilters;
        private Guid? colorantSetOid;
        private bool searchByColorantSetOid;

        [DoNotSerializeToUi]
        public Guid? SearchFolderOid;

        [DoNotSerializeToUi]
        public string StandardName;

        [DoNotSerializeToUi]
        public string StandardId;

        [DoNotSerializeToUi]
        public string BrandName;

        [DoNotSerializeToUi]
        public BrandLifeCycleStatusEnum? BrandStatus;

        [DoNotSerializeToUi]
        public JobStatusTypeEnum? ColorQualityJobStatus;

        [DoNotSerializeToUi]
        public Guid? GroupOid;

        [DoNotSerializeToUi]
        public Guid? SubstrateOid;

        [DoNotSerializeToUi]
        public Guid? BrandOid;

        [DoNotSerializeToUi]
        public Guid? SubBrandOid;

        [DoNotSerializeToUi]
        public Guid? SkuOid;

        [DoNotSerializeToUi]
        public DateTime? CreationDateAfter;

        [DoNotSerializeToUi]
        public DateTime? CreationDateBefore;

        private bool searchByFolder;
        private int? maximumResults;

        private List<SearchCustomProperty> properties = [] ;
        private bool nameChecked = true;
        private bool idChecked = true;
        private bool filterVisible = true;
        /// <summary>
        /// Six criteria start enabled: name, id, guid, custom properties, sample status and recipe
        /// type; with these defaults untouched, setting SearchByColor to true on a fresh filter
        /// makes NumFilters 7.
        /// </summary>
        private bool searchByName = true;
        private bool searchById = true;
        private bool searchByGuid = true;
        private bool searchByCustomProperties = true;
        private bool searchBySampleStatus = true;
        private bool sampleStatusUndefined = true;
        private bool sampleStatusDevelopment = true;
        private bool sampleStatusApproved = true;
        private bool searchByRecipeType = true;
        private bool recipeTypeMaster = true;
        private bool recipeTypeDevelopment = true;
        private bool includeSubfolder = true;

        [DoNotSerializeToUi]
        public bool? ExcludeSamplesInRecipes { get; set; }

        /// <summary>
        /// Copies all five coordinates from an already computed LabCh value, so no conversion
        /// happens here.
        /// </summary>
        public void SetLabCh(IColorCoordLabCh labCh)
        {
            SetLabCh(labCh.L, labCh.a, labCh.b, labCh.C, labCh.h);
        }

        /// <summary>
        /// Derives C and h from the given L, a, b (nulls become 0) and stores the full set through
        /// the LabCh overload.
        /// </summary>
        public void SetLab(double? newL, double? newa, double? newb)
        {
            SetLabCh(ColorCoordinateCalculator.LabChFromLab(newL ?? 0, newa ?? 0, newb ?? 0));
        }

        /// <summary>
        /// Derives a and b from L, C, h (nulls become 0) before storing all five.
        /// </summary>
        public void SetLCh(double? newL, double? newC, double? newh)
        {
            SetLabCh(ColorCoordinateCalculator.LabChFromLCh(newL ?? 0, newC ?? 0, newh ?? 0));
        }

        /// <summary>
        /// Nulls become 0 so every coordinate ends up non-null, which later lets the property
        /// setters' recalculation run, since they require both old and new value to be present.
        /// </summary>
        public void SetLabCh(double? newL, double? newa, double? newb, double? newC, double? newh)
        {
            SetLabCh(newL ?? 0, newa ?? 0, newb ?? 0, newC ?? 0, newh ?? 0);
        }

        /// <summary>
        /// Writes the backing fields directly, bypassing the property setters, so no recalculation
        /// cascade runs; each value is rounded to Precision and all five change events are raised
        /// before the preview is rebuilt.
        /// </summary>
        public void SetLabCh(double newL, double newa, double newb, double newC, double newh)
        {
            cieL = Round(newL, Precision);
            ciea = Round(newa, Precision);
            cieb = Round(newb, Precision);
            cieC = Round(newC, Precision);
            cieh = Round(newh, Precision);

            OnPropertyChanged(nameof(CieL));
            OnPropertyChanged(nameof(Ciea));
            OnPropertyChanged(nameof(Cieb));
            OnPropertyChanged(nameof(CieC));
            OnPropertyChanged(nameof(Cieh));
            UpdateColorPreview();
        }

        public double? CieL
        {
            get => cieL;
            set
            {
                var oldValue = cieL;
                SetValueWithRounding(ref cieL, value, Precision);
                // Recalculation needs both the old and the new value non-null and different, with
                // updating false, so the first assignment from null, clearing to null and
                // re-entering an unchanged value only store the value.
                if (!updating && value != null && oldValue != null && oldValue.Value.NotEqual(value.Value))
                {
                    UpdateCieL();
                    UpdateColorPreview();
                }
            }
        }

        public double? Ciea
        {
            get => ciea;
            set
            {
                var oldValue = ciea;
                SetValueWithRounding(ref ciea, value, Precision);
                if (!updating && value != null && oldValue != null && oldValue.Value.NotEqual(value.Value))
                {
                    // Changing a or b recomputes C and h from the current L, a and b.
                    UpdateCieab();
                    UpdateColorPreview();
                }
            }
        }

        public double? Cieb
        {
            get => cieb;
            set
            {
                var oldValue = cieb;
                SetValueWithRounding(ref cieb, value, Precision);
                if (!updating && value != null && oldValue != null && oldValue.Value.NotEqual(value.Value))
                {
                    UpdateCieab();
                    UpdateColorPreview();
                }
            }
        }

        public double? CieC
        {
            get => cieC;
            set
            {
                var oldValue = cieC;
                SetValueWithRounding(ref cieC, value, Precision);
                // No explicit preview refresh is needed here: UpdateCieCh ends in SetLabCh, which
                // rebuilds it.
                if (!updating && value != null && oldValue != null && oldValue.Value.NotEqual(value.Value))
                    UpdateCieCh();
            }
        }

        public double? Cieh
        {
            get => cieh;
            set
            {
                var oldValue = cieh;
                SetValueWithRounding(ref cieh, value, Precision);
                if (!updating && value != null && oldValue != null && oldValue.Value.NotEqual(value.Value))
                    UpdateCieCh();
            }
        }

        public double? DeltaE
        {
            get => deltaE;
            set
            {
                // Tolerances above 20 are clamped with a warning, e.g. 25 is stored as 20; null
                // and values up to 20, including negatives, pass unchanged.
                if (value != null && value > 20)
                {
                    Log.Warn("Value for DeltaE was above 20 not supported. Value for DeltaE will be cut down to 20.");
                    value = 20;
                }
                SetValue(ref deltaE, value);
            }
        }

        public double? DeltaE00
        {
            get => deltaE00;
            set
            {
                if (value != null && value > 20)
                {
                    Log.Warn("Value for DeltaE2000 was above 20 not supported. Value for DeltaE2000 will be cut down to 20.");
                    value = 20;
                }
                SetValue(ref deltaE00, value);
            }
        }

        public double? DeltaECmc
        {
            get => deltaECmc;
            set
            {
                if (value != null && value > 20)
                {
                    Log.Warn("Value for DeltaECmc was above 20 not supported. Value for DeltaECmc will be cut down to 20.");
                    value = 20;
                }
                SetValue(ref deltaECmc, value);
            }
        }

        public bool SearchByColor
        {
            get => searchByColor;
            set
            {
                SetValue(ref searchByColor, value);
                // Every counted search-by setter recomputes the active-criteria count after
                // storing its flag.
                UpdateNumFilter();
            }
        }

        public double? Contrast
        {
            get => contrast;
            // Rounded like the colour coordinates, while DeltaContrast is stored as given.
            set => SetValueWithRounding(ref contrast, value, Precision);
        }

        public double? DeltaContrast
        {
            get => deltaContrast;
            set => SetValue(ref deltaContrast, value);
        }

        public bool SearchByContrast
        {
            get => searchByContrast;
            set
            {
                SetValue(ref searchByContrast, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// Public switch over the same flag the update methods use; while a caller leaves it true,
        /// coordinate setters store rounded values without recalculating or refreshing the preview.
        /// </summary>
        public bool Updating
        {
            get => updating;
            set => updating = value;
        }

        /// <summary>
        /// Converts the current Lab to LCh, writes C and h with the cascade suppressed, then
        /// SetCieNullToZero re-stores all five (rounding, change events, preview) before the flag
        /// is cleared.
        /// </summary>
        private void UpdateCieab()
        {
            var labCh = ColorCoordinateCalculator.LabChFromLab(cieL ?? 0, ciea ?? 0, cieb ?? 0);
            // Must be set before writing C and h, otherwise their setters would call UpdateCieCh
            // and recompute a and b from the just-derived values.
            updating = true;
            CieC = labCh.C;
            Cieh = labCh.h;
            SetCieNullToZero();
            updating = false;
        }

        /// <summary>
        /// Mirror of UpdateCieab: derives a and b from L, C and h and writes them with the cascade
        /// suppressed.
        /// </summary>
        private void UpdateCieCh()
        {
            var labCh = ColorCoordinateCalculator.LabChFromLCh(cieL ?? 0, cieC ?? 0, cieh ?? 0);
            updating = true;
            Ciea = labCh.a;
            Cieb = labCh.b;
            SetCieNullToZero();
            updating = false;
        }

        /// <summary>
        /// Recalculates no other coordinate; it only replaces null coordinates with 0, re-raises
        /// their change events and refreshes the preview.
        /// </summary>
        private void UpdateCieL()
        {
            updating = true;
            SetCieNullToZero();
            updating = false;
        }

        /// <summary>
        /// Turns any null coordinate into 0 and republishes all five through SetLabCh, which also
        /// rounds them and rebuilds the preview.
        /// </summary>
        private void SetCieNullToZero()
        {
            SetLabCh(CieL ?? 0, Ciea ?? 0, Cieb ?? 0, CieC ?? 0, Cieh ?? 0);
        }

        /// <summary>
        /// Rounds non-null input to the given decimals and passes null through; CallerMemberName
        /// supplies the calling property's name so SetValue reports the right property.
        /// </summary>
        private void SetValueWithRounding(ref double? d, double? value, int precision,
            [CallerMemberName] string propertyName = null)
        {
            double? newVal = value;
            if (value != null)
            {
                newVal = Round(value.Value, precision);
            }

            SetValue(ref d, newVal, propertyName);
        }

        /// <summary>
        /// AwayFromZero rounds exact midpoints outward, e.g. 2.5 at zero decimals becomes 3 and
        /// -2.5 becomes -3, where the default banker's rounding would give 2 and -2.
        /// </summary>
        private static double Round(double value, int precision)
        {
            return Math.Round(value, precision, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Builds the preview from the stored L, a, b only (nulls as 0): Lab to LabCh, then to XYZ
        /// against the white point of the global light, then to standard RGB, and finally to the
        /// string the calculator produces for that RGB.
        /// </summary>
        public void UpdateColorPreview()
        {
            IColorCoordLabCh colorCoordLabCh =
                ColorCoordinateCalculator.LabChFromLab(cieL ?? 0, ciea ?? 0, cieb ?? 0);
            // The global illuminant and observer for a 36-value spectrum, as the calculator uses
            // for Lab values; the bandpass state does not matter for a Lab colour.
            var light = ColorCoordinateCalculator.GetGlobalLight(36, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown);
            var whitePoint = ColorCoordinateCalculator.GetWhitePoint(light);
            var xyz = ColorCoordinateCalculator.XYZxyFromLabCh(colorCoordLabCh, whitePoint);
            var rgb = ColorCoordinateCalculator.StandardRGBFromXYZ(xyz, whitePoint);
            ColorPreview = ColorCoordinateCalculator.ColorPreview(rgb);
        }


        /// <summary>
        /// The public setter lets callers overwrite the preview without touching coordinates;
        /// UpdateColorPreview replaces it whenever SetLabCh or a cascading coordinate setter runs.
        /// </summary>
        public string ColorPreview
        {
            get => colorPreview;
            set => SetValue(ref colorPreview, value);
        }

        /// <summary>
        /// Excluded from UI serialisation; the setter swaps the whole list without any change
        /// event.
        /// </summary>
        [DoNotSerializeToUi]
        public List<SearchCustomProperty> Properties
        {
            get => properties;
            set => properties = value;
        }

        public string Name
        {
            get => name;
            set => SetValue(ref name, value);
        }

        public bool NameChecked
        {
            get => nameChecked;
            set
            {
                SetValue(ref nameChecked, value);
                SetVisibility();
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// Unlike the Name text criterion, changing Id also re-evaluates FilterVisible and the
        /// criteria count.
        /// </summary>
        public string Id
        {
            get => id;
            set
            {
                SetValue(ref id, value);
                SetVisibility();
                UpdateNumFilter();
            }
        }

        public bool IdChecked
        {
            get => idChecked;
            set
            {
                SetValue(ref idChecked, value);
                UpdateNumFilter();
            }
        }

        public DateTime? ModificationDateBefore
        {
            get => modificationDateBefore;
            set => SetValue(ref modificationDateBefore, value);
        }

        public bool ModificationDateBeforeChecked
        {
            get => modificationDateBeforeChecked;
            set
            {
                SetValue(ref modificationDateBeforeChecked, value);
                SetVisibility();
                UpdateNumFilter();
            }
        }

        public DateTime? ModificationDateAfter
        {
            get => modificationDateAfter;
            set => SetValue(ref modificationDateAfter, value);
        }

        public bool ModificationDateAfterChecked
        {
            get => modificationDateAfterChecked;
            set
            {
                SetValue(ref modificationDateAfterChecked, value);
                SetVisibility();
                UpdateNumFilter();
            }
        }

        public bool FilterVisible
        {
            get => filterVisible;
            set => SetValue(ref filterVisible, value);
        }

        /// <summary>
        /// The filter panel stays visible while any of the name, id or modification-date checkboxes
        /// is ticked; it is called from the NameChecked, Id and both date-checkbox setters.
        /// </summary>
        private void SetVisibility()
        {
            FilterVisible =
                (NameChecked || IdChecked || ModificationDateAfterChecked || ModificationDateBeforeChecked);
        }

        public bool SearchByName
        {
            get => searchByName;
            set
            {
                SetValue(ref searchByName, value);
                UpdateNumFilter();
            }
        }

        public bool SearchById
        {
            get => searchById;
            set
            {
                SetValue(ref searchById, value);
                UpdateNumFilter();
            }
        }

        public bool SearchByGuid
        {
            get => searchByGuid;
            set
            {
                SetValue(ref searchByGuid, value);
                UpdateNumFilter();
            }
        }

        public bool SearchByCustomProperties
        {
            get => searchByCustomProperties;
            set
            {
                SetValue(ref searchByCustomProperties, value);
                UpdateNumFilter();
            }
        }

        public bool SearchBySampleStatus
        {
            get => searchBySampleStatus;
            set
            {
                SetValue(ref searchBySampleStatus, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// Individual status choices do not affect NumFilters; only SearchBySampleStatus is
        /// counted.
        /// </summary>
        public bool SampleStatusUndefined
        {
            get => sampleStatusUndefined;
            set => SetValue(ref sampleStatusUndefined, value);
        }

        public bool SampleStatusDevelopment
        {
            get => sampleStatusDevelopment;
            set => SetValue(ref sampleStatusDevelopment, value);
        }

        public bool SampleStatusApproved
        {
            get => sampleStatusApproved;
            set => SetValue(ref sampleStatusApproved, value);
        }

        public bool SampleStatusExpired
        {
            get => sampleStatusExpired;
            set => SetValue(ref sampleStatusExpired, value);
        }

        public bool SampleStatusArchived
        {
            get => sampleStatusArchived;
            set => SetValue(ref sampleStatusArchived, value);
        }

        public bool SampleStatusHistorized
        {
            get => sampleStatusHistorized;
            set => SetValue(ref sampleStatusHistorized, value);
        }

        public bool SearchByRecipeType
        {
            get => searchByRecipeType;
            set
            {
                SetValue(ref searchByRecipeType, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// Like the status choices, the recipe-type choices are not counted in NumFilters.
        /// </summary>
        public bool RecipeTypeMaster
        {
            get => recipeTypeMaster;
            set => SetValue(ref recipeTypeMaster, value);
        }

        public bool RecipeTypeProduced
        {
            get => recipeTypeProduced;
            set => SetValue(ref recipeTypeProduced, value);
        }

        public bool RecipeTypeDevelopment
        {
            get => recipeTypeDevelopment;
            set => SetValue(ref recipeTypeDevelopment, value);
        }

        public bool RecipeTypeInProduction
        {
            get => recipeTypeInProduction;
            set => SetValue(ref recipeTypeInProduction, value);
        }

        /// <summary>
        /// Read-only from outside; UpdateNumFilter is its only writer.
        /// </summary>
        public int NumFilters
        {
            get => numFilters;
            private set => SetValue(ref numFilters, value);
        }

        public Guid? ColorantSetOid
        {
            get => colorantSetOid;
            set => SetValue(ref colorantSetOid, value);
        }

        public bool SearchByColorantSetOid
        {
            get => searchByColorantSetOid;
            set
            {
                SetValue(ref searchByColorantSetOid, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// Backed by the includeSubfolder field, which defaults to true.
        /// </summary>
        public bool IncludeSubfolders
        {
            get => includeSubfolder;
            set => SetValue(ref includeSubfolder, value);
        }

        public bool SearchByFolder
        {
            get => searchByFolder;
            set
            {
                SetValue(ref searchByFolder, value);
                UpdateNumFilter();
            }
        }

        public int? MaximumResults
        {
            get => maximumResults;
            set => SetValue(ref maximumResults, value);
        }

        /// <summary>
        /// Counts twelve flags, ten search-by switches plus the two modification-date checkboxes;
        /// NameChecked and IdChecked trigger a recount but are not counted themselves. Example:
        /// with only SearchByName and SearchByColor on, NumFilters becomes 2.
        /// </summary>
        private void UpdateNumFilter()
        {
            int checkedCount = 0;
            if (SearchByName)
            {
                checkedCount++;
            }

            if (SearchById)
            {
                checkedCount++;
            }

            if (SearchByGuid)
            {
                checkedCount++;
            }

            if (ModificationDateAfterChecked)
            {
                checkedCount++;
            }

            if (ModificationDateBeforeChecked)
            {
                checkedCount++;
            }

            if (SearchByColor)
            {
                checkedCount++;
            }

            if (SearchByContrast)
            {
                checkedCount++;
            }

            if (SearchBySampleStatus)
            {
                checkedCount++;
            }

            if (SearchByRecipeType)
            {
                checkedCount++;
            }

            if (SearchByColorantSetOid)
            {
                checkedCount++;
            }

            if (SearchByFolder)
            {
                checkedCount++;
            }

            if (SearchByCustomProperties)
            {
                checkedCount++;
            }

            NumFilters = checkedCount;
        }

        /// <summary>
        /// Clears criteria to an empty state: all counted flags end false, so NumFilters ends at 0,
        /// and the colour coordinates and tolerances become null; assigning null to the coordinates
        /// triggers no recalculation because the setters require a non-null new value.
        /// </summary>
        public void Reset()
        {
            Name = null;
            Id = null;
            SearchByName = false;
            SearchById = false;
            SearchByGuid = false;
            ModificationDateAfterChecked = false;
            ModificationDateBeforeChecked = false;
            SearchByColor = false;
            SearchByContrast = false;
            SearchBySampleStatus = false;
            SearchByCustomProperties = false;
            SearchByColorantSetOid = false;
            SearchByFolder = false;
            CieL = null;
            Ciea = null;
            Cieb = null;
            CieC = null;
            Cieh = null;
            DeltaE = null;
            DeltaE00 = null;
            DeltaECmc = null;
            DeltaContrast = null;
            Contrast = null;
            NameChecked = false;
            IdChecked = false;
            SampleStatusUndefined = false;
            SampleStatusDevelopment = false;
            SampleStatusApproved = false;
            SampleStatusExpired = false;
            SampleStatusArchived = false;
            SampleStatusHistorized = false;
            ModificationDateBefore = null;
            ModificationDateAfter = null;
            // Set explicitly even though the checkbox setters above already recomputed it as
            // false.
            FilterVisible = false;
            SearchByRecipeType = false;
            RecipeTypeMaster = false;
            RecipeTypeDevelopment = false;
            RecipeTypeProduced = false;
            RecipeTypeInProduction = false;
            ColorantSetOid = null;
            IncludeSubfolders = false;
            // Of the public fields marked DoNotSerializeToUi, only ColorQualityJobStatus is
            // cleared here; the folder, brand, standard, substrate, SKU and creation-date fields
            // keep their values.
            ExcludeSamplesInRecipes = null;
            MaximumResults = null;
            ColorQualityJobStatus = null;

            // Custom properties stay in the list but are all unchecked.
            foreach (SearchCustomProperty searchCustomProperty in Properties)
            {
                searchCustomProperty.IsChecked = false;
            }
        }

        /// <summary>
        /// Ticks the flag matching status and clears the other five; a status matching none of the
        /// six leaves all false.
        /// </summary>
        public void SetSampleStatus(SampleLifeCycleStatus status)
        {
            SampleStatusUndefined = status == SampleLifeCycleStatus.Undefined;
            SampleStatusDevelopment = status == SampleLifeCycleStatus.Development;
            SampleStatusApproved = status == SampleLifeCycleStatus.Approved;
            SampleStatusExpired = status == SampleLifeCycleStatus.Expired;
            SampleStatusArchived = status == SampleLifeCycleStatus.Archived;
            SampleStatusHistorized = status == SampleLifeCycleStatus.Historized;
        }

        /// <summary>
        /// Returns a tolerance type only when it is the single non-null one; with none or several
        /// set, e.g. the defaults where all three are 3, it falls back to DeltaE.
        /// </summary>
        public DeltaESearchType GetDeltaESearchType()
        {
            if (IsDeltaE && !IsDeltaE00 && !IsDeltaECmc)
            {
                return DeltaESearchType.DeltaE;
            }

            if (!IsDeltaE && IsDeltaE00 && !IsDeltaECmc)
            {
                return DeltaESearchType.DeltaE00;
            }

            if (!IsDeltaE && !IsDeltaE00 && IsDeltaECmc)
            {
                return DeltaESearchType.DeltaECmc;
            }

            return DeltaESearchType.DeltaE;
        }

        private bool IsDeltaE => DeltaE != null;
        private bool IsDeltaE00 => DeltaE00 != null;
        private bool IsDeltaECmc => DeltaECmc != null;
    }
}
