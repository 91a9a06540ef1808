/*
 * Edits the formulation and calculation settings of a job through bound properties. Each settable
 * property keeps its own backing field. Once SetData has supplied a FormulationParameters and a
 * CalculationParameters object, each change also goes straight to the matching member of those
 * objects, which are edited in place, and GetData hands the same instances back. SetData must run
 * before any edit can reach the objects; until then the defaults from InitDefaultValues live only
 * in the fields. Update copies the stored values into the properties and raises change notices for
 * the computed ones. A change of viscosity unit converts the value through IViscosityService and
 * reports warnings and errors as toasts.
 */
using System;
using System.Collections.Generic;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Widgets.Formulation.ViewModels
{
	public class FormulationViewModel : ColibriViewModel
	{
		private readonly IColibriLoggerSingleton logger;
		private readonly IViscosityService viscosityService;
		private readonly IObjectFactory objectFactory;
		/// <summary>
		/// Built in the constructor around ProgressInfoHandler and passed to viscosity conversions;
		/// Progress&lt;T&gt; posts each report to the synchronization context captured when it was
		/// created, or to the thread pool if there was none.
		/// </summary>
		private readonly IProgress<ProgressInformation> progress;

		/// <summary>
		/// Backing fields for the bound properties; each holds the value shown in the view, and the
		/// setters keep it in step with the parameter objects.
		/// </summary>
		private double amount;
		private bool showPercentage;
		private int numDigitsConcentration;
		private int numDigitsFormulation;
		private double viscosityInUserUnits;
		/// <summary>
		/// Starts at the same default that InitDefaultValues assigns again.
		/// </summary>
		private VISCOSITY_UNIT viscosityUnit = Constants.DefaultViscosityUnit;
		private bool useThicknessDefinition;
		private double inkFilmThickness;
		private BatchCorrectionMode batchCorrectionModeEnum;
		private BATCH_ADDITION_TYPE batchAdditionTypeEnum;
		private bool allowAdditionalPigmentInCorrection;
		private bool batchCorrAllowLeftovers;
		private FORMULATION_TYPE formulationType;
		private INK_DISPLAY_TYPE inkDisplayTypeEnum;
		private double batchAdditionLimit;
		private double batchAdditionDeltaE;
		private WeightMode.WeightModeEnum weightModeEnum;
		private WeightMode currentWeightMode;
		private bool useTintStrength;
		private bool disableContrastOptimization;
		private double targetContrast;
		private double contrastLowerLimit;
		private double contrastUpperLimit;
		private bool isVolumeCase;
		private bool showCostPerUnit;
		private bool showProductionCost;
		private bool showNormalizedProductionCost;
		private bool showFormulationWithoutUnits;
		private bool showFormulationInUnits;
		private bool showSolids;
		private bool showIngredientCost;
		private bool showIngredientCostAbsolute;
		private bool showIngredientCostNormalizedAbsolute;
		private bool showIngredientConcentration;
		private bool showIngredientBinderConc;

		public FormulationViewModel(
			IColibriLoggerSingleton logger,
			IViscosityService viscosityService,
			IObjectFactory objectFactory)
		{
			this.logger = logger;
			this.viscosityService = viscosityService;
			this.objectFactory = objectFactory;
			WatchPropertyChanges = true;
			// Runs while CalculationParameters and FormulationParameters are still null, so every
			// setter stops after storing its field; for this reason the ViscosityUnit setter never
			// reaches the conversion that needs progress, which is only assigned afterwards.
			InitDefaultValues();
			progress =
				new Progress<ProgressInformation>(ProgressInfoHandler);
		}

		public double Amount
		{
			get => amount;
			set
			{
				SetValue(ref amount, value);
				// Hands the new amount to SetAllAmounts; the null-conditional skips this until
				// SetData has run.
				FormulationParameters?.SetAllAmounts(amount);
			}
		}

		public bool ShowPercentage
		{
			get => showPercentage;
			set
			{
				// Pattern shared by most setters below: store the field through SetValue, then
				// copy the value onto the matching member only if the parameter objects exist.
				SetValue(ref showPercentage, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.ShowPercentage = showPercentage;
			}
		}

		public int NumDigitsConcentration
		{
			get => numDigitsConcentration;
			set
			{
				SetValue(ref numDigitsConcentration, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.NoDigitsConcentration = numDigitsConcentration;
			}
		}

		public int NumDigitsFormulation
		{
			get => numDigitsFormulation;
			set
			{
				SetValue(ref numDigitsFormulation, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.NoDigitsFormulation = numDigitsFormulation;
			}
		}

		/// <summary>
		/// False when no FormulationParameters are set or no ink display type is found; because the
		/// value is computed, the view only sees it change when a notice for it is raised, as
		/// Update does.
		/// </summary>
		public bool IsViscosityOn => FormulationParameters?.GetInkDisplayTypeSafeOrDefault()?.HasViscosity ?? false;

		public double ViscosityInUserUnits
		{
			get => viscosityInUserUnits;
			set
			{
				SetValue(ref viscosityInUserUnits, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.Viscosity = viscosityInUserUnits;
			}
		}

		public VISCOSITY_UNIT ViscosityUnit
		{
			get => viscosityUnit;
			set
			{
				SetValue(ref viscosityUnit, value);
				if (FormulationParameters == null)
					return;

				// The old unit and value are read before the unit is overwritten, because the
				// conversion needs the source unit.
				var currentUnit = FormulationParameters.GetViscosityUnitOrDefault();
				var currentViscosity = FormulationParameters.GetViscosityOrDefault();

				FormulationParameters.ViscosityUnit = viscosityUnit;

				// The same unit means there is nothing to convert; Update takes this path because
				// it sets the unit read from the parameters themselves.
				if (currentUnit == viscosityUnit)
					return;

				// Converts the stored value from the old unit to the new one; warnings and errors
				// raised by the conversion come back through progress and are shown as toasts.
				var newViscosity = viscosityService.ConvertViscosityUnit(currentViscosity, currentUnit, viscosityUnit, progress);

				// Assigning through the property rather than the field also writes the converted
				// value to FormulationParameters.Viscosity.
				ViscosityInUserUnits = newViscosity;
			}
		}

		public IReadOnlyCollection<ViscosityUnitObject> AllViscosityUnitObjects => ViscosityUnitObject.AllViscosityUnitObjects;

		public bool UseThicknessDefinition
		{
			get => useThicknessDefinition;
			set
			{
				SetValue(ref useThicknessDefinition, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.UseThicknessDefinition = useThicknessDefinition;
			}
		}

		public double InkFilmThickness
		{
			get => inkFilmThickness;
			set
			{
				SetValue(ref inkFilmThickness, value);
				if (FormulationParameters == null)
					return;

				// The view's ink film thickness is stored as ThicknessDefinitionRelativeThickness.
				FormulationParameters.ThicknessDefinitionRelativeThickness = inkFilmThickness;
			}
		}

		public BatchCorrectionMode BatchCorrectionModeEnum
		{
			get => batchCorrectionModeEnum;
			set
			{
				SetValue(ref batchCorrectionModeEnum, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.BatchCalculationMode = value;
				// The two flags below are derived from BatchCorrectionModeEnum, so their change
				// notices are raised here; before SetData the early return skips them.
				OnPropertyChanged(nameof(LimitBatchAdditionAllowed));
				OnPropertyChanged(nameof(IsAdditionMode));
			}
		}

		/// <summary>
		/// Each read asks the object factory for an IUserState and filters the modes by that user's
		/// principal, so the list follows the current user's permissions.
		/// </summary>
		public IReadOnlyCollection<BatchCorrectionModeTypeSafe> AllBatchCorrectionModes =>
			BatchCorrectionModeTypeSafe.GetAllBatchCorrectionModeTypesDependingOnPermission(objectFactory.Create<IUserState>().Principal);

		/// <summary>
		/// Both flags map the local field through FromEnumOrDefault, so they change whenever
		/// BatchCorrectionModeEnum changes.
		/// </summary>
		public bool LimitBatchAdditionAllowed => BatchCorrectionModeTypeSafe.FromEnumOrDefault(BatchCorrectionModeEnum).LimitBatchAdditionAllowed;
		public bool IsAdditionMode => BatchCorrectionModeTypeSafe.FromEnumOrDefault(BatchCorrectionModeEnum).IsAdditionMode;

		public BATCH_ADDITION_TYPE BatchAdditionTypeEnum
		{
			get => batchAdditionTypeEnum;
			set
			{
				SetValue(ref batchAdditionTypeEnum, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.BatchAdditionType = value;
			}
		}

		public IReadOnlyCollection<BatchAdditionTypeSafe> AllBatchAdditionTypes =>
			BatchAdditionTypeSafe.AllBatchAdditionTypes();

		/// <summary>
		/// For consistency with web-app since there the enum can be used directly
		/// </summary>
		public BATCH_ADDITION_TYPE BatchAdditionTypeLimitPercent => BATCH_ADDITION_TYPE.LIMIT_PERCENT;

		/// <summary>
		/// For consistency with web-app since there the enum can be used directly
		/// </summary>
		public BATCH_ADDITION_TYPE BatchAdditionTypeLimitDeltaE => BATCH_ADDITION_TYPE.LIMIT_DELTA_E;

		public bool AllowAdditionalPigmentInCorrection
		{
			get => allowAdditionalPigmentInCorrection;
			set
			{
				SetValue(ref allowAdditionalPigmentInCorrection, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.AllowAdditionalPigmentInCorrection = allowAdditionalPigmentInCorrection;
			}
		}

		public bool BatchCorrAllowLeftovers
		{
			get => batchCorrAllowLeftovers;
			set
			{
				SetValue(ref batchCorrAllowLeftovers, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.BatchCorrAllowLeftovers = batchCorrAllowLeftovers;
			}
		}

		public FORMULATION_TYPE FormulationTypeEnum
		{
			get => formulationType;
			set
			{
				SetValue(ref formulationType, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.FormulationType = value;
				// IsVolumeCase is derived from the type read back from FormulationParameters, not
				// from value, so it only changes once SetData has supplied the parameters and
				// stays false until then.
				IsVolumeCase = FormulationTypeSafe.FromEnumOrDefault(FormulationParameters.GetFormulationTypeOrDefault()).IsVolumeCase;
			}
		}

		public FormulationTypeSafe[] AllFormulationTypesForInks => FormulationTypeSafe.AllFormulationTypesForInks();
		public FormulationTypeSafe[] AllFormulationTypesForPaintsAndCoatings => FormulationTypeSafe.AllFormulationTypesForPaintsAndCoatings();
		public FormulationTypeSafe[] AllFormulationTypesForPlastics => FormulationTypeSafe.AllFormulationTypesForPlastics();

		public INK_DISPLAY_TYPE InkDisplayTypeEnum
		{
			get => inkDisplayTypeEnum;
			set
			{
				SetValue(ref inkDisplayTypeEnum, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.InkDisplayType = value;
			}
		}

		public IReadOnlyCollection<InkDisplayTypeSafe> AllInkDisplayTypes => InkDisplayTypeSafe.AllInkDisplayTypes();

		public double BatchAdditionLimit
		{
			get => batchAdditionLimit;
			set
			{
				SetValue(ref batchAdditionLimit, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.BatchAdditionLimit = value;
			}
		}

		public double BatchAdditionDeltaE
		{
			get => batchAdditionDeltaE;
			set
			{
				SetValue(ref batchAdditionDeltaE, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.BatchAdditionDeltaE = value;
			}
		}

		public WeightMode.WeightModeEnum WeightModeEnum
		{
			get => weightModeEnum;
			set
			{
				SetValue(ref weightModeEnum, value);
				if (FormulationParameters == null)
					return;

				// Converts the enum to its WeightMode object, which is what FormulationParameters
				// stores and what CurrentWeightMode exposes; before SetData, CurrentWeightMode is
				// not updated.
				var weightMode = WeightMode.GetFromEnumOrDefault(weightModeEnum);
				FormulationParameters.SetWeightMode(weightMode);
				CurrentWeightMode = weightMode;
			}
		}

		public WeightMode CurrentWeightMode
		{
			get => currentWeightMode;
			// Only the WeightModeEnum setter writes this, so once parameters are present it
			// matches that enum.
			private set => SetValue(ref currentWeightMode, value);
		}

		/// <summary>
		/// Depends on Industry, which depends on SubIndustry, so Update raises its change notice
		/// after SetData.
		/// </summary>
		public IReadOnlyCollection<WeightMode> AvailableWeightModes => WeightMode.WeightModesForIndustry(Industry);

		public bool UseTintStrength
		{
			get => useTintStrength;
			set
			{
				SetValue(ref useTintStrength, value);
				if (FormulationParameters == null)
					return;

				FormulationParameters.UseTintStrength = useTintStrength;
			}
		}

		public bool DisableContrastOptimization
		{
			get => disableContrastOptimization;
			set
			{
				SetValue(ref disableContrastOptimization, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.DisableContrastOptimization = disableContrastOptimization;
			}
		}

		public double TargetContrast
		{
			get => targetContrast;
			set
			{
				SetValue(ref targetContrast, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.TargetContrast = targetContrast;
			}
		}

		public double ContrastLowerLimit
		{
			get => contrastLowerLimit;
			set
			{
				SetValue(ref contrastLowerLimit, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ContrastLowerLimit = contrastLowerLimit;
			}
		}

		public double ContrastUpperLimit
		{
			get => contrastUpperLimit;
			set
			{
				SetValue(ref contrastUpperLimit, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ContrastUpperLimit = contrastUpperLimit;
			}
		}

		/// <summary>
		/// Falls back to PaintsCoatings when no SubIndustry has been set, which is the case before
		/// SetData.
		/// </summary>
		public IndustryTypeSafe Industry => SubIndustry?.Industry() ?? IndustryTypeSafe.PaintsCoatings;

		/// <summary>
		/// Fixed guid of each industry, read from the type-safe industry instances.
		/// </summary>
		public Guid InksGuid => IndustryTypeSafe.Inks.IndustryGuid;
		public Guid PaintsCoatingsGuid => IndustryTypeSafe.PaintsCoatings.IndustryGuid;
		public Guid PlasticsGuid => IndustryTypeSafe.Plastics.IndustryGuid;

		public bool IsVolumeCase
		{
			get => isVolumeCase;
			// Only the FormulationTypeEnum setter writes this.
			private set => SetValue(ref isVolumeCase, value);
		}

		public bool ShowCostPerUnit
		{
			get => showCostPerUnit;
			set
			{
				SetValue(ref showCostPerUnit, value);
				if (CalculationParameters == null)
					return;

				// ShowCostPerUnit is stored as ShowFormulationCost, and the next two properties
				// map to ShowAbsoluteCost and ShowNormalizedAbsoluteCost; the names in the view
				// and the stored names differ.
				CalculationParameters.ShowFormulationCost = showCostPerUnit;
			}
		}

		public bool ShowProductionCost
		{
			get => showProductionCost;
			set
			{
				SetValue(ref showProductionCost, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowAbsoluteCost = showProductionCost;
			}
		}

		public bool ShowNormalizedProductionCost
		{
			get => showNormalizedProductionCost;
			set
			{
				SetValue(ref showNormalizedProductionCost, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowNormalizedAbsoluteCost = showNormalizedProductionCost;
			}
		}

		public bool ShowFormulationWithoutUnits
		{
			get => showFormulationWithoutUnits;
			set
			{
				SetValue(ref showFormulationWithoutUnits, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowFormulationWithoutUnits = showFormulationWithoutUnits;
			}
		}

		public bool ShowFormulationInUnits
		{
			get => showFormulationInUnits;
			set
			{
				SetValue(ref showFormulationInUnits, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowFormulationInUnits = showFormulationInUnits;
			}
		}

		public bool ShowSolids
		{
			get => showSolids;
			set
			{
				SetValue(ref showSolids, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowSolids = showSolids;
			}
		}

		public bool ShowIngredientCost
		{
			get => showIngredientCost;
			set
			{
				SetValue(ref showIngredientCost, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowIngredientCost = showIngredientCost;
			}
		}

		public bool ShowIngredientCostAbsolute
		{
			get => showIngredientCostAbsolute;
			set
			{
				SetValue(ref showIngredientCostAbsolute, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowIngredientCostAbsolute = showIngredientCostAbsolute;
			}
		}

		public bool ShowIngredientCostNormalizedAbsolute
		{
			get => showIngredientCostNormalizedAbsolute;
			set
			{
				SetValue(ref showIngredientCostNormalizedAbsolute, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowIngredientCostNormalizedAbsolute = showIngredientCostNormalizedAbsolute;
			}
		}

		public bool ShowIngredientConcentration
		{
			get => showIngredientConcentration;
			set
			{
				SetValue(ref showIngredientConcentration, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowIngredientConcentration = showIngredientConcentration;
			}
		}

		public bool ShowIngredientBinderConc
		{
			get => showIngredientBinderConc;
			set
			{
				SetValue(ref showIngredientBinderConc, value);
				if (CalculationParameters == null)
					return;

				CalculationParameters.ShowIngredientBinderConc = showIngredientBinderConc;
			}
		}

		/// <summary>
		/// Set only inside Update, from the current user's EditCostsAllowed permission, and to
		/// false by InitDefaultValues; as a plain auto-property, changing it raises no change
		/// notice.
		/// </summary>
		public bool EditCostsAllowed { get; private set; }
		
		/// <summary>
		/// These hold the three objects given to SetData and are null until then; the null checks
		/// in the setters guard against that state.
		/// </summary>
		protected CalculationParameters CalculationParameters { get; private set; }
		protected FormulationParameters FormulationParameters { get; private set; }
		protected SubIndustryTypeSafe SubIndustry { get; private set; }

		public void SetData(CalculationParameters calculationParameters,
			FormulationParameters formulationParameters,
			SubIndustryTypeSafe subIndustryTypeSafe)
		{
			// The arguments are checked one at a time, so if a later one is null the earlier
			// properties have already been replaced when the exception is thrown, and Update does
			// not run.
			CalculationParameters = calculationParameters ?? throw new ArgumentNullException(nameof(calculationParameters));
			FormulationParameters = formulationParameters ?? throw new ArgumentNullException(nameof(formulationParameters));
			SubIndustry = subIndustryTypeSafe ?? throw new ArgumentNullException(nameof(subIndustryTypeSafe));

			Update();
		}

		public (CalculationParameters, FormulationParameters, SubIndustryTypeSafe) GetData()
		{
			// Returns the same instances that were passed to SetData, already changed in place by
			// every setter that has run since.
			return (CalculationParameters, FormulationParameters, SubIndustry);
		}

		private void Update()
		{
			// Each assignment runs the full setter, so besides updating the view it writes the
			// same value back onto the parameter objects.
			try
			{
				// Amount goes back through its setter, so the value from GetAmount is handed again
				// to SetAllAmounts.
				Amount = FormulationParameters.GetAmount();
				NumDigitsConcentration = CalculationParameters.NoDigitsConcentration;
				NumDigitsFormulation = CalculationParameters.NoDigitsFormulation;
				ShowPercentage = FormulationParameters.ShowPercentage;
				// Because the unit comes from the parameters themselves, the setter finds no
				// change of unit and converts nothing; the stored value is loaded on the next
				// line.
				ViscosityUnit = FormulationParameters.GetViscosityUnitOrDefault();
				ViscosityInUserUnits = FormulationParameters.GetViscosityOrDefault();
				UseThicknessDefinition = FormulationParameters.UseThicknessDefinition;
				InkFilmThickness = FormulationParameters.ThicknessDefinitionRelativeThickness;
				// Its setter also raises the notices for LimitBatchAdditionAllowed and
				// IsAdditionMode.
				BatchCorrectionModeEnum = FormulationParameters.GetBatchCorrectionModeOrDefault();
				AllowAdditionalPigmentInCorrection = FormulationParameters.AllowAdditionalPigmentInCorrection;
				BatchCorrAllowLeftovers = FormulationParameters.BatchCorrAllowLeftovers;
				// Also recomputes IsVolumeCase.
				FormulationTypeEnum = FormulationParameters.GetFormulationTypeOrDefault();
				BatchAdditionTypeEnum = FormulationParameters.GetBatchAdditionType();
				InkDisplayTypeEnum = FormulationParameters.GetInkDisplayTypeOrDefault();
				BatchAdditionLimit = FormulationParameters.BatchAdditionLimit;
				BatchAdditionDeltaE = FormulationParameters.BatchAdditionDeltaE;
				// Going through WeightModeEnum also refreshes CurrentWeightMode.
				WeightModeEnum = FormulationParameters.GetWeightMode().Enum;
				UseTintStrength = FormulationParameters.UseTintStrength;
				DisableContrastOptimization = CalculationParameters.DisableContrastOptimization;
				TargetContrast = CalculationParameters.TargetContrast;
				ContrastLowerLimit = CalculationParameters.ContrastLowerLimit;
				ContrastUpperLimit = CalculationParameters.ContrastUpperLimit;
				ShowCostPerUnit = CalculationParameters.ShowFormulationCost;
				ShowProductionCost = CalculationParameters.ShowAbsoluteCost;
				ShowNormalizedProductionCost = CalculationParameters.ShowNormalizedAbsoluteCost;
				ShowFormulationWithoutUnits = CalculationParameters.ShowFormulationWithoutUnits;
				ShowFormulationInUnits = CalculationParameters.ShowFormulationInUnits;
				ShowSolids = CalculationParameters.ShowSolids;
				ShowIngredientCost = CalculationParameters.ShowIngredientCost;
				ShowIngredientCostAbsolute = CalculationParameters.ShowIngredientCostAbsolute;
				ShowIngredientCostNormalizedAbsolute = CalculationParameters.ShowIngredientCostNormalizedAbsolute;
				ShowIngredientConcentration = CalculationParameters.ShowIngredientConcentration;
				ShowIngredientBinderConc = CalculationParameters.ShowIngredientBinderConc;
				
				// Computed properties have no setter to raise their notices, so they are raised
				// here once SubIndustry and the ink display type are in place.
				OnPropertyChanged(nameof(Industry));
				OnPropertyChanged(nameof(AvailableWeightModes));
				OnPropertyChanged(nameof(IsViscosityOn));

				// Each call builds a new IUserState from the object factory to read the principal.
				EditCostsAllowed = objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCostsAllowed);
			}
			catch (Exception e)
			{
				// Any failure is logged and reported with a generic error box; properties assigned
				// before the failure keep their new values, and EditCostsAllowed keeps its
				// previous one.
				logger.Error(e);
				RamphastosMessageBox.Show(LiteralsResx.ERROR, "", ObriLin.Core.MessageBox.MessageBoxButtons.Ok, null);
			}
		}

		/// <summary>
		/// Gives every property its starting value; it is called only from the constructor, before
		/// any parameter objects exist, so none of these values reach them.
		/// </summary>
		private void InitDefaultValues()
		{
			Amount = 100;
			NumDigitsConcentration = 4;
			NumDigitsFormulation = 4;
			ShowPercentage = false;
			ViscosityUnit = Constants.DefaultViscosityUnit;
			ViscosityInUserUnits = 60;
			UseThicknessDefinition = false;
			InkFilmThickness = 1;
			BatchCorrectionModeEnum = BatchCorrectionMode.NoBatchCorrection;
			AllowAdditionalPigmentInCorrection = false;
			BatchCorrAllowLeftovers = true;
			FormulationTypeEnum = default;
			BatchAdditionTypeEnum = default;
			InkDisplayTypeEnum = default;
			BatchAdditionLimit = 10;
			BatchAdditionDeltaE = 1;
			WeightModeEnum = WeightMode.WeightOfTotal.Enum;
			UseTintStrength = false;
			DisableContrastOptimization = false;
			ContrastLowerLimit = 0;
			// This backing field is written directly, so unlike the other lines here it makes no
			// SetValue call.
			contrastUpperLimit = 100;
			TargetContrast = 0;
			ShowCostPerUnit = false;
			ShowProductionCost = true;
			ShowNormalizedProductionCost = false;
			ShowFormulationWithoutUnits = true;
			ShowFormulationInUnits = false;
			ShowSolids = true;
			ShowIngredientCost = false;
			ShowIngredientCostAbsolute = false;
			ShowIngredientCostNormalizedAbsolute = false;
			ShowIngredientConcentration = false;
			ShowIngredientBinderConc = false;
			EditCostsAllowed = false;
		}
		
		/// <summary>
		/// Turns viscosity-conversion progress into toasts: warnings and errors each get a toast
		/// with the log entry and status, and every other info type is ignored.
		/// </summary>
		private void ProgressInfoHandler(ProgressInformation progressInformation)
		{
			if (progressInformation.InfoType == ProgressInfoType.Warning)
				CreateToastr(progressInformation.LogEntry, progressInformation.Status, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastWarning, null);
			if (progressInformation.InfoType == ProgressInfoType.Error)
				CreateToastr(progressInformation.LogEntry, progressInformation.Status, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastError, null);
		}
	}
}
