/*
 * Shows one stored result in a detail pane: a recipe grid on one side, and the memo, result code
 * and custom properties on the other. Callers may set ResultDS, SampleBO, FormulationParametersBO
 * and AutoCorrectedRecipe first. Init then loads whatever is still missing through ResultDO and
 * SampleDO, reads the parameter blobs from the result row, computes batch amounts and configures
 * the grid columns. It also adds "AutoCorrected" shadow columns to both the data table and the
 * grid, and copies the corrected recipe's values into them, matched by ingredient. Reset clears
 * the cached inputs so that the next Init reloads them.
 */
using System;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Services.Colorants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;


namespace Selratia.DataBrowser.DetailView
{
	/// <summary>
	/// A detail control whose fields persist between Init calls until Reset; several setters only
	/// take effect on the next Init.
	/// </summary>
	public class ResultDetailView : DetailViewControl
	{
		/// <summary>
		/// This prefix ties each shadow data column, grid column field name and summary tag to its
		/// source; FillInDataForCorrected strips exactly this many characters to find the source
		/// column.
		/// </summary>
		private const string AutoCorrectedPrefix = "AutoCorrected"; // if changed (or even incorrectly called) corrected values may be corrupted.
		/// <summary>
		/// Names of the string columns that CalculateAdditionalUnitValues adds to the recipe table;
		/// the unit grid columns are bound to them.
		/// </summary>
		private const string FormulationUnitsFieldName = "Units";
		private const string FormulationDeltaUnitsFieldName = "DeltaUnits";

		internal Selratia.Controls.UI.SolidRecipeView solidRecipeView;
		private Selratia.Controls.UI.CustomPropertiesControl customProperties;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
		private Selratia.Controls.UI.MultilineLabelControl labelMemo;
		private DevExpress.XtraEditors.LabelControl labelRecipeID;
		/// <summary>
		/// Set through the ResultDS property, or loaded in Init when still null; cleared by Reset.
		/// </summary>
		private ResultDS resultDs = null;
		private SampleBO sampleBo = null;
		/// <summary>
		/// Loaded only when the result row has both a predicted and a physical sample id; it is the
		/// reference for batch-correction additions.
		/// </summary>
		private SampleBO physicalSampleBo = null;
		private FormulationParametersBO formulationParametersBo = null;
		/// <summary>
		/// Becomes true in the Load handler; until then UpdateMemoAndId leaves the labels
		/// untouched.
		/// </summary>
		private bool isLoaded = false;
		/// <summary>
		/// Optional; while it is null, no shadow data columns are added and any shadow grid columns
		/// stay hidden.
		/// </summary>
		private SampleBO autoCorrectedRecipe;

		public ResultDetailView()
		{
			InitializeComponent();

			// When ServiceLocator.ObjectFactory is null, for example in the designer, edit fields
			// stay off instead of the permission being queried.
			customProperties.HasEditFields =
				ServiceLocator.ObjectFactory != null &&
				ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCustomPropertiesFromDataBrowserAllowed);
		}

		/// <summary>
		/// Drops every cached input so that the next Init loads the result, sample and parameters
		/// again; the labels keep their old text until Init calls UpdateMemoAndId.
		/// </summary>
		public void Reset()
		{
			this.memo = "";
			this.resultCode = "";
			this.resultDs = null;
			this.sampleBo = null;
			this.DataRow = null;
			this.formulationParametersBo = null;
			this.physicalSampleBo = null;

			this.IsInitialized = false;

			// Unbinding the grid keeps it from showing rows of the previous sample's table.
			this.solidRecipeView.GridControlSolidRecipe.DataSource = null;
			this.autoCorrectedRecipe = null;
		}


		#region Component Designer generated code


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			// The grid is unbound on both dispose paths, whether or not disposing is true, before
			// the base class disposes.
			if( this.solidRecipeView != null && this.solidRecipeView.GridControlSolidRecipe != null )
				this.solidRecipeView.GridControlSolidRecipe.DataSource = null;

			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Cached here because Init can run before Load; an empty string stands for a null database
		/// value.
		/// </summary>
		private string memo = "";
		private string resultCode = "";

		/// <summary>
		/// property needed to be set before BusinessObj
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ResultDS ResultDS
		{
			set
			{
				this.resultDs = value;
				// Picks the last row as the current one; with three rows, index 2 is used. A null
				// or empty dataset clears DataRow, so Init then returns false.
				if (resultDs != null && resultDs.Result.Count > 0)
				{
					int index = resultDs.Result.Count-1;			
					this.DataRow = resultDs.Result[index];
				}
				else
				{
					this.DataRow = null;
				}
			}
		}

		/// <summary>
		/// property needed to be set before BusinessObj
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SampleBO SampleBO
		{
			set
			{
				// When this is set, Init skips loading samples, so physicalSampleBo stays null and
				// batch correction is never detected.
				sampleBo = value;
			}
		}

		
		/// <summary>
		/// property needed to be set before BusinessObj
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FormulationParametersBO FormulationParametersBO
		{
			set
			{			
				// When this is set, Init uses it instead of parsing the row's
				// FormulationParameters text.
				this.formulationParametersBo = value;	
			}
		
		}

		private ResultDS.ResultRow ResultRow
		{
			get
			{
				// Null when DataRow is not a ResultRow, which Init treats like a missing row.
				return this.DataRow as ResultDS.ResultRow;	
			}
		}

		public override bool Init()
		{
			// Rows that are absent, detached or deleted cannot be read, so Init reports that it is
			// not initialized.
			if (
				(this.ResultRow == null) ||
			((this.ResultRow.RowState == System.Data.DataRowState.Detached) ||
			(this.ResultRow.RowState == System.Data.DataRowState.Deleted)))				
			{
				this.IsInitialized = false;
				return this.IsInitialized;
			}

			// The result id is kept for loading the result dataset and the custom properties.
			Guid tempGuid = this.ResultRow.Result_OID;
			if(this.resultDs == null)
			{
				using(ResultDO resultDO = new ResultDO())
				{
					resultDs = new ResultDS();
					resultDO.GetResult(resultDs, tempGuid);
				}
			}
			if(this.sampleBo == null)
			{
				Guid guidSample;
				// If both ids exist, the predicted sample is displayed and the physical sample is
				// loaded as the batch reference. If only one exists, that one is displayed; if
				// neither exists, Init fails.
				if (!ResultRow.IsPredicted_Sample_OIDNull() && !ResultRow.IsPhysical_Sample_OIDNull())
				{
					guidSample = ResultRow.Predicted_Sample_OID;

					physicalSampleBo = new SampleBO();
					using(SampleDO sampleDO = new SampleDO())
					{
						sampleDO.GetSample(physicalSampleBo, ResultRow.Physical_Sample_OID);
					}
				}
				else
				if (!ResultRow.IsPredicted_Sample_OIDNull())
					guidSample = ResultRow.Predicted_Sample_OID;
				else if(!ResultRow.IsPhysical_Sample_OIDNull())
					guidSample = ResultRow.Physical_Sample_OID;
				else
				{
					this.IsInitialized = false;
					return this.IsInitialized;
				}

				sampleBo = new SampleBO();
				using(SampleDO sampleDO = new SampleDO())
				{
					sampleDO.GetSample(sampleBo, guidSample);
				}

				// Returns false without setting IsInitialized when no Sample row was found for the
				// id.
				if (sampleBo == null || sampleBo.Sample.Count == 0) return false;
			}

			// The formulation built here from the result row and the sample is reused below for
			// the batch calculations of both the displayed and the corrected recipe.
			var formulation = Selratia.BusinessObject.SolidRecipeImpl.CopyValuesFromColorantSet(ResultRow, sampleBo);
			var blobber = InplaceBlobber.Instance;
			// Both blob loads run before FormulationParameters and CalculationParameters are read
			// below.
			blobber.LoadBlob(ResultRow, BlobType.ResultFormulationParameters);
			blobber.LoadBlob(ResultRow, BlobType.ResultCalculationParameters);

			if(formulationParametersBo == null && !string.IsNullOrEmpty(ResultRow.FormulationParameters))
			{
				formulationParametersBo = new FormulationParametersBO(ResultRow.FormulationParameters);
			}

			CalculationParametersBO calculationParametersBO = null;
			if (!string.IsNullOrEmpty(ResultRow.CalculationParameters))
			{
				calculationParametersBO = new CalculationParametersBO(ResultRow.CalculationParameters);
			}

			// The grid is bound to sampleBo.SolidRecipe, the same table that later receives the
			// Units and AutoCorrected columns.
			this.solidRecipeView.GridControlSolidRecipe.DataSource = sampleBo.SolidRecipe;

			// Formats, captions, batch amounts and unit columns are set up only when both
			// parameter sets have a first row; otherwise the grid keeps its existing layout. Only
			// row 0 of each set is used.
			if(calculationParametersBO != null && calculationParametersBO.CalculationParameters.Count > 0 && formulationParametersBo != null && formulationParametersBo.FormulationParameter.Count > 0)
			{
				SetDisplayFormatOfColumns(calculationParametersBO.CalculationParameters[0]);
				SetCaptionsOfColumns(formulationParametersBo.FormulationParameter[0]);
				// Batch correction needs both a loaded physical sample and the flag on the
				// formulation parameters.
				var isBatchCorrection = physicalSampleBo != null && formulationParametersBo.FormulationParameter[0].IsABatchCorrection();
				// A null ShowFormulationInUnits counts as false.
				var showFormulationInUnits = !calculationParametersBO.CalculationParameters[0].IsShowFormulationInUnitsNull() && calculationParametersBO.CalculationParameters[0].ShowFormulationInUnits;

				CalculateBatchAmount(isBatchCorrection, formulation, sampleBo, calculationParametersBO.CalculationParameters[0].Volumetric);
				// Does nothing when no corrected recipe was set.
				CalculateBatchAmount(isBatchCorrection, formulation, autoCorrectedRecipe, calculationParametersBO.CalculationParameters[0].Volumetric);

				// SetVisibilityOfColumns below sets this column's visibility again from
				// isBatchCorrection, and hides it for inks.
				if (isBatchCorrection && physicalSampleBo.Sample.Count > 0)
				{
					this.solidRecipeView.gridColumnFormulationConcentration_1.Visible = true;
				}

				if (showFormulationInUnits)
				{
					double sum;
					double sumDelta;
					// Fills the per-row unit text columns and returns the raw sums of
					// concentration and delta.
					CalculateAdditionalUnitValues(formulationParametersBo, sampleBo, out sum, out sumDelta);

					this.solidRecipeView.gridColumnFormulationInUnit.FieldName = FormulationUnitsFieldName;
					this.solidRecipeView.gridColumnDeltaFormulationInUnit.FieldName = FormulationDeltaUnitsFieldName;

					// The sum is rounded to six decimals before conversion, for example 0.1234567
					// becomes 0.123457. It is converted with density 1 and the unit values for the
					// Sum ingredient type.
					this.solidRecipeView.FormulationConcentrationInUnit = Formulation.ConvertToUserUnits(Math.Round(sum, 6, MidpointRounding.AwayFromZero), (FORMULATION_TYPE)formulationParametersBo.FormulationParameter[0].FormulationType, 1, formulationParametersBo.GetInitializedUnitValues(UnitIngredientType.Sum), "n2");
					this.solidRecipeView.DeltaFormulationConcentrationInUnit = Formulation.ConvertToUserUnits(Math.Round(sumDelta, 6, MidpointRounding.AwayFromZero), (FORMULATION_TYPE)formulationParametersBo.FormulationParameter[0].FormulationType, 1, formulationParametersBo.GetInitializedUnitValues(UnitIngredientType.Sum), "n2");

					double correctedSum;
					double correctedSumDelta;
					// With no corrected recipe, both sums come back as 0.
					CalculateAdditionalUnitValues(formulationParametersBo, autoCorrectedRecipe, out correctedSum, out correctedSumDelta);

					this.solidRecipeView.AutoCorrectedFormulationConcentrationInUnit = Formulation.ConvertToUserUnits(Math.Round(correctedSum, 6, MidpointRounding.AwayFromZero), (FORMULATION_TYPE)formulationParametersBo.FormulationParameter[0].FormulationType, 1, formulationParametersBo.GetInitializedUnitValues(UnitIngredientType.Sum), "n2");
					this.solidRecipeView.AutoCorrectedDeltaFormulationConcentrationInUnit = Formulation.ConvertToUserUnits(Math.Round(correctedSumDelta, 6, MidpointRounding.AwayFromZero), (FORMULATION_TYPE)formulationParametersBo.FormulationParameter[0].FormulationType, 1, formulationParametersBo.GetInitializedUnitValues(UnitIngredientType.Sum), "n2");
				}

				// Runs after the formats and captions are set, so the visible flags it sets decide
				// which shadow grid columns AddColumnForCorrected creates.
				SetVisibilityOfColumns(isBatchCorrection, showFormulationInUnits, formulationParametersBo.FormulationParameter[0]);
			}

			// The order matters: data columns are added to the sample table first, then grid
			// columns are added that copy the configured formats of visible source columns, and
			// only then are values copied.
			AddColumnsForCorrected(sampleBo);
			AddColumnsForCorrected();
			FillInDataForCorrected(sampleBo, autoCorrectedRecipe);

			// Fitting runs last, so that it also covers the shadow columns.
			this.solidRecipeView.gridViewSolidRecipe.BestFitColumns();

			// Custom properties are keyed by the "Result" type name and the result id;
			// PropagateData runs only after PropertiesBO and the type are assigned.
			PropertiesBO propertiesBo = PropertiesBO.LoadPropertiesFromDatabase("Result", tempGuid);
			propertiesBo.CreateMissingProperties(tempGuid);
			this.customProperties.PropertiesBO = propertiesBo;
			this.customProperties.CustomPropertiesType = CustomPropertiesType.RESULT;
			this.customProperties.PropagateData();


			this.memo = this.ResultRow.IsMemoNull() ? "" : this.ResultRow.Memo;			
			this.resultCode = this.ResultRow.IsResultCodeNull() ? "" : this.ResultRow.ResultCode;

			// The labels are updated here only if Load has already fired; otherwise the Load
			// handler applies the cached text.
			UpdateMemoAndId();

			this.IsInitialized = true;
			return this.IsInitialized;
		}

		/// <summary>
		/// Does nothing for a null sample. The batch addition against the physical sample is
		/// computed only for a batch correction whose physical sample has rows.
		/// </summary>
		private void CalculateBatchAmount(bool isBatchCorrection, Formulation formulation, SampleBO sample, bool isVolumetric)
		{
			if(sample == null)
			{
				return;
			}

			formulation.CalculateBatch(sample, this.formulationParametersBo, isVolumetric);

			if(this.physicalSampleBo != null)
			{
				if(isBatchCorrection && physicalSampleBo.Sample.Count > 0)
				{
					formulation.CalculateBatchAddition(this.physicalSampleBo, sample, this.formulationParametersBo);
				}
			}

		}

		private void SetVisibilityOfColumns(bool isBatchCorrection, bool showFormulationInUnits, FormulationParametersDS.FormulationParameterRow formulationParameterRow)
		{
			// VisibleIndex values are assigned in sequence. For a non-ink result with units and
			// batch correction shown, the order is preview 0, ingredient 1, concentration 2,
			// formulation 3, in-unit 4, delta 5, delta in-unit 6.
			int currentColumnVisibleIndex = 0;
			this.solidRecipeView.gridColumnColorPreview.VisibleIndex = currentColumnVisibleIndex;
			this.solidRecipeView.gridColumnIngredient.VisibleIndex = ++currentColumnVisibleIndex;

			this.solidRecipeView.gridColumnConcentration.VisibleIndex = ++currentColumnVisibleIndex;
			this.solidRecipeView.gridColumnHeavyInkAmount.Visible = false;
			this.solidRecipeView.gridColumnPasteInkAmount.Visible = false;
			this.solidRecipeView.gridColumnPRInkAmount.Visible = false;
			// Ink results hide all formulation columns and may swap the concentration column for
			// one ink amount column.
			if (ResultRow.Industry_OID != INDUSTRY_GUID.INKS)
			{
				this.solidRecipeView.gridColumnFormulationConcentration.Visible = true;
				this.solidRecipeView.gridColumnFormulationConcentration.VisibleIndex = ++currentColumnVisibleIndex;
				this.solidRecipeView.gridColumnFormulationInUnit.Visible = showFormulationInUnits;
				this.solidRecipeView.gridColumnFormulationInUnit.OptionsColumn.ShowInCustomizationForm = showFormulationInUnits;
				if (this.solidRecipeView.gridColumnFormulationInUnit.Visible)
				{
					this.solidRecipeView.gridColumnFormulationInUnit.VisibleIndex = ++currentColumnVisibleIndex;
				}
				this.solidRecipeView.gridColumnFormulationConcentration_1.Visible = isBatchCorrection;
				if (this.solidRecipeView.gridColumnFormulationConcentration_1.Visible)
				{
					this.solidRecipeView.gridColumnFormulationConcentration_1.VisibleIndex = ++currentColumnVisibleIndex;
				}

				// The delta-in-unit column needs both flags; the non-short-circuit & gives the
				// same result as && for bools.
				this.solidRecipeView.gridColumnDeltaFormulationInUnit.Visible = showFormulationInUnits & isBatchCorrection;
				if (this.solidRecipeView.gridColumnDeltaFormulationInUnit.Visible)
				{
					this.solidRecipeView.gridColumnDeltaFormulationInUnit.VisibleIndex = ++currentColumnVisibleIndex;
				}
				this.solidRecipeView.gridColumnDeltaFormulationInUnit.OptionsColumn.ShowInCustomizationForm = showFormulationInUnits & isBatchCorrection;
			}
			else
			{

				this.solidRecipeView.gridColumnFormulationConcentration.Visible = false;
				this.solidRecipeView.gridColumnFormulationInUnit.Visible = false;
				this.solidRecipeView.gridColumnFormulationInUnit.OptionsColumn.ShowInCustomizationForm = false;
				this.solidRecipeView.gridColumnFormulationConcentration_1.Visible = false;
				this.solidRecipeView.gridColumnDeltaFormulationInUnit.Visible = false;
				this.solidRecipeView.gridColumnDeltaFormulationInUnit.OptionsColumn.ShowInCustomizationForm = false;

				// A null row, a null ink type or an unmatched ink type leaves concentration
				// visible and every ink amount column hidden.
				if (formulationParameterRow != null && !formulationParameterRow.IsInkDisplayTypeNull())
				{
					if (formulationParameterRow.InkDisplayType == (int)INK_DISPLAY_TYPE.HeavyInk)
					{
						this.solidRecipeView.gridColumnHeavyInkAmount.Visible = true;
						this.solidRecipeView.gridColumnConcentration.Visible = false;
					}
					else if (formulationParameterRow.InkDisplayType == (int)INK_DISPLAY_TYPE.PasteInk)
					{
						this.solidRecipeView.gridColumnPasteInkAmount.Visible = true;
						this.solidRecipeView.gridColumnConcentration.Visible = false;
					}
					else if (formulationParameterRow.InkDisplayType == (int)INK_DISPLAY_TYPE.PrintReadyInk)
					{
						this.solidRecipeView.gridColumnPRInkAmount.Visible = true;
						this.solidRecipeView.gridColumnConcentration.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// Calculate the additional defined unit values based on unit formulation parameter.
		/// </summary>
		private void CalculateAdditionalUnitValues(FormulationParametersBO formulationParameters, SampleBO sample, out double sum, out double sumDelta)
		{
			sum = 0;
			sumDelta = 0;

			if (sample == null)
			{
				return;
			}
			// The columns are added only when absent, so repeated Init calls on the same table do
			// not fail.
			if(!sample.SolidRecipe.Columns.Contains(FormulationUnitsFieldName))
			{
				sample.SolidRecipe.Columns.Add(FormulationUnitsFieldName, typeof(string));
			}
			if(!sample.SolidRecipe.Columns.Contains(FormulationDeltaUnitsFieldName))
			{
				sample.SolidRecipe.Columns.Add(FormulationDeltaUnitsFieldName, typeof(string));
			}
			foreach (SampleDS.SolidRecipeRow solidRecipeRow in sample.SolidRecipe)
			{
				UnitIngredientType unitIngredientType = FormulationParametersDS.GetUnitIngredientType((Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType)solidRecipeRow.Ingredient_Type, (Selratia.Specify.Domain.Models.ColorantSetAggregate.ColorGroup)(solidRecipeRow.IsIngredient_ColorGroupNull() ? 0 : solidRecipeRow.Ingredient_ColorGroup));
				// A null concentration counts as 0, and a null density counts as 1 in the
				// conversion.
				var concentration = solidRecipeRow.IsFormulationConcentrationNull() ? 0 : solidRecipeRow.FormulationConcentration;
				var ingredientDensity = solidRecipeRow.IsIngredientDensityNull() ? 1 : solidRecipeRow.IngredientDensity;
				solidRecipeRow[FormulationUnitsFieldName] = Formulation.ConvertToUserUnits(concentration, (FORMULATION_TYPE)formulationParameters.FormulationParameter[0].FormulationType, ingredientDensity, formulationParameters.GetInitializedUnitValues(unitIngredientType), "n2");
				
				var deltaConcentration = solidRecipeRow.IsFormulationConcentration_1Null() ? 0 : solidRecipeRow.FormulationConcentration_1;
				solidRecipeRow[FormulationDeltaUnitsFieldName] = Formulation.ConvertToUserUnits(deltaConcentration, (FORMULATION_TYPE)formulationParameters.FormulationParameter[0].FormulationType, ingredientDensity, formulationParameters.GetInitializedUnitValues(unitIngredientType), "n2");
				
				// The sums add raw concentrations, not the converted text; for rows of 40 and 60,
				// sum is 100.
				sum += concentration;
				sumDelta += deltaConcentration;
			}
		}


		private void SetCaptionsOfColumns(FormulationParametersDS.FormulationParameterRow formulationParameterRow)
		{
			// The delta column caption is the same text with a "Δ" prefix. Ink captions put the
			// ink type name before it, or nothing when that name is null.
			var currentFormulationType = new FormulationType((FORMULATION_TYPE)formulationParameterRow.FormulationType).ToString();
			this.solidRecipeView.gridColumnFormulationConcentration.Caption = currentFormulationType;
			this.solidRecipeView.gridColumnFormulationConcentration_1.Caption = "Δ" + currentFormulationType;
			this.solidRecipeView.gridColumnPasteInkAmount.Caption = InkDisplayTypeSafe.PasteInk?.ToString() + currentFormulationType;
			this.solidRecipeView.gridColumnHeavyInkAmount.Caption = InkDisplayTypeSafe.HeavyInk?.ToString() + currentFormulationType;
			this.solidRecipeView.gridColumnPRInkAmount.Caption = InkDisplayTypeSafe.PrintReadyInk?.ToString() + currentFormulationType;
		}

		private void SetDisplayFormatOfColumns(CalculationParametersDS.CalculationParametersRow calculationParametersRow)
		{
			// With NoDigitsFormulation 3, cells use "n3", which includes group separators, and
			// summaries use "{0:f3}", which does not.
			string formulationDisplayFormat = "n" + calculationParametersRow.NoDigitsFormulation.ToString();
			string formulationDisplayFormatForSummary = "{0:f" + calculationParametersRow.NoDigitsFormulation.ToString() + "}";

			string concentrationDisplayFormat = "n" + calculationParametersRow.NoDigitsConcentration.ToString();
			string concentrationDisplayFormatForSummary = "{0:f" + calculationParametersRow.NoDigitsConcentration.ToString() + "}";

			this.solidRecipeView.gridColumnHeavyInkAmount.DisplayFormat.FormatString = formulationDisplayFormat;
			this.solidRecipeView.gridColumnHeavyInkAmount.SummaryItem.DisplayFormat = formulationDisplayFormatForSummary;

			this.solidRecipeView.gridColumnPRInkAmount.DisplayFormat.FormatString = formulationDisplayFormat;
			this.solidRecipeView.gridColumnPRInkAmount.SummaryItem.DisplayFormat = formulationDisplayFormatForSummary;

			this.solidRecipeView.gridColumnPasteInkAmount.DisplayFormat.FormatString = formulationDisplayFormat;
			this.solidRecipeView.gridColumnPasteInkAmount.SummaryItem.DisplayFormat = formulationDisplayFormatForSummary;

			this.solidRecipeView.gridColumnConcentration.DisplayFormat.FormatString = concentrationDisplayFormat;
			this.solidRecipeView.gridColumnConcentration.SummaryItem.DisplayFormat = concentrationDisplayFormatForSummary;

			this.solidRecipeView.gridColumnFormulationConcentration.DisplayFormat.FormatString = formulationDisplayFormat;
			this.solidRecipeView.gridColumnFormulationConcentration.SummaryItem.DisplayFormat = formulationDisplayFormatForSummary;
			this.solidRecipeView.gridColumnFormulationConcentration_1.DisplayFormat.FormatString = formulationDisplayFormat;
			this.solidRecipeView.gridColumnFormulationConcentration_1.SummaryItem.DisplayFormat = formulationDisplayFormatForSummary;
		}

		private void ResultDetailView_Load(object sender, EventArgs e)
		{
			// Cached memo and code set by an earlier Init are shown once the control loads.
			this.isLoaded = true;
			this.UpdateMemoAndId();
		}

		private void UpdateMemoAndId()
		{
			if(!this.isLoaded)
				return;

			this.labelMemo.Text = this.memo;
			this.labelRecipeID.Text = this.resultCode;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SampleBO AutoCorrectedRecipe
		{
			// Must be set before Init for shadow columns to be created and filled.
			set { this.autoCorrectedRecipe = value; }
		}

		#region AutoColumribute
		/// <summary>
		/// Each listed source grid column gets a matching shadow grid column, if one is created or
		/// already present.
		/// </summary>
		private void AddColumnsForCorrected()
		{
			AddColumnForCorrected(this.solidRecipeView.gridColumnConcentration);
			AddColumnForCorrected(this.solidRecipeView.gridColumnFormulationConcentration);
			AddColumnForCorrected(this.solidRecipeView.gridColumnFormulationConcentration_1);
			AddColumnForCorrected(this.solidRecipeView.gridColumnPRInkAmount);
			AddColumnForCorrected(this.solidRecipeView.gridColumnHeavyInkAmount);
			AddColumnForCorrected(this.solidRecipeView.gridColumnPasteInkAmount);
			AddColumnForCorrected(this.solidRecipeView.gridColumnFormulationInUnit);
			AddColumnForCorrected(this.solidRecipeView.gridColumnDeltaFormulationInUnit);

		}
		private void AddColumnForCorrected(GridColumn gridColumn)
		{
			// The shadow column is found by its prefixed field name, so repeated Init calls reuse
			// it. A new one is created only for a visible source; for a source field "X", the
			// shadow field is "AutoCorrectedX".
			var newColumn = this.solidRecipeView.GridViewSolidRecipe.Columns[AutoCorrectedPrefix + gridColumn.FieldName];
			if (newColumn == null && gridColumn.Visible)
			{
				newColumn = new GridColumn();
				newColumn.FieldName = AutoCorrectedPrefix + gridColumn.FieldName;
				this.solidRecipeView.GridViewSolidRecipe.Columns.Add(newColumn);
			}
			if (newColumn != null)
			{
				newColumn.DisplayFormat.FormatString = gridColumn.DisplayFormat.FormatString;
				newColumn.DisplayFormat.FormatType = gridColumn.DisplayFormat.FormatType;
				newColumn.SummaryItem.DisplayFormat = gridColumn.SummaryItem.DisplayFormat;
				newColumn.SummaryItem.SummaryType = gridColumn.SummaryItem.SummaryType;
				newColumn.SummaryItem.FieldName = newColumn.FieldName;

				// Clearing first stops summaries from piling up on repeated Init calls. Each
				// copied summary targets the shadow field and gets a prefixed tag.
				newColumn.Summary.Clear();
				foreach(GridColumnSummaryItem summary in gridColumn.Summary)
				{
					newColumn.Summary.Add(new GridColumnSummaryItem(summary.SummaryType,
															 newColumn.FieldName,
															 summary.DisplayFormat,
															 AutoCorrectedPrefix + summary.Tag?.ToString()));
				}

				newColumn.Caption = gridColumn.Caption + LiteralsResx.AutoCorrectedColumnSuffix;
				// The shadow column is shown only when a corrected recipe exists and its source
				// column is visible.
				newColumn.Visible = this.autoCorrectedRecipe != null && gridColumn.Visible;

			}
		}
		private void AddColumnsForCorrected(SampleBO sample)
		{
			// Without a corrected recipe there is nothing to copy, so no shadow data columns are
			// added.
			if (this.autoCorrectedRecipe == null)
				return;
			
			AddColumn(sample, sample.SolidRecipe.ConcentrationColumn);
			AddColumn(sample, sample.SolidRecipe.FormulationConcentrationColumn);
			AddColumn(sample, sample.SolidRecipe.FormulationConcentration_1Column);

			AddColumn(sample, sample.SolidRecipe.PRInkAmountColumn);
			AddColumn(sample, sample.SolidRecipe.HeavyInkAmountColumn);
			AddColumn(sample, sample.SolidRecipe.PasteInkAmountColumn);

			// Columns added by name alone default to string type, matching the text that
			// CalculateAdditionalUnitValues writes into the Units columns of the corrected recipe.
			if (!sample.SolidRecipe.Columns.Contains("AutoCorrectedUnits"))
				sample.SolidRecipe.Columns.Add("AutoCorrectedUnits");
			if (!sample.SolidRecipe.Columns.Contains("AutoCorrectedDeltaUnits"))
				sample.SolidRecipe.Columns.Add("AutoCorrectedDeltaUnits");
		}
		private void AddColumn(SampleBO sample, DataColumn dataColumn)
		{
			// Existing shadow columns are kept, so calling this again is harmless; a new column
			// copies the source column's data type.
			if (sample.SolidRecipe.Columns.Contains(AutoCorrectedPrefix + dataColumn.ColumnName))
				return;
			DataColumn newDataColumn = new DataColumn();
			newDataColumn.ColumnName = AutoCorrectedPrefix + dataColumn.ColumnName;
			newDataColumn.DataType = dataColumn.DataType;
			sample.SolidRecipe.Columns.Add(newDataColumn);
		}
		private void FillInDataForCorrected(SampleBO sample, SampleBO corrected)
		{
			if (corrected == null)
				return;

			// Each corrected row is matched to the first sample row with the same Ingredient_OID,
			// by a linear search. Corrected ingredients missing from the sample are skipped, and
			// unmatched sample rows keep DBNull in their shadow columns.
			foreach (SampleDS.SolidRecipeRow correctedRow in corrected.SolidRecipe)
			{
				var guidIngredient = correctedRow.Ingredient_OID;
				SampleDS.SolidRecipeRow matchingSampleRow = null;
				foreach (SampleDS.SolidRecipeRow sampleRow in sample.SolidRecipe)
				{
					if (sampleRow.Ingredient_OID == guidIngredient)
					{
						matchingSampleRow = sampleRow;
						break;
					}
				}

				if (matchingSampleRow != null)
				{
					foreach (DataColumn correctedColumn in matchingSampleRow.Table.Columns)
					{
						if (correctedColumn.ColumnName.StartsWith(AutoCorrectedPrefix))
						{
							// Stripping the prefix maps "AutoCorrectedUnits" to "Units". The
							// indexer returns null when the corrected table lacks that column, and
							// the copy is then skipped.
							var currentColumn = correctedRow.Table.Columns[correctedColumn.ColumnName.Substring(AutoCorrectedPrefix.Length)];
							if(currentColumn != null)
								matchingSampleRow[correctedColumn] = correctedRow[currentColumn];
						}
					}
				}
			}
		}
		#endregion AutoColumribute

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.solidRecipeView = new Selratia.Controls.UI.SolidRecipeView();
			this.customProperties = new Selratia.Controls.UI.CustomPropertiesControl();
			this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
			this.labelRecipeID = new DevExpress.XtraEditors.LabelControl();
			this.labelMemo = new Selratia.Controls.UI.MultilineLabelControl();
			DevExpress.XtraEditors.LabelControl labelControl4 = new DevExpress.XtraEditors.LabelControl();
			DevExpress.XtraEditors.LabelControl labelControl1 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
			this.splitContainerControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelMemo.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl4
			// 
			labelControl4.Location = new System.Drawing.Point(11, 3);
			labelControl4.Name = "labelControl4";
			labelControl4.Size = new System.Drawing.Size(32, 13);
			labelControl4.TabIndex = 16;
			labelControl4.Text = "Memo:";
			// 
			// labelControl1
			// 
			labelControl1.Location = new System.Drawing.Point(11, 45);
			labelControl1.Name = "labelControl1";
			labelControl1.Size = new System.Drawing.Size(50, 13);
			labelControl1.TabIndex = 18;
			labelControl1.Text = "Recipe ID:";
			// 
			// solidRecipeView
			// 
			this.solidRecipeView.AccessibleDescription = "solidRecipeView";
			this.solidRecipeView.AccessibleName = "solidRecipeView";
			this.solidRecipeView.DeltaFormulationConcentrationInUnit = null;
			this.solidRecipeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.solidRecipeView.FormulationConcentrationInUnit = null;
			this.solidRecipeView.Location = new System.Drawing.Point(0, 0);
			this.solidRecipeView.Name = "solidRecipeView";
			this.solidRecipeView.Size = new System.Drawing.Size(149, 158);
			this.solidRecipeView.TabIndex = 12;
			// 
			// customProperties
			// 
			this.customProperties.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.customProperties.Location = new System.Drawing.Point(1, 64);
			this.customProperties.Name = "customProperties";
			this.customProperties.Size = new System.Drawing.Size(219, 91);
			this.customProperties.TabIndex = 13;
			// 
			// splitContainerControl
			// 
			this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
			this.splitContainerControl.Location = new System.Drawing.Point(0, 0);
			this.splitContainerControl.Name = "splitContainerControl";
			this.splitContainerControl.Panel1.Controls.Add(this.solidRecipeView);
			this.splitContainerControl.Panel1.MinSize = 50;
			this.splitContainerControl.Panel1.Text = "Panel1";
			this.splitContainerControl.Panel2.Controls.Add(this.customProperties);
			this.splitContainerControl.Panel2.Controls.Add(labelControl1);
			this.splitContainerControl.Panel2.Controls.Add(this.labelRecipeID);
			this.splitContainerControl.Panel2.Controls.Add(labelControl4);
			this.splitContainerControl.Panel2.Controls.Add(this.labelMemo);
			this.splitContainerControl.Panel2.MinSize = 50;
			this.splitContainerControl.Panel2.Text = "Panel2";
			this.splitContainerControl.Size = new System.Drawing.Size(377, 158);
			this.splitContainerControl.SplitterPosition = 149;
			this.splitContainerControl.TabIndex = 14;
			this.splitContainerControl.Text = "splitContainerControl1";
			// 
			// labelRecipeID
			// 
			this.labelRecipeID.Location = new System.Drawing.Point(79, 45);
			this.labelRecipeID.Name = "labelRecipeID";
			this.labelRecipeID.Size = new System.Drawing.Size(11, 13);
			this.labelRecipeID.TabIndex = 17;
			this.labelRecipeID.Text = "ID";
			// 
			// labelMemo
			// 
			this.labelMemo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelMemo.EditValue = "";
			this.labelMemo.Location = new System.Drawing.Point(76, 3);
			this.labelMemo.Name = "labelMemo";
			this.labelMemo.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.labelMemo.Properties.Appearance.Options.UseBackColor = true;
			this.labelMemo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelMemo.Properties.ReadOnly = true;
			this.labelMemo.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.labelMemo.Size = new System.Drawing.Size(143, 40);
			this.labelMemo.TabIndex = 15;
			this.labelMemo.UseOptimizedRendering = true;
			// 
			// ResultDetailView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerControl);
			this.Name = "ResultDetailView";
			this.Size = new System.Drawing.Size(377, 158);
			this.Load += new System.EventHandler(this.ResultDetailView_Load);
			this.Controls.SetChildIndex(this.splitContainerControl, 0);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
			this.splitContainerControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.labelMemo.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
