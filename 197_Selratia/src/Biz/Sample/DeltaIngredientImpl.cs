/*
 * Pairs an ingredient from a first recipe with the matching ingredient from a second recipe and
 * precomputes their concentrations, amounts and differences for display. Either side may be null
 * for an ingredient found in only one recipe, and a missing side counts as zero. Values, format
 * strings and unit-converted strings are fixed in the constructor; the properties only read them,
 * turning near-zero numbers into null or "-". Identity fields come from the first ingredient when
 * it is present, and cost fields from the second. The object cannot be persisted, since Save and
 * RowState throw.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selratia.BusinessObject;
using Selratia.Framework.Collections;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using System.Data;
using System.Runtime.CompilerServices;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.Reporting;

namespace Selratia.Biz.Sample
{
	public class DeltaIngredientImpl : BOImpl, IIngredientData
	{
		readonly RecipeIngredientImpl recipeIngredientImpl1;
		readonly RecipeIngredientImpl recipeIngredientImpl2;

		readonly string name;

		/// <summary>
		/// Settable through Concentration1, unlike concentration2. A later change does not update
		/// deltaConcentration, which was computed from the constructor value.
		/// </summary>
		double concentration1;
		readonly double concentration2;

		/// <summary>
		/// Settable through FormulationConcentration1. MissingAmount reads it live, but
		/// deltaFormulationConcentration keeps the constructor value.
		/// </summary>
		double formulationConcentration1;
		readonly double formulationConcentration2;

		readonly double deltaConcentration;
		readonly double deltaFormulationConcentration;

		readonly string formulationInUnits1;
		readonly string formulationInUnits2;
		readonly string deltaInUnits;

		readonly string colorPreview;

		double amount;
		
		/// <summary>
		/// Replaced in the constructor by "N" plus the configured digit count when calculation
		/// parameters are given: 3 digits gives "N3", so 1.5 shows as 1.500.
		/// </summary>
		readonly string concenctrationFormat = "N2";
		readonly string formulationFormat = "N2";

		/// <summary>
		/// A new sequential identifier for each instance, returned by OID and not taken from either
		/// ingredient.
		/// </summary>
		readonly Guid oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

		public DeltaIngredientImpl(RecipeIngredientImpl recipeIngredientImpl1, RecipeIngredientImpl recipeIngredientImpl2, Recipe.CalculationParametersImpl calculationParametersImpl, FormulationParametersImpl formulationParameters, AmountType amountType)
		{
			if (calculationParametersImpl != null)
			{
				formulationFormat = "N" + calculationParametersImpl.NoDigitsFormulation;
				concenctrationFormat = "N" + calculationParametersImpl.NoDigitsConcentration;
			}

			// A missing amount type falls back to the formulation amount, and this choice decides
			// what GetAmount returns for both sides.
			var amountTypeEnum = amountType?.Enum ?? AmountTypeEnum.Formulation;

			if (recipeIngredientImpl1 != null)
			{
				this.recipeIngredientImpl1 = recipeIngredientImpl1;
				concentration1 = recipeIngredientImpl1.Concentration;
				formulationConcentration1 = recipeIngredientImpl1.GetAmount(amountTypeEnum);
				name = recipeIngredientImpl1.Name;
				// The first ingredient's non-empty preview is taken here. The second ingredient's
				// block below overrides it whenever that preview is non-empty too.
				if (!recipeIngredientImpl1.ColorPreview.Equals(""))
				{
					colorPreview = recipeIngredientImpl1.ColorPreview;
				}

				// The unit row type comes from the ingredient type and colour group and selects
				// which initialized unit values the conversion uses.
				var rowType = FormulationParametersDS.GetUnitIngredientType(recipeIngredientImpl1.IngredientType, recipeIngredientImpl1.ColorGroup);

				// Without formulation parameters, the in-units strings stay null.
				if (formulationParameters != null)
					formulationInUnits1 = Selratia.BusinessLayer.Formulation.ConvertToUserUnits(formulationConcentration1,
														(FORMULATION_TYPE)formulationParameters.FormulationType,
														recipeIngredientImpl1.Density,
														formulationParameters.FormulationParameters.GetInitializedUnitValues(rowType),
																				  formulationFormat);
			}
			else
			{
				// With no first ingredient the name is read from the second, so at least one of
				// the two must be supplied.
				concentration1 = 0;
				formulationConcentration1 = 0;
				name = recipeIngredientImpl2.Name;
			}

			if (recipeIngredientImpl2 != null)
			{
				this.recipeIngredientImpl2 = recipeIngredientImpl2;
				concentration2 = recipeIngredientImpl2.Concentration;
				formulationConcentration2 = recipeIngredientImpl2.GetAmount(amountTypeEnum);
				if (!recipeIngredientImpl2.ColorPreview.Equals(""))
				{
					colorPreview = recipeIngredientImpl2.ColorPreview;
				}

				var rowType = FormulationParametersDS.GetUnitIngredientType(recipeIngredientImpl2.IngredientType, recipeIngredientImpl2.ColorGroup);

				if (formulationParameters != null)
					formulationInUnits2 = Selratia.BusinessLayer.Formulation.ConvertToUserUnits(formulationConcentration2, (FORMULATION_TYPE)formulationParameters.FormulationType, recipeIngredientImpl2.Density, formulationParameters.FormulationParameters.GetInitializedUnitValues(rowType),
																				  formulationFormat);
			}
			else
			{
				concentration2 = 0;
				formulationConcentration2 = 0;
			}

			// Second minus first: an ingredient found only in the second recipe at 2.0 gives +2.0,
			// and one found only in the first at 2.0 gives -2.0.
			deltaConcentration = concentration2 - concentration1;
			deltaFormulationConcentration = formulationConcentration2 - formulationConcentration1;

			// The delta's unit conversion uses the second ingredient's type, colour group and
			// density when present, otherwise the first ingredient's.
			var recipeIngredient = recipeIngredientImpl2 ?? recipeIngredientImpl1;
			var deltaRowType = FormulationParametersDS.GetUnitIngredientType(recipeIngredient.IngredientType, recipeIngredient.ColorGroup);

			if (formulationParameters != null)
				deltaInUnits = Selratia.BusinessLayer.Formulation.ConvertToUserUnits(deltaFormulationConcentration, (FORMULATION_TYPE)formulationParameters.FormulationType, recipeIngredient.Density, formulationParameters.FormulationParameters.GetInitializedUnitValues(deltaRowType),
																				  formulationFormat);

			// Assigned through the property so that Changed is raised. Because amount starts at 0,
			// no notification happens when the first formulation value lies within 1e-7 of zero.
			Amount = formulationConcentration1;
		}

		public RecipeIngredientImpl RecipeIngredientImpl1 => recipeIngredientImpl1;
		public RecipeIngredientImpl RecipeIngredientImpl2 => recipeIngredientImpl2;

		public double Concentration1
		{
			get => concentration1;
			set => concentration1 = value;
		}

		public double Concentration2 => concentration2;

        public double FormulationConcentration1
		{
			get => formulationConcentration1;
			set => formulationConcentration1 = value;
		}

		public double FormulationConcentration2 => formulationConcentration2;

		public double DeltaConcentration => deltaConcentration;

		public double DeltaFormulationConcentration => deltaFormulationConcentration;

		public string Name => name;

		/// <summary>
		/// Identity properties prefer the first ingredient and fall back to the second. The
		/// constructor cannot complete with both null, so one of them is always set.
		/// </summary>
		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public string ProductCode
		{
			get
			{
				if (recipeIngredientImpl1 != null)
				{
					return recipeIngredientImpl1.ProductCode;
				}
				return recipeIngredientImpl2.ProductCode;
			}
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public Guid IngredientOid
		{
			get
			{
				if (recipeIngredientImpl1 != null)
				{
					return recipeIngredientImpl1.IngredientOID;
				}
				return recipeIngredientImpl2.IngredientOID;
			}
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public string LotNumber
		{
			get
			{
				if (recipeIngredientImpl1 != null)
				{
					return recipeIngredientImpl1.LotNumber;
				}
				return recipeIngredientImpl2.LotNumber;
			}
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public string Comment
		{
			get
			{
				if (recipeIngredientImpl1 != null)
				{
					return recipeIngredientImpl1.Comment;
				}
				return recipeIngredientImpl2.Comment;
			}
		}

		/// <summary>
		/// Returns null instead of values within 1e-7 of zero. The recipe and delta variants below
		/// apply the same rule to the second side and to the difference.
		/// </summary>
		public double? SampleConcentration

		{
			get
			{
				if (Math.Abs(Concentration1) < 0.0000001)
				{
					return null;
				}
				return Concentration1;
			}
		}

		public double? SampleFormulation
		{
			get
			{
				if (Math.Abs(FormulationConcentration1) < 0.0000001)
				{
					return null;
				}
				return FormulationConcentration1;
			}
		}

		public string SampleFormulationInUnits
		{
			get
			{
				return formulationInUnits1;
			}
		}

		public double? RecipeConcentration
		{
			get
			{
				if (Math.Abs(Concentration2) < 0.0000001)
				{
					return null;
				}
				return Concentration2;
			}
		}

		public double? RecipeFormulation
		{
			get
			{
				if (Math.Abs(FormulationConcentration2) < 0.0000001)
				{
					return null;
				}
				return FormulationConcentration2;
			}
		}

		public string RecipeFormulationInUnits
		{
			get
			{
				return formulationInUnits2;
			}
		}

		public double? DeltaFormulation
		{
			get
			{
				if (Math.Abs(DeltaFormulationConcentration) < 0.0000001)
				{
					return null;
				}
				return DeltaFormulationConcentration;
			}
		}

		public string DeltaFormulationInUnits
		{
			get
			{
				return deltaInUnits;
			}
		}

		/// <summary>
		/// Cost properties prefer the second ingredient, the reverse of the identity properties.
		/// </summary>
		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public double CostPerUnit
		{
			get
			{
				if (recipeIngredientImpl2 != null)
				{
					return recipeIngredientImpl2.CostPerUnit;
				}
				return recipeIngredientImpl1.CostPerUnit;
			}
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public double ProductionCost
		{
			get
			{
				if (recipeIngredientImpl2 != null)
				{
					return recipeIngredientImpl2.ProductionCost;
				}
				return recipeIngredientImpl1.ProductionCost;
			}
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public double? ColorantConcentration
		{
			get
			{
				if (recipeIngredientImpl1 != null)
				{
					return recipeIngredientImpl1.ColorantConcentration;
				}
				return recipeIngredientImpl2.ColorantConcentration;
			}
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public double? BinderConcentration
		{
			get
			{
				if (recipeIngredientImpl1 != null)
				{
					return recipeIngredientImpl1.BinderConcentration;
				}
				return recipeIngredientImpl2.BinderConcentration;
			}
		}

		/// <summary>
		/// Plain storage that this class itself never sets.
		/// </summary>
		public string DispenseCode { get; set; }

		public int DispenseType { get; set; }

		public double DispenseAmount { get; set; }

		public string ColorPreview
		{
			get
			{
				return colorPreview ?? "";
			}
		}

		/// <summary>
		/// The setter ignores changes smaller than 1e-7. Otherwise it stores the value and calls
		/// Changed with the property name.
		/// </summary>
		public double Amount
		{
			get
			{
				return amount;
			}
			set
			{
				if (Math.Abs(value - amount) < 0.0000001)
					return;

				amount = value;
				Changed(nameof(Amount));
			}
		}
		
		/// <summary>
		/// Read live as the first formulation amount minus Amount: 5.0 and 3.5 give 1.5. Right
		/// after construction it is zero, because Amount starts equal to that amount.
		/// </summary>
		public double MissingAmount
		{
			get
			{
				return FormulationConcentration1 - Amount;
			}
		}

		/// <summary>
		/// Shows "-" for values within 1e-7 of zero and otherwise uses the concentration format.
		/// The other Display properties follow the same rule, the formulation ones with the
		/// formulation format.
		/// </summary>
		public string Concentration1Display
		{
			get
			{
				if (Math.Abs(Concentration1) < 0.0000001)
				{
					return "-";
				}
				return Concentration1.ToString(concenctrationFormat);
			}
		}

		public string FormulationConcentration1Display
		{
			get
			{
				if (Math.Abs(FormulationConcentration1) < 0.0000001)
				{
					return "-";
				}
				return FormulationConcentration1.ToString(formulationFormat);
			}
		}

		public string Concentration2Display
		{
			get
			{
				if (Math.Abs(Concentration2) < 0.0000001)
				{
					return "-";
				}
				return Concentration2.ToString(concenctrationFormat);
			}
		}

		public string FormulationConcentration2Display
		{
			get
			{
				if (Math.Abs(FormulationConcentration2) < 0.0000001)
				{
					return "-";
				}
				return FormulationConcentration2.ToString(formulationFormat);
			}
		}

		public string DeltaFormulationConcentrationDisplay
		{
			get
			{
				if (Math.Abs(DeltaFormulationConcentration) < 0.0000001)
				{
					return "-";
				}
				return DeltaFormulationConcentration.ToString(formulationFormat);
			}
		}

		public override Guid OID
		{
			get
			{
				return oid;
			}
		}

		/// <summary>
		/// Save and RowState both throw NotSupportedException, so this object cannot go through
		/// BOImpl persistence or row-state checks.
		/// </summary>
		public override bool Save()
		{
			throw new NotSupportedException();
		}

		public override DataRowState RowState
		{
			get
			{
				throw new NotSupportedException();
			}
		}
	}
}
