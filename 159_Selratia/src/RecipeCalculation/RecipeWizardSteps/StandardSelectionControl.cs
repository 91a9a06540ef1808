/*
 * Event handlers for a recipe wizard step that copy the state held by TaskController into this
 * control's editors, labels and shade preview: target, standard, backing, calculation parameters
 * and formulation parameters. In a few places they also write values back into the business rows.
 * A standard change leads into UpdateColorCoordinatesOfStandard, which recomputes colour
 * coordinates under the selected illuminant and observer and stores L, a, b, C and h in the
 * standard's first sample row. Preview updates for the standard and the backing are bracketed by
 * combiShadeView.BeginInit and EndInit. A new over-white spectrum rebuilds the standard dataset,
 * while a new over-black spectrum is only attached to an existing single sample.
 */
#nullable disable
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using Selratia.Startup.Common.Abstractions;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Services.SampleUtils;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Colorimetry;
using Selratia.Ui.Validators;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	public partial class StandardSelectionControl : BaseControl, IRecipeWizardStep
	{
		/// <summary>
		/// Fills the target editors from the target's first sample row. Nothing changes while
		/// InManual or TaskController.InCalculation is set, or when there is no target.
		/// </summary>
		private void OnTargetChanged(object sender, EventArgs e)
		{
			if (InManual)
				return;

			if (TaskController.InCalculation)
				return;

			if (TaskController.Target == null)
				return;

			if (TaskController.Target.Sample.Count > 0)
			{
				SampleDS.SampleRow sampleRow = TaskController.Target.Sample[0];

				if (!sampleRow.IsContrastNull())
				{
					// A negative stored contrast is not shown, and the editor keeps whatever value
					// it had before.
					var v = sampleRow.Contrast;
					if (v >= 0)
						textEditContrast.EditValue = v;
				}

				// With thickness taken from the standard, the standard's thickness is written into
				// the target row itself, not only displayed, so the display step below shows it.
				if (checkEditThicknessFromStandard.Checked && TaskController.Standard.Sample.Count > 0)
				{
					// update the thickness from the standard
					if (!TaskController.Standard.Sample[0].IsThicknessNull())
						sampleRow.Thickness = TaskController.Standard.Sample[0].Thickness;
				}

				// display the thickness in the ui
				if (!sampleRow.IsThicknessNull())
				{
					// The row stores thickness in millimetres, and it is converted to the unit
					// returned by GetThicknessUnit before display.
					var thicknessUnit = TaskController.GetThicknessUnit();
					var v = ThicknessUnit.ThicknessFromMillimeter(sampleRow.Thickness, thicknessUnit);
					textEditThickness.EditValue = v;
				}

				// A null or practically zero thickness (below 1e-09) overrides the editor with the
				// sub-industry default of the colorant set. The row itself keeps its value.
				if (sampleRow.IsThicknessNull() || sampleRow.Thickness < 1e-09)
				{
					var defaultThickness = SubIndustryTypeSafe.FromGuid(TaskController.ColorantSet.SubIndustry_OID).DefaultThickness;
					textEditThickness.EditValue = defaultThickness;
				}

				// thickness definition
				if (UseThicknessDefinition && TaskController.FormulationParameters.FormulationParameter.Count > 0)
				{
					// Reads back the value just placed in the editor, either the converted
					// thickness or the default, as a double.
					var thk = (double)textEditThickness.EditValue;

					ThicknessDefinition thicknessDefinition = TaskController.FormulationParameters.FormulationParameter[0].GetThicknessDefinition();
					// The definition is forced to relative mode. Its unit comes from the colorant
					// set's default thickness unit and its percentage from the relative spin
					// editor.
					thicknessDefinition.ModeEnum = ThicknessDefinitionModeEnum.Relative;
					thicknessDefinition.UnitEnum = TaskController.ColorantSet.ColorantSet[0].DefaultThicknessUnitClass.UnitEnum;
					thicknessDefinition.RelativeThicknessInPercent = snapSpinEditThicknessDefinitionFromRelativeInputValue.DoubleValue;
					snapSpinEditThicknessDefinitionFromAbsoluteInputValue.DoubleValue = thk;
					// The label reads absolute value, short unit name and percentage; for example
					// "12.5", unit "u" and 80 give "12.5 u   (80%)".
					var thicknessDefinitionText =
						snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Text +
						" " +
						thicknessDefinition.Unit.DisplayNameShort +
						"   (" +
						thicknessDefinition.RelativeThicknessInPercent +
						"%)";

					labelControlThicknessDefinitionTargetThicknessValue.Text = thicknessDefinitionText;

				}

				// A titer that is zero within double.Epsilon is shown as an empty editor, just
				// like a null titer.
				if (sampleRow.IsTiterNull() == false && Math.Abs(sampleRow.Titer) > double.Epsilon)
				{
					textEditTiter.EditValue = sampleRow.Titer;
				}
				else
				{
					textEditTiter.EditValue = "";
				}

				// lab offset
				if (InStandardUpdate == false)
				{
					// Only non-null, non-zero offsets are written, and the other editors keep
					// their earlier content. L counts toward both Lab and LCh. The counts decide
					// which representation the radio group shows, and a tie goes to Lab. Example:
					// L=0, a and b null, C=1.2, h=3 gives Lab 0 against LCh 2, so LCh is selected.
					int nAvailableLabAxis = 0;
					if (sampleRow.IsOffset_LNull() == false && Math.Abs(sampleRow.Offset_L) > double.Epsilon)
					{
						textEdit_LOffset.EditValue = sampleRow.Offset_L;
						nAvailableLabAxis++;
					}
					if (sampleRow.IsOffset_aNull() == false && Math.Abs(sampleRow.Offset_a) > double.Epsilon)
					{
						textEdit_aOffset.EditValue = sampleRow.Offset_a;
						nAvailableLabAxis++;
					}
					if (sampleRow.IsOffset_bNull() == false && Math.Abs(sampleRow.Offset_b) > double.Epsilon)
					{
						textEdit_bOffset.EditValue = sampleRow.Offset_b;
						nAvailableLabAxis++;
					}

					int nAvailableLchAxis = 0;

					if (sampleRow.IsOffset_LNull() == false && Math.Abs(sampleRow.Offset_L) > double.Epsilon)
					{
						textEdit_LOffset2.EditValue = sampleRow.Offset_L;
						nAvailableLchAxis++;
					}
					if (sampleRow.IsOffset_CNull() == false && Math.Abs(sampleRow.Offset_C) > double.Epsilon)
					{
						textEdit_COffset.EditValue = sampleRow.Offset_C;
						nAvailableLchAxis++;
					}
					if (sampleRow.IsOffset_hNull() == false && Math.Abs(sampleRow.Offset_h) > double.Epsilon)
					{
						textEdit_hOffset.EditValue = sampleRow.Offset_h;
						nAvailableLchAxis++;
					}

					if (nAvailableLchAxis > nAvailableLabAxis)
					{
						radioGroupLab_LCh.EditValue = false;
						// Setting the unselected count to zero makes its editors be blanked below
						// when offsets come from the standard.
						nAvailableLabAxis = 0;
					}
					else
					{
						radioGroupLab_LCh.EditValue = true;
						nAvailableLchAxis = 0;
					}

					// Blanking only happens with offsets from the standard. If every offset is
					// zero, Lab is selected and both counts are 0, so all six editors are cleared.
					if (checkEditOffsetFromStandard.Checked)
					{
						if (nAvailableLabAxis == 0)
						{
							textEdit_LOffset.EditValue = "";
							textEdit_aOffset.EditValue = "";
							textEdit_bOffset.EditValue = "";
						}
						if (nAvailableLchAxis == 0)
						{
							textEdit_LOffset2.EditValue = "";
							textEdit_COffset.EditValue = "";
							textEdit_hOffset.EditValue = "";
						}
					}

					//refresh data from business object
					spinEditInstrumentCorrection.Value = (decimal)TaskController.Target.InstrumentCorrection;
					spinEditInstrumentOffsetNew.Value = (decimal)TaskController.Target.InstrumentOffset;
				}

			}

		}

		/// <summary>
		/// Shows the standard's name, or a label built from its spectrum origin, and loads its
		/// spectra into the preview. An unnamed standard gets a generated label only when the
		/// editor is disabled or empty, and the editor is then enabled.
		/// </summary>
		private void OnStandardChanged(object sender, EventArgs e)
		{
			var newStandard = TaskController.Standard;

			combiShadeView.BeginInit();

			if ((newStandard != null) && (newStandard.Sample.Count > 0))
			{
				//user selected
				if (newStandard.Sample[0].Name.Length > 0)
				{
					textEditStandard.EditValue = newStandard.Sample[0].Name;
					// A named standard is displayed read-only.
					textEditStandard.Enabled = false;
				}
				else if (!textEditStandard.Enabled || textEditStandard.Text.Length <= 0)
				{
					// text colums not yet initialized, do so
					string origin = newStandard.SpectrumConditions[0].GetSpectrumOriginType();
					
					if (origin == SpectrumOriginType.Measured)
					{
						var defaultDriver = CurrentSpectroDriverHelperClass.GetCurrentDriver() as ISpectroDriver;
						if (defaultDriver != null)
							textEditStandard.EditValue = defaultDriver.DriverDisplayName;
					}
					else if (origin == SpectrumOriginType.Artificial)
					{
						var row = newStandard.Sample[0];
						// Artificial standards are labelled by L, a and b with one decimal, for
						// example "52.3 10.0 -4.7".
						var s = string.Format("{0} {1} {2}", row.L.ToString("f1"), row.a.ToString("f1"), row.b.ToString("f1"));
						textEditStandard.EditValue = s;
					}
					else if (origin == SpectrumOriginType.Manual)
					{
						textEditStandard.EditValue = LiteralsResx.MANUAL;
					}
					else if (origin == SpectrumOriginType.Simulation)
					{
						textEditStandard.EditValue = LiteralsResx.SIMULATION;
					}

					textEditStandard.Enabled = true;
				}

				// The mode string must equal "Reflectance" exactly; any other value sets
				// IsReflectance to false.
				combiShadeView.IsReflectance = newStandard.SpectrumConditions[0].Mode == "Reflectance";

				int nofWhite = newStandard.NumberOfOverWhiteSpectras;
				int nofBlack = newStandard.NumberOfOverBlackSpectras;

				// With only over-white spectra, that spectrum fills both preview slots. With both
				// kinds, each slot gets its own spectrum, and a non-NaN calculated contrast goes
				// to the editor and to the target row. Without white spectra the slots are left as
				// they are.
				if ((nofWhite > 0) && (nofBlack == 0))
				{
					combiShadeView.OverWhiteSpectraStandard = newStandard.OverWhiteSpectrum;
					combiShadeView.OverBlackSpectraStandard = newStandard.OverWhiteSpectrum;
				}
				else if ((nofWhite > 0) && (nofBlack > 0))
				{
					combiShadeView.OverWhiteSpectraStandard = newStandard.OverWhiteSpectrum;
					combiShadeView.OverBlackSpectraStandard = newStandard.OverBlackSpectrum;

					double standardContrast = newStandard.CalculatedContrast;
					if (!double.IsNaN(standardContrast))
					{
						textEditContrast.EditValue = standardContrast;
						if (TaskController.Target.Sample.Count > 0)
							TaskController.Target.Sample[0].Contrast = standardContrast;
					}
				}

				// Recomputes the coordinates and rewrites the standard row before the validator
				// runs.
				UpdateColorCoordinatesOfStandard(sender, e);
				standardValidator.Validate();
			}
			else
			{
				// reset to state of empty standard
				if (sender != this)
				{
					textEditStandard.Text = "";
					textEditStandard.Enabled = true;
					combiShadeView.OverWhiteSpectraStandard = null;
					combiShadeView.OverBlackSpectraStandard = null;
				}

			}

			combiShadeView.EndInit();
		}

		/// <summary>
		/// Copies the first calculation-parameters row into the editors, so that row must exist. A
		/// null OffsetsFromStandard counts as template offsets, and the two offset check boxes and
		/// panels are always set as opposites.
		/// </summary>
		private void OnCalculationParametersChanged(object sender, EventArgs e)
		{
			CalculationParametersDS.CalculationParametersRow cpRow = TaskController.CalculationParameters.CalculationParameters[0];

			radioGroupContrastOptimization.EditValue = cpRow.DisableContrastOptimization;
			spinEditInstrumentCorrection.Value = (decimal)cpRow.DefaultInstrumentCorrection;
			spinEditInstrumentOffsetNew.Value = (decimal)cpRow.DefaultInstrumentOffset;
			lookUpEditRenderCorrectionType.EditValue = cpRow.RenderCorrectionType;

			// The standard-offset panel is moved onto the template panel's position, so the two
			// share one place and only one is visible.
			panelControlOffsetStd.Location = panelControlOffset.Location;
			checkEditOffsetFromTemplate.Checked = cpRow.IsOffsetsFromStandardNull() || !cpRow.OffsetsFromStandard;
			checkEditOffsetFromStandard.Checked = !checkEditOffsetFromTemplate.Checked;
			panelControlOffset.Visible = checkEditOffsetFromTemplate.Checked;
			panelControlOffsetStd.Visible = !checkEditOffsetFromTemplate.Checked;

			// thickness
			if (TaskController.FormulationParameters.FormulationParameter.Count > 0 &&
				!TaskController.FormulationParameters.FormulationParameter[0].IsThicknessDefinitionOidNull() &&
				TaskController.FormulationParameters.FormulationParameter[0].ThicknessDefinitionOid != Guid.Empty
				)
			{
				
				// A non-null, non-empty thickness definition id in the first
				// formulation-parameters row switches to thickness-definition mode.
				EnableThicknessDefinition();
			}
			else
			{
				DisableThicknessDefinition();
				// A null ThicknessFromStandard counts as using the template.
				checkEditThicknessFromTemplate.Checked = cpRow.IsThicknessFromStandardNull() || !cpRow.ThicknessFromStandard;
				checkEditThicknessFromStandard.Checked = !checkEditThicknessFromTemplate.Checked;
			}

			// A null HideOffsetsFromResult counts as false.
			checkEditHideOffset.Checked = !cpRow.IsHideOffsetsFromResultNull() && cpRow.HideOffsetsFromResult;

			// Contrast limits are written only when set; otherwise the editors keep their previous
			// values.
			if (!cpRow.IsContrastLowerLimitNull())
			{
				textEditContrastLowerLimit.EditValue = cpRow.ContrastLowerLimit;
			}

			if (!cpRow.IsContrastUpperLimitNull())
			{
				textEditContrastUpperLimit.EditValue = cpRow.ContrastUpperLimit;
			}

			GetAbsorbencyDefinitionFromCalculationParametersAndSetItInUi();
		}

		/// <summary>
		/// Thickness and titer display digits come from NoDigitsThickness. The observer is 2 when
		/// checkEditObserver2 on the colorant set step is checked and 10 otherwise, and the label
		/// reads "&lt;illuminant&gt;/10" or "&lt;illuminant&gt;/2".
		/// </summary>
		private void UpdateColorCoordinatesOfStandard(object sender, EventArgs e)
		{
			if (TaskController.CalculationParameters != null && TaskController.CalculationParameters.CalculationParameters.Count > 0)
			{
				var digits = TaskController.CalculationParameters.CalculationParameters[0].NoDigitsThickness;
				UpdateThicknessDisplayFormat(digits);
				UpdateTiterDisplayFormat(digits);
			}

			if (TaskController.Standard != null && TaskController.Standard.Sample.Count > 0)
			{
				// update illuminant observer
				if (TaskController.ColorantSetSelectionControl.checkEditObserver2.Checked)
					TaskController.CurrentCoordCalcCondition.Observer = 2;
				else
					TaskController.CurrentCoordCalcCondition.Observer = 10;

				TaskController.CurrentCoordCalcCondition.Illuminant = (string)TaskController.ColorantSetSelectionControl.lookUpEditLight0.EditValue;
				labelIlluminantObserver.Text = TaskController.CurrentCoordCalcCondition.Illuminant + "/" + TaskController.CurrentCoordCalcCondition.Observer.ToString();

				// Coordinates are computed from the over-white spectrum, using the default angle
				// from SampleBO and the bandpass correction state of the first spectrum's
				// conditions.
				int autoDefAngle = BusinessObject.SampleBO.GetDefaultAngleSpectrumSequence(TaskController.Standard.Sample[0]);

				ISpectrumDescriptor colorDescriptor = new SpectrumDescriptorImpl(TaskController.Standard.Sample[0]);
				ColorCoordinateDS ccMeasDs = ColorCoordinateEx.GetColorCoordinateDs(
					TaskController.Standard.OverWhiteSpectrum,
					colorDescriptor,
					TaskController.CurrentCoordCalcCondition,
					autoDefAngle,
					TaskController.Standard.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState()
				);

				// A null digit count falls back to 2, which gives the format "f2".
				var noDigitsColorimetry = TaskController.CalculationParameters.CalculationParameters[0].IsNoDigitsColorimetryNull()
					? 2
					: TaskController.CalculationParameters.CalculationParameters[0].NoDigitsColorimetry;

				string s = $"f{noDigitsColorimetry}";

				textEditL1.Properties.DisplayFormat.FormatString = s; ;
				textEdita.Properties.DisplayFormat.FormatString = s;
				textEditb.Properties.DisplayFormat.FormatString = s;
				textEditC.Properties.DisplayFormat.FormatString = s;
				textEdith.Properties.DisplayFormat.FormatString = s;
				textEditX.Properties.DisplayFormat.FormatString = s;
				textEditY.Properties.DisplayFormat.FormatString = s;
				textEditZ.Properties.DisplayFormat.FormatString = s;
				textEdit_x.Properties.DisplayFormat.FormatString = s;
				textEdit_y.Properties.DisplayFormat.FormatString = s;
				textEdit_LOffsetStd.Properties.DisplayFormat.FormatString = s;
				textEdit_AOffsetStd.Properties.DisplayFormat.FormatString = s;
				textEdit_BOffsetStd.Properties.DisplayFormat.FormatString = s;
				textEdit_COffsetStd.Properties.DisplayFormat.FormatString = s;
				textEdit_HOffsetStd.Properties.DisplayFormat.FormatString = s;


				ColorCoordinateDS.ColorCoordinateRow ccMeasRow = ccMeasDs.ColorCoordinate[0];
				textEditL1.EditValue = ccMeasRow.L;
				textEdita.EditValue = ccMeasRow.a;
				textEditb.EditValue = ccMeasRow.b;
				textEditC.EditValue = ccMeasRow.C;
				textEdith.EditValue = ccMeasRow.h;
				textEditX.EditValue = ccMeasRow.X;
				textEditY.EditValue = ccMeasRow.Y;
				textEditZ.EditValue = ccMeasRow.Z;
				textEdit_x.EditValue = ccMeasRow.x;
				textEdit_y.EditValue = ccMeasRow.y;

				// L, a, b, C and h are stored back in the standard row so it matches the current
				// illuminant and observer. X, Y, Z, x and y are only displayed.
				SampleDS.SampleRow row = TaskController.Standard.Sample[0];
				row.L = ccMeasRow.L;
				row.a = ccMeasRow.a;
				row.b = ccMeasRow.b;
				row.C = ccMeasRow.C;
				row.h = ccMeasRow.h;

				// update offset
				textEdit_LOffsetStd.EditValue = row.IsOffset_LNull() ? 0.0 : row.Offset_L; //visible in result tabs!
				textEdit_AOffsetStd.EditValue = row.IsOffset_aNull() ? 0.0 : row.Offset_a;
				textEdit_BOffsetStd.EditValue = row.IsOffset_bNull() ? 0.0 : row.Offset_b;
				textEdit_COffsetStd.EditValue = row.IsOffset_CNull() ? 0.0 : row.Offset_C;
				textEdit_HOffsetStd.EditValue = row.IsOffset_hNull() ? 0.0 : row.Offset_h;
				
			}
		}

		/// <summary>
		/// Display and edit formats use the same digit count, so 3 gives "f3" and shows 0.125 as
		/// "0.125" in both.
		/// </summary>
		private void UpdateThicknessDisplayFormat(int digits)
		{
			var str = "f" + digits.ToString();

			this.textEditThickness.Properties.DisplayFormat.FormatString = str;
			this.textEditThickness.Properties.DisplayFormat.FormatType = FormatType.Numeric;
			this.textEditThickness.Properties.EditFormat.FormatString = str;
			this.textEditThickness.Properties.EditFormat.FormatType = FormatType.Numeric;
		}

		private void UpdateTiterDisplayFormat(int digits)
		{
			var str = "f" + digits.ToString();

			this.textEditTiter.Properties.DisplayFormat.FormatString = str;
			this.textEditTiter.Properties.DisplayFormat.FormatType = FormatType.Numeric;
			this.textEditTiter.Properties.EditFormat.FormatString = str;
			this.textEditTiter.Properties.EditFormat.FormatType = FormatType.Numeric;
		}

		/// <summary>
		/// Shows the backing's name, spectra and technology. Only uncoated paper shows the
		/// substrate factor panel and absorbency selector, and a null factor defaults to 0.1.
		/// SetAllAbsorbencyDefinitions runs whether or not a backing exists.
		/// </summary>
		private void OnBackingChanged(object sender, EventArgs e)
		{
			var sth = new SampleTypeHelper();
			var newBacking = TaskController.Backing;

			if (newBacking != null && newBacking.Sample.Count > 0)
			{
				combiShadeView.BeginInit();

				var sampleRow = newBacking.Sample[0];
				textEditSubstrate.EditValue = sampleRow.Name;

				int nofWhites = newBacking.NumberOfOverWhiteSpectras;
				int nofBlacks = newBacking.NumberOfOverBlackSpectras;

				// Same white and black rule as for the standard, except that with no white spectra
				// both backing slots are cleared.
				if ((nofWhites > 0) && (nofBlacks == 0))
				{
					combiShadeView.BackingWhite = newBacking.OverWhiteSpectrum;
					combiShadeView.BackingBlack = newBacking.OverWhiteSpectrum;
				}
				else if ((nofWhites > 0) && (nofBlacks > 0))
				{
					combiShadeView.BackingWhite = newBacking.OverWhiteSpectrum;
					combiShadeView.BackingBlack = newBacking.OverBlackSpectrum;
				}
				else
				{
					combiShadeView.BackingWhite = null;
					combiShadeView.BackingBlack = null;
				}

				// A null technology is treated as value 1 of SAMPLE_TECHNOLOGY.
				SAMPLE_TECHNOLOGY cur = (SAMPLE_TECHNOLOGY)(sampleRow.IsTechnologyNull() ? 1 : sampleRow.Technology);
				labelTechnology.Text = sth.GetSampleTechnologyLiteral((int)cur);

				if (cur == SAMPLE_TECHNOLOGY.UncoatedPaper)
				{
					panelSubstrateFactor.Visible = true;
					lookUpEditAbsorbencyDefinitionSelection.Visible = true;
					spinEditSubstrateFactor.Value = (sampleRow.IsSubstrateFactorNull())
						? 0.1m
						: (decimal)sampleRow.SubstrateFactor;
				}
				else
				{
					panelSubstrateFactor.Visible = false;
					lookUpEditAbsorbencyDefinitionSelection.Visible = false;
				}

				combiShadeView.EndInit();
			}
			else
			{
				// Without a backing, the technology literal for -1 is shown and the substrate
				// panel stays visible.
				labelTechnology.Text = sth.GetSampleTechnologyLiteral(-1);
				panelSubstrateFactor.Visible = true;
			}
			SetAllAbsorbencyDefinitions();
		}

		/// <summary>
		/// A negative substrate factor is ignored. UseThicknessDefinition is reset to false before
		/// the radio buttons and selected definition are refreshed.
		/// </summary>
		private void OnFormulationParametersChanged(object sender, EventArgs e)
		{
			if (TaskController.FormulationParameters != null && TaskController.FormulationParameters.FormulationParameter.Count > 0)
			{
				FormulationParametersDS.FormulationParameterRow formulationParametersRow = TaskController.FormulationParameters.FormulationParameter[0];

				if (!formulationParametersRow.IsSubstrateFactorNull())
				{
					var v = formulationParametersRow.SubstrateFactor;
					if (v >= 0)
						spinEditSubstrateFactor.Value = (decimal)v;
				}

				TaskController.FormulationParameters.FormulationParameter[0].UseThicknessDefinition = false;
				UpdateThicknessDefinitionRadioButtons();
				UpdateSelectedThicknessDefinition();
			}
		}

		/// <summary>
		/// Rebuilds the standard from the new over-white spectrum. The dataset is cleared and a
		/// fresh Standard sample row gets L, a, b, C and h from the spectrum's first row, before
		/// the spectrum is attached at index 0 and Lab and the preview are recalculated.
		/// </summary>
		private void OnStandardWhiteSpectrumChanged(object sender, EventArgs e)
		{
			var std = TaskController.Standard;
			std.Clear();
			std.AddEmptySampleRow(SAMPLE_TYPE.Standard);
			var sampleRow = std.Sample[0];

			var r = TaskController.StandardWhiteSpectrum.Spectrum[0];
			sampleRow.L = r.L;
			sampleRow.a = r.a;
			sampleRow.b = r.b;
			sampleRow.C = r.C;
			sampleRow.h = r.h;

			std.SetOverWhiteSpectrum(TaskController.StandardWhiteSpectrum, 0);	//No need to call Repository.UpdateSampleDS
			std.CalculateLabAndColorPreview(true);
		}

		/// <summary>
		/// The black spectrum is attached only when the standard has exactly one sample, and it
		/// goes to that sample's first spectrum row. Otherwise the event is ignored.
		/// </summary>
		private void OnStandardBlackSpectrumChanged(object sender, EventArgs e)
		{
			// update business object
			if (TaskController.Standard.Sample.Count == 1)
			{
				TaskController.Standard.SetOverBlackSpectrum(TaskController.StandardBlackSpectrum, TaskController.Standard.Sample[0].GetSample_SpectrumRows()[0]);		//No need to call Repository.UpdateSampleDS
				TaskController.Standard.CalculateLabAndColorPreview(true);
			}
		}

		/// <summary>
		/// Shows a wait cursor while switching to catalog shade selection. In standardization mode
		/// it then builds the target from the standard and unlocks the selected result row.
		/// </summary>
		private void catalogButton_Click(object sender, EventArgs e)
		{
			this.FindForm().Cursor = Cursors.WaitCursor;

			TaskController.ToCatalogShadeSelection();

			// standardization!
			if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.STANDARDIZATION)
			{
				// to get formulation button enabled
				CreateTargetFromStandard();
				TaskController.SelectedResultRow.IsLocked = false;
			}
			this.FindForm().Cursor = Cursors.Default;
		}
	}
}
