/*
 * Converts the ingredient rows of an ink sample between solid concentrations and several ink
 * amount representations (heavy ink, paste ink, print-ready ink and the displayed formulation), in
 * both directions. The batch path copies Concentration into HeavyInk, applies tint strength, film
 * thickness and viscosity adjustments through the injected services, then derives PrintReadyInk or
 * PasteInk amounts and scales the displayed representation to the requested amount. The solids
 * path reverses this: it brings the displayed representation back to HeavyInk, undoes the
 * adjustments in reverse order and copies HeavyInk into Concentration scaled to 100. Calibration
 * entry points choose between these paths from the input type. The work is done by changing the
 * sample's rows in place, so several steps rely on solvent and technical binder rows having been
 * added or removed beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Computation.Formulation
{
	/// <summary>
	/// Holds no state of its own beyond the injected services, so each call works only on the
	/// sample and parameters it is given.
	/// </summary>
	public class InkFormulationService : IInkFormulationService
	{
		/// <summary>
		/// Protected so derived classes that override CalculateBatchInternal can reuse the same
		/// services.
		/// </summary>
		protected readonly ISubFormulationService SubFormulationService;
		protected readonly IInkFilmThicknessService InkFilmThicknessService;
		private readonly IVolumetricGravimetricService volumetricGravimetricService;
		private readonly IViscosityService viscosityService;
		protected readonly IColibriLoggerSingleton Logger;
		private readonly IFormulationParametersFactory formulationParametersFactory;

		public InkFormulationService(
			ISubFormulationService subFormulationService, 
			IInkFilmThicknessService inkFilmThicknessService, 
			IVolumetricGravimetricService volumetricGravimetricService,
			IColibriLoggerSingleton logger, 
			IViscosityService viscosityService, 
			IFormulationParametersFactory formulationParametersFactory
		) {
			SubFormulationService = subFormulationService;
			InkFilmThicknessService = inkFilmThicknessService;
			this.volumetricGravimetricService = volumetricGravimetricService;
			Logger = logger;
			this.viscosityService = viscosityService;
			this.formulationParametersFactory = formulationParametersFactory;
		}

		/// <summary>
		/// Runs the batch calculation first, because the percentage step reads the amounts it
		/// writes. When percentages are requested, they are computed on the amount type that
		/// matches the ink display type, using the parameter weight.
		/// </summary>
		public void CalculateBatchForSingleSampleForInks(
			IPartialFormulation thisFormulation,
			ISamplePoco sample,
			IFormulationParameters fP,
			bool volumetric,
			IProgress<ProgressInformation>? progress = null
		) {
			CalculateBatchInternal(thisFormulation, sample, fP, volumetric, progress);
			if (fP.GetShowPercentage()) {
				SubFormulationService.CalculatePercentage(
					sample.GetOrderedSolidRecipes(),
					fP.GetWeightOrDefault(),
					AmountType.GetAmountTypeFromInkDisplayType(fP.GetInkDisplayTypeOrDefault()).Enum
				);
			}
		}

		/// <summary>
		/// Turns solid concentrations into ink amounts for the display type. Samples that are an
		/// ink match only have their Formulation amounts copied into the display amount type, and
		/// every later step is skipped.
		/// </summary>
		protected virtual void CalculateBatchInternal(
			IPartialFormulation thisFormulation,
			ISamplePoco sample,
			IFormulationParameters fP,
			bool volumetric,
			IProgress<ProgressInformation>? progress = null
		) {
			var inkDisplayType = fP.GetInkDisplayTypeOrDefault();
			if (sample.IsInkMatch()) {
				var amountType = AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType);
				SubFormulationService.CopyAmountTo(sample.GetOrderedSolidRecipes(), AmountTypeEnum.Formulation, amountType.Enum);
				return;
			}

			// Solvent and technical binder rows are removed so that the Concentration to HeavyInk
			// copy starts from solids only; the later conversions add those rows back where they
			// need them.
			sample.RemoveSolvent();
			sample.RemoveTechnicalBinder();
			SubFormulationService.CopyAmountTo(sample.GetOrderedSolidRecipes(), AmountTypeEnum.Concentration, AmountTypeEnum.HeavyInk);

			if (fP.GetUseTintStrength()) {
				SubFormulationService.ApplyTintStrength(sample.GetOrderedSolidRecipes(), fP, AmountTypeEnum.HeavyInk);
			}
			
			// Resets the transient thickness so the thickness adjustment starts from zero instead
			// of a value left on the sample by an earlier run.
			sample.TransientInkFilmThickness = 0;
			InkFilmThicknessService.AdjustThickness(thisFormulation, sample, fP, AmountTypeEnum.HeavyInk);
			var inkType = InkDisplayTypeSafe.FromEnumOrDefault(inkDisplayType);
			// Viscosity is adjusted for every display type, before the print-ready branch reads
			// the HeavyInk amounts.
			SubFormulationService.AdjustViscosity(thisFormulation, sample, fP, progress);

			// With a valid target viscosity, HeavyInk is first scaled to the requested amount as
			// weight of total, and HeavyInkToPrInk then caps its result at that same amount.
			// Without one, HeavyInk is copied unchanged into PrintReadyInk.
			if (InkDisplayTypeSafe.PrintReadyInk == inkType) {
				var targetViscosity = fP.GetViscosityOrDefault();
				if (IsViscosityValid(targetViscosity)) {
					SubFormulationService.ScaleTo(sample.GetOrderedSolidRecipes(), fP.GetAmount(), WeightMode.WeightOfTotal, AmountTypeEnum.HeavyInk);
					var viscosityUnit = fP.GetViscosityUnitOrDefault();
					HeavyInkToPrInk(
						sample.GetOrderedSolidRecipes(),
						viscosityUnit,
						targetViscosity,
						fP.GetAmount(),
						progress
					);
				} else {
					Logger.Debug("No viscosity information available - no adjustment of solvent.");
					SubFormulationService.CopyAmountTo(sample.GetOrderedSolidRecipes(), AmountTypeEnum.HeavyInk, AmountTypeEnum.PrintReadyInk);
				}

				// Runs in both branches, after the PrintReadyInk amounts exist; HeavyInkToPrInk
				// has already set the solvent row's print-ready amount to zero.
				sample.RemoveSolvent();
			}

			// Only display types that carry a technical binder get paste amounts; this splits part
			// of the HeavyInk amounts into the technical binder row.
			if (inkType.HasTechnicalBinder) {
				HeavyInkToPasteInk(thisFormulation, sample);
			}

			// The final scaling targets the amount type of the display type and uses the caller's
			// weight mode, unlike the fixed weight-of-total scaling in the print-ready branch.
			var amountTypeResult = AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType);
			SubFormulationService.ScaleTo(sample.GetOrderedSolidRecipes(), fP.GetAmount(), fP.GetWeightMode(), amountTypeResult.Enum);

			// Volumetric conversion runs last so that it sees the final scaled amounts.
			if (volumetric) {
				volumetricGravimetricService.FromSolidsToVolumetricContent(sample);
			}
		}

		/// <summary>
		/// Returns false for NaN, infinity, zero, negatives and anything below 1e-7. For example
		/// 0.0 gives false and 25.0 gives true. A false result makes the print-ready branch skip
		/// the logarithmic conversion.
		/// </summary>
		internal static bool IsViscosityValid(double viscosity) => 
			!(double.IsNaN(viscosity) || viscosity < 1e-7 || double.IsInfinity(viscosity));

		/// <summary>
		/// Checks every argument for null, leaves ink-match samples untouched and dispatches on the
		/// calibration input type. HeavyInkInNewSolidConcentration throws NotSupportedException,
		/// and any other value outside the handled cases throws ArgumentOutOfRangeException.
		/// </summary>
		public void CalculateSolidsForSingleCalibrationSampleForInks(
			IPartialFormulation thisFormulation,
			ISamplePoco sample,
			IFormulationParameters formulationParameters,
			InkCalibrationSampleInputType inkCalibrationSampleInputType,
			IProgress<ProgressInformation>? progress = null
		) {
			Check.ArgumentNullCheck(thisFormulation, nameof(thisFormulation), nameof(CalculateSolidsForSingleCalibrationSampleForInks));
			Check.ArgumentNullCheck(sample, nameof(sample), nameof(CalculateSolidsForSingleCalibrationSampleForInks));
			Check.ArgumentNullCheck(formulationParameters, nameof(formulationParameters), nameof(CalculateSolidsForSingleCalibrationSampleForInks));
			Check.ArgumentNullCheck(inkCalibrationSampleInputType, nameof(inkCalibrationSampleInputType), nameof(CalculateSolidsForSingleCalibrationSampleForInks));

			if (sample.IsInkMatch()) {
				return;
			}

			switch (inkCalibrationSampleInputType.TypeEnum) {
				case InkCalibrationSampleInputTypeEnum.PrintReadyInks:
					CalculateSolidsForSingleCalibrationSampleForPrintReadyInks(thisFormulation, sample, formulationParameters, progress);
					break;
				case InkCalibrationSampleInputTypeEnum.BasicInksWithSolventOnTop:
					CalculateSolidsForSingleCalibrationSampleForBasicInksWithSolventOnTop(
						thisFormulation,
						sample,
						formulationParameters,
						progress
					);
					break;
				case InkCalibrationSampleInputTypeEnum.HeavyInkInNewSolidConcentration:
					throw new NotSupportedException();
				default:
					throw new ArgumentOutOfRangeException(
						nameof(inkCalibrationSampleInputType.TypeEnum), 
						inkCalibrationSampleInputType.TypeEnum, 
						"Unknown type."
					);
			}

			// At this point, the amounts are printable.
		}

		/// <summary>
		/// Rebuilds ink amounts from a sample's existing Concentration values. Solids are copied to
		/// HeavyInk, the viscosity service supplies a solvent percentage, and the solids are shrunk
		/// to leave room for it. The result is scaled to 100 and converted to paste and print-ready
		/// amounts. The display type's amounts are then copied into Formulation. Example: solvent
		/// 30 gives a factor of 0.7, so solids totalling 100 become 70 and the solvent row is set
		/// to 30.
		/// </summary>
		public void CalculateInkAmountFromOldSolidConcentrationForCalibrationSample(
			IPartialFormulation thisFormulation,
			ISamplePoco sample,
			IFormulationParameters formulationParameters,
			IProgress<ProgressInformation>? progress = null
		) {
			Check.ArgumentNullCheck(thisFormulation, nameof(thisFormulation), nameof(CalculateInkAmountFromOldSolidConcentrationForCalibrationSample));
			Check.ArgumentNullCheck(sample, nameof(sample), nameof(CalculateInkAmountFromOldSolidConcentrationForCalibrationSample));
			Check.ArgumentNullCheck(formulationParameters, nameof(formulationParameters), nameof(CalculateInkAmountFromOldSolidConcentrationForCalibrationSample));

			sample.RemoveSolvent();
			sample.RemoveTechnicalBinder();
			SubFormulationService.CopyAmountTo(sample.GetOrderedSolidRecipes(), AmountTypeEnum.Concentration, AmountTypeEnum.HeavyInk);

			var total = SubFormulationService.GetTotalAmount(
				sample.GetOrderedSolidRecipes(),
				AmountTypeEnum.HeavyInk
			);

			// Only logs a bad total; the calculation continues with it.
			if (double.IsNaN(total) || total < 1e-7)
				Logger.ErrorFormat("Total amount is wrong: '{0}' for sample '{1}'.",
					total,
					sample.GetName()
				);

			var solventAmount = viscosityService.CalculateTotalSolventAmount(
				sample: sample,
				targetViscosityUnit: formulationParameters.GetViscosityUnitOrDefault(),
				amountTypeEnum: AmountTypeEnum.HeavyInk,
				totalAmount: total,
				targetViscosity: formulationParameters.GetViscosityOrDefault(),
				progress: progress
			);

			// A NaN solvent result is treated as no solvent, which leaves the solids factor at 1.
			if (double.IsNaN(solventAmount)) {
				Logger.Debug("Invalid solvent amount - reset to zero.");
				solventAmount = 0;
			}

			// This is a fraction, not a percentage: solvent 25 gives 0.75. A solvent above 100
			// would make it negative, and then the solids are left unscaled.
			var hundredMinusSolvent = 1 - solventAmount / 100;
			if (double.IsNaN(hundredMinusSolvent) || hundredMinusSolvent < 0) {
				hundredMinusSolvent = 1; // Cannot be calculated
			}

			// SetSolvent needs a solvent row to write into, so one is added if the sample has
			// none.
			if (!sample.GetHasSolvent()) {
				sample.AddSolvent();
			}

			foreach (var solidRecipe in sample.GetOrderedSolidRecipes()) {
				var amount = solidRecipe.GetAmount(AmountTypeEnum.HeavyInk) * hundredMinusSolvent;
				solidRecipe.SetAmount(amount, AmountTypeEnum.HeavyInk);
			}

			SubFormulationService.SetSolvent(
				thisFormulation,
				sample.GetOrderedSolidRecipes(),
				solventAmount
			);

			// Scaled to 100 so that the expectedTotal of 100 passed to HeavyInkToPrInk below
			// matches the HeavyInk total.
			SubFormulationService.ScaleTo(
				sample.GetOrderedSolidRecipes(),
				100.0,
				WeightMode.WeightOfTotal,
				AmountTypeEnum.HeavyInk
			);

			HeavyInkToPasteInk(
				thisFormulation: thisFormulation,
				sample: sample
			);

			HeavyInkToPrInk(
				solidRecipes: sample.GetOrderedSolidRecipes(),
				viscosityUnit: formulationParameters.GetViscosityUnitOrDefault(),
				targetViscosity: formulationParameters.GetViscosityOrDefault(),
				expectedTotal: 100.0,
				progress: progress
			);

			// The displayed amounts come from the amount type that matches the parameters' ink
			// display type; rows that type does not use are removed afterwards.
			var inkType = formulationParameters.GetInkDisplayTypeSafeOrDefault();
			var amountType = AmountType.GetAmountTypeFromInkDisplayType(inkType.EnumType);
			SubFormulationService.CopyAmountTo(
				sample.GetOrderedSolidRecipes(),
				amountType.Enum,
				AmountTypeEnum.Formulation
			);

			if (!inkType.HasViscosity) {
				sample.RemoveSolvent();
			}

			if (!inkType.HasTechnicalBinder) {
				sample.RemoveTechnicalBinder();
			}

			// A sanity check on the Concentration sum: anything under 99, or NaN, is logged as an
			// error, but nothing is thrown.
			var solidPercentage = sample.GetOrderedSolidRecipes().Sum(i => i.GetAmount(AmountTypeEnum.Concentration));
			if (solidPercentage < 99.0 || double.IsNaN(solidPercentage)) {
				Logger.Error("ink formulation calculation failed when trying to get amounts from old concentration.");
			}
		}

		/// <summary>
		/// Parameters are created from the caller's ones, with the display type forced to
		/// PrintReadyInk. The measured Formulation amounts are treated as print-ready amounts and
		/// run through the non-volumetric solids path.
		/// </summary>
		private void CalculateSolidsForSingleCalibrationSampleForPrintReadyInks(
			IPartialFormulation thisFormulation,
			ISamplePoco sampleRow,
			IFormulationParameters formulationParameters,
			IProgress<ProgressInformation>? progress
		) {
			var fP = formulationParametersFactory.Create(formulationParameters);
			fP.InkDisplayType = InkDisplayTypeSafe.PrintReadyInk.EnumType;
			// Set ursprünglich from Meas.
			SubFormulationService.CopyAmountTo(sampleRow.GetOrderedSolidRecipes(), AmountTypeEnum.Formulation, AmountTypeEnum.PrintReadyInk);
			CalculateSolidsForSingleSampleForInks(thisFormulation, sampleRow, fP, false, progress);
		}

		/// <summary>
		/// Treats the measured amounts as heavy ink and adds the solvent the viscosity service says
		/// is needed, then scales to 100. The solvent amount is then folded into the first Binder
		/// row and the solvent row is zeroed. Example: binder 40 and solvent -10 become binder 30
		/// and solvent 0. The result becomes the Concentration values.
		/// </summary>
		private void CalculateSolidsForSingleCalibrationSampleForBasicInksWithSolventOnTop(
			IPartialFormulation thisFormulation,
			ISamplePoco sampleRow,
			IFormulationParameters formulationParameters,
			IProgress<ProgressInformation>? progress
		) {
			var fP = formulationParametersFactory.Create(formulationParameters);
			fP.InkDisplayType = InkDisplayTypeSafe.HeavyInk.EnumType;
			// Set ursprünglich from meas
			SubFormulationService.CopyAmountTo(sampleRow.GetOrderedSolidRecipes(), AmountTypeEnum.Formulation, AmountTypeEnum.HeavyInk);

			var total = SubFormulationService.GetTotalAmount(
				sampleRow.GetOrderedSolidRecipes(),
				AmountTypeEnum.HeavyInk
			);

			// Uses the HeavyInk total of the measured rows, taken before any solvent is set.
			var solventAmount = viscosityService.CalculateTotalSolventAmount(
				sampleRow,
				fP.GetViscosityUnitOrDefault(),
				AmountTypeEnum.HeavyInk,
				total,
				fP.GetViscosityOrDefault(),
				progress
			);

			if (double.IsNaN(solventAmount)) {
				Logger.Debug("Invalid solvent amount - reset to zero.");
				solventAmount = 0;
			}

			if (!sampleRow.GetHasSolvent()) {
				sampleRow.AddSolvent();
			}

			SubFormulationService.SetSolvent(thisFormulation, sampleRow.GetOrderedSolidRecipes(), solventAmount);

			SubFormulationService.ScaleTo(sampleRow.GetOrderedSolidRecipes(), 100, WeightMode.WeightOfTotal, AmountTypeEnum.HeavyInk);

			// Throws if no solvent row exists after the add above, or if there is no Binder row;
			// only the first row of each type takes part in the transfer.
			var solventBaugruppe = sampleRow.GetOrderedSolidRecipes().FirstOrDefault(i => i.GetIngredientType() == IngredientType.Solvent);
			if (solventBaugruppe is null) {
				throw new Exception("Could not find solvent for sample " + sampleRow.GetName());
			}

			var varnishBaugruppe = sampleRow.GetOrderedSolidRecipes().FirstOrDefault(i => i.GetIngredientType() == IngredientType.Binder);

			if (varnishBaugruppe is null) {
				throw new Exception("Could not find varnish for sample " + sampleRow.GetName());
			}

			varnishBaugruppe.SetAmount(varnishBaugruppe.GetAmount(AmountTypeEnum.HeavyInk) + solventBaugruppe.GetAmount(AmountTypeEnum.HeavyInk), AmountTypeEnum.HeavyInk); // Add negative solvent amount to varnish
			solventBaugruppe.SetAmount(0, AmountTypeEnum.HeavyInk); // remove negative solvent amount from this ingridient

			sampleRow.RemoveSolvent();

			// From Batch to Solid
			SubFormulationService.CopyAmountTo(sampleRow.GetOrderedSolidRecipes(), AmountTypeEnum.HeavyInk, AmountTypeEnum.Concentration);

			// Logged rather than thrown: a Concentration sum below 99, or NaN, still leaves the
			// sample in its changed state.
			var total2 = sampleRow.GetOrderedSolidRecipes().Sum(i => i.GetAmount(AmountTypeEnum.Concentration));
			if (total2 < 99.0 || double.IsNaN(total2)) {
				Logger.Error("ink formulation calculation failed.");
			}
		}

		/// <summary>
		/// Public entry point for the solids direction. It delegates to the private implementation,
		/// which derived classes cannot override.
		/// </summary>
		public void CalculateSolidsForSingleSampleForInks(
			IPartialFormulation thisFormulation,
			ISamplePoco sample,
			IFormulationParameters fP,
			bool volumetric,
			IProgress<ProgressInformation>? progress = null
		) {
			CalculateSolidsInternal(thisFormulation, sample, fP, volumetric, progress);
		}

		/// <summary>
		/// Reverses the paste split. Additive, WB and Solvent rows copy PasteInk into HeavyInk.
		/// TechBinder rows get zero. Binder, Colorant, Extender and Additional rows are divided by
		/// their paste concentration: the factor 1/(1-(100-conc)/100) equals 100/conc, so conc 80
		/// turns paste 40 into heavy 50. Any other ingredient type throws.
		/// </summary>
		private void PasteInkToHeavyInk(ISamplePoco sample) {
			foreach (var solidAmount in sample.GetOrderedSolidRecipes().ToArray()) {
				if (solidAmount is { }) {
					switch (solidAmount.GetIngredientType()) {
						case IngredientType.Additive:
						case IngredientType.WB:
						case IngredientType.Solvent:
							solidAmount.SetAmount(
								solidAmount.GetAmount(AmountTypeEnum.PasteInk),
								AmountTypeEnum.HeavyInk
							);
							break;
						case IngredientType.TechBinder: 
							solidAmount.SetAmount(0, AmountTypeEnum.HeavyInk);
							break;
						case IngredientType.Binder:
						case IngredientType.Colorant:
						case IngredientType.Extender: 
						case IngredientType.Additional:
							var conc = solidAmount.GetInkPasteConcOrDefault();
							// A missing or near-zero paste concentration is written back to the
							// row as 100, with technical binder concentration 0, which makes the
							// factor 1.
							if (double.IsNaN(conc) || Math.Abs(conc) < 1e-5) {
								solidAmount.SetInkPasteConc(100);
								conc = solidAmount.GetInkPasteConcOrDefault();
								solidAmount.SetInkTechBinderConc(0);
							}

							var inverseConc = 100 - conc;

							var correctionFactor = 1 / (1 - inverseConc / 100);

							if (double.IsNaN(correctionFactor) || double.IsInfinity(correctionFactor)) {
								correctionFactor = 1;
							}

							var amount = solidAmount.GetAmount(AmountTypeEnum.PasteInk) * correctionFactor;
							solidAmount.SetAmount(amount, AmountTypeEnum.HeavyInk);
							break;
						default:
							throw new ArgumentOutOfRangeException(nameof(solidAmount.GetIngredientType));
					}
				}
			}

			// The technical binder row is removed once its share has been folded back into the
			// other rows.
			sample.RemoveTechnicalBinder();
		}

		/// <summary>
		/// Splits HeavyInk amounts into PasteInk amounts plus one technical binder amount, keeping
		/// the total. Binder, Colorant and Extender keep conc/100 of their amount and pass the rest
		/// to the technical binder; for example, heavy 50 at conc 80 gives paste 40 and adds 10.
		/// All other handled types copy HeavyInk unchanged.
		/// </summary>
		protected void HeavyInkToPasteInk(IHasTechnicalBinderName thisFormulation, ISamplePoco sample) {
			// The row must exist before the loop so that the second pass finds a TechBinder row to
			// receive the accumulated amount.
			if (!sample.HasTechnicalBinder()) {
				sample.AddTechnicalBinder();
			}

			double techBinderAmount = 0;
			var solidRecipes = sample.GetOrderedSolidRecipes().ToArray();
			foreach (var solidAmount in solidRecipes) {
				if (solidAmount is { }) {
					var batchAmount = solidAmount.GetAmount(AmountTypeEnum.HeavyInk);
					switch (solidAmount.GetIngredientType()) {
						case IngredientType.Additive:
						case IngredientType.WB:
						case IngredientType.Solvent:
						case IngredientType.Additional:
						// The technical binder row's own HeavyInk value is copied here but then
						// replaced by the accumulated total in the second pass.
						case IngredientType.TechBinder: {
								solidAmount.SetAmount(batchAmount, AmountTypeEnum.PasteInk);
								break;
							}
						case IngredientType.Binder:
						case IngredientType.Colorant:
						case IngredientType.Extender: {
								var conc = solidAmount.GetInkPasteConcOrDefault();
								if (double.IsNaN(conc) || Math.Abs(conc) < 1e-5) {
									solidAmount.SetInkPasteConc(100);
									conc = solidAmount.GetInkPasteConcOrDefault();
									solidAmount.SetInkTechBinderConc(0);
								}

								var calc = (100 - conc) / 100;
								var binderFrac = 1 - calc;
								var pastedInkAmount = batchAmount * binderFrac;
								solidAmount.SetAmount(pastedInkAmount, AmountTypeEnum.PasteInk);
								techBinderAmount += batchAmount * calc;
								break;
							}
						default:
							throw new ArgumentOutOfRangeException(nameof(solidAmount.GetIngredientType), solidAmount.GetIngredientType(), "Unknown ingredient type.");
					}
				}
			}

			// Uses the formulation's technical binder name, or the localized default when that
			// name is null or empty.
			var name = string.IsNullOrEmpty(thisFormulation.TechnicalBinderName) ? LiteralsResx.TECHNICAL_BINDER : thisFormulation.TechnicalBinderName;
			foreach (var solidAmount in solidRecipes) {
				if (solidAmount.GetIngredientType() == IngredientType.TechBinder) {
					solidAmount.SetAmount(techBinderAmount, AmountTypeEnum.PasteInk);
					solidAmount.SetIngredientName(name);
					// Only the first TechBinder row receives the total and the name.
					return;
				}
			}
		}

		/// <summary>
		/// Inverse of HeavyInkToPrInk. For each row other than solvent or technical binder, it
		/// computes thickening = ln(heavy ink viscosity) / ln(target) and sets HeavyInk =
		/// PrintReadyInk / thickening. The amount removed goes to the solvent. Example: ln values 4
		/// and 2 give 2, so print-ready 30 becomes heavy 15 and adds 15 to solvent. A NaN ratio
		/// counts as 1.
		/// </summary>
		private void PrintReadyInkToHeavyInk( 
			IPartialFormulation thisFormulation,
			IFormulationParameters formulationParameters,
			ISamplePoco sample,
			IProgress<ProgressInformation>? progress
			) {
				if (!sample.GetHasSolvent()) {
					sample.AddSolvent();
				}

				var viscosityUnit = formulationParameters.GetViscosityUnitOrDefault();
				var targetViscosity = formulationParameters.GetViscosityOrDefault();
				double solventConc = 0;
				foreach (var solidRecipe in sample.GetOrderedSolidRecipes()) {
					if (solidRecipe is null || solidRecipe.GetIngredientType() == IngredientType.Solvent || solidRecipe.GetIngredientType() == IngredientType.TechBinder) {
						continue;
					}

					var lnHeavySolid = Math.Log(
						viscosityService.GetHeavyInkViscosity(
							solidRecipe,
							viscosityUnit,
							progress
						)
					);
					var lnTarget = Math.Log(targetViscosity);
					var thickening = lnHeavySolid / lnTarget;

					if (double.IsNaN(thickening)) {
						thickening = 1;
					}

					var oldSolid = solidRecipe.GetAmount(AmountTypeEnum.PrintReadyInk);
					var newSolid = oldSolid / thickening;
					solidRecipe.SetAmount(newSolid, AmountTypeEnum.HeavyInk);
					solventConc += oldSolid - newSolid;
				}

				// The summed difference is written once after the loop, so the solvent row added
				// at the start receives it.
				SubFormulationService.SetSolvent(thisFormulation, sample.GetOrderedSolidRecipes(), solventConc);
		}

		/// <summary>
		/// Undoes the batch steps in reverse order. Volumetric values go back to solids, the
		/// display type is converted to HeavyInk, and viscosity, thickness and tint strength are
		/// reverted. HeavyInk then becomes Concentration scaled to 100. Display types other than
		/// print-ready and paste need no conversion step, because their amounts are already
		/// HeavyInk.
		/// </summary>
		private void CalculateSolidsInternal(
			IPartialFormulation thisFormulation,
			ISamplePoco sample,
			IFormulationParameters fP,
			bool volumetric,
			IProgress<ProgressInformation>? progress
		) {
			if (volumetric) {
				volumetricGravimetricService.FromVolumetricContentToSolids(sample);
			}

			var inkType = InkDisplayTypeSafe.FromEnumOrDefault(fP.GetInkDisplayTypeOrDefault());
			if (InkDisplayTypeSafe.PrintReadyInk == inkType) {
				PrintReadyInkToHeavyInk(thisFormulation, fP, sample, progress);
			} else if (InkDisplayTypeSafe.PasteInk == inkType) {
				PasteInkToHeavyInk(sample);
			}

			// Reverting viscosity before thickness and tint strength mirrors the batch order,
			// where tint strength came first and viscosity last.
			SubFormulationService.RevertViscosityAdjustment(sample);
			InkFilmThicknessService.RevertThicknessAdjustment(thisFormulation, sample, fP, AmountTypeEnum.HeavyInk);
			if (fP.GetUseTintStrength()) {
				SubFormulationService.ReverseTintStrength(sample.GetOrderedSolidRecipes(), fP, AmountTypeEnum.HeavyInk);
			}

			SubFormulationService.CopyAmountTo(sample.GetOrderedSolidRecipes(), AmountTypeEnum.HeavyInk, AmountTypeEnum.Concentration);
			SubFormulationService.ScaleTo(sample.GetOrderedSolidRecipes(), 100.0, fP.GetWeightMode(), AmountTypeEnum.Concentration);

			if (volumetric) {
				volumetricGravimetricService.FromSolidsToVolumetricContent(sample);
			}
		}

		/// <summary>
		/// Sums one amount type twice: once over all rows, and once leaving out Solvent and
		/// TechBinder rows. Example: binder 40, colorant 20, solvent 30 and technical binder 10
		/// give 60 and 100.
		/// </summary>
		protected static void SumWithAndWithoutSolventAndTechBinder(
			IEnumerable<ISolidRecipe> solidRecipes,
			AmountTypeEnum amountTypeEnum,
			out double sumWithoutSolventTechBinder,
			out double sumWithSolventTechBinder
		) {
			sumWithoutSolventTechBinder = 0.0;
			sumWithSolventTechBinder = 0.0;
			foreach (var solidRecipe in solidRecipes) {
				var amount = solidRecipe.GetAmount(amountTypeEnum);

				switch (solidRecipe.GetIngredientType()) {
					case IngredientType.Solvent: 
						break;
					case IngredientType.TechBinder:
						break;
					default:
						sumWithoutSolventTechBinder += amount;
						break;
				}

				sumWithSolventTechBinder += amount;
			}
		}

		/// <summary>
		/// Computes PrintReadyInk = HeavyInk × ln(heavy ink viscosity) / ln(target), setting the
		/// solvent and technical binder rows to zero. If a product is NaN, the HeavyInk amount is
		/// copied unchanged. Example: ln values 3 and 2 give 1.5, so heavy 20 becomes 30.
		/// </summary>
		private void HeavyInkToPrInk(
			IEnumerable<ISolidRecipe> solidRecipes,
			VISCOSITY_UNIT viscosityUnit,
			double targetViscosity,
			double expectedTotal,
			IProgress<ProgressInformation>? progress
		) {
			var solidRecipeArray = solidRecipes.ToArray();
			foreach (var solidRecipe in solidRecipeArray) {
				if (solidRecipe is null) {
					continue;
				}

				if (solidRecipe.GetIngredientType() == IngredientType.Solvent || solidRecipe.GetIngredientType() == IngredientType.TechBinder) {
					// Do not change solvent - this is updated separately by the code
					solidRecipe.SetAmount(0, AmountTypeEnum.PrintReadyInk);
					continue;
				}

				var lnHeavySolid = Math.Log(
					viscosityService.GetHeavyInkViscosity(
						solidRecipe,
						viscosityUnit,
						progress
					)
				);
				var lnTarget = Math.Log(targetViscosity);
				var thickening = lnHeavySolid / lnTarget;
				var oldAmount = solidRecipe.GetAmount(AmountTypeEnum.HeavyInk);
				var valueToSet = oldAmount * thickening;
				if (double.IsNaN(valueToSet)) {
					solidRecipe.SetAmount(oldAmount, AmountTypeEnum.PrintReadyInk);
					continue;
				}

				solidRecipe.SetAmount(valueToSet, AmountTypeEnum.PrintReadyInk);
			}

			var totalAfterPri = SubFormulationService.GetTotalAmount(solidRecipeArray, AmountTypeEnum.PrintReadyInk);
			Logger.DebugFormat("Total after HI to PRI: {0}", totalAfterPri);
			// When the total exceeds expectedTotal, the excess is taken from the Binder rows in
			// proportion to the ratios from GetRatiosInternal. For example, an overflow of 2 with
			// ratios 0.75 and 0.25 removes 1.5 and 0.5. A total below expectedTotal is left as it
			// is.
			if (totalAfterPri > expectedTotal) {
				Logger.DebugFormat("Too much ink, probably due to rounding we correct it by subtracting it from the binder.");
				var overflow = totalAfterPri - expectedTotal;
				var binderAmounts = SubFormulationService.GetBinderAmounts(solidRecipeArray, AmountTypeEnum.PrintReadyInk);
				var normalBaugruppes = solidRecipeArray.Where(i => i.GetIngredientType() == IngredientType.Binder).ToList();
				var ratios = SubFormulationService.GetRatiosInternal(normalBaugruppes, binderAmounts);
				for (var j = 0; j < normalBaugruppes.Count; j++) {
					var bm = normalBaugruppes[j];
					var r = ratios[j];
					var am = bm.GetAmount(AmountTypeEnum.PrintReadyInk);

					var toSubstract = overflow * r;
				
					var newAm = am - toSubstract;
				
					bm.SetAmount(newAm, AmountTypeEnum.PrintReadyInk);
				}

				// The corrected total is only logged; it is not checked against expectedTotal
				// again.
				var totalAfterPriCorrection = SubFormulationService.GetTotalAmount(solidRecipeArray, AmountTypeEnum.PrintReadyInk);
				Logger.DebugFormat("Total after PRI correction: {0}", totalAfterPriCorrection);
			}
		}
	}
}
