/*
 * Builds recipe printouts and reports from the current state of the recipe wizard, checks the
 * wizard steps, and copies user input from the step controls into the sample and parameter
 * datasets before a calculation. The print and report paths assemble the same pieces: graphs from
 * the result control, key-value sections from the report properties, and print tables from the
 * result views. These go to ReportPrinter, RecipeReport or AdvancedRecipeReport. The Report
 * overloads narrow step by step from the result's settings to a template and print settings. The
 * Collect methods rebuild Target from Standard, or as a blank row for templates, and then write
 * contrast, thickness, titer, offsets and corrections into it.
 */
using System;
using System.Windows.Forms;
using Selratia.Framework.Collections;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls;
using Selratia.Print;
using Selratia.Report;
using Selratia.Reporting;
using Selratia.Reporting.Reports;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Biz.LocalSettings;
using Selratia.DataBrowser.SelectionForms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Framework.SequentialGuids;
using System.Drawing;
using Selratia.Images;
using Selratia.Framework;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Ui.Message.Windows;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message;
using C5.Windows.Utils;

namespace Selratia.RecipeCalculation
{
	/// <summary>
	/// The controller of the RecipeCalculation UseCase
	/// </summary>
	public partial class RecipeCalculationController : ControllerBase
    {
        #region Actions

        /// <summary>
        /// Gets all the info and opens the print form
        /// </summary>		
        public void PrintRecipeReport()
        {
            // Nothing is printed unless HasStandard succeeds, because the steps below read
            // Standard.Sample[0] and the standard's spectrum conditions.
            if (!HasStandard()) return;

            IRepaintable spectrumRepaintable = RecipeResultControl.GetSpectrumRepaintable();
            IRepaintable cieLabRepaintable = RecipeResultControl.GetCIELabRepaintable();
            IRepaintable previewRepaintable = RecipeResultControl.GetPreviewRepaintable();
            Image logoUpperLeft = ImageLoader.Instance.GetColibriPrintLogoImage();
            // Reading RecipeInfoReport runs CalculateFormulation, so this line triggers a
            // formulation calculation before the formulation table is built further down.
            KeyValuePairs recipeInfo = RecipeInfoReport;
            KeyValuePairs formulationParameters = FormulationParametersReport;
            KeyValuePairs instrumentSettings = InstrumentSettingsReport;
            KeyValuePairs literals = new KeyValuePairs();
            // The unit label comes from the type in the first formulation parameter row. Weight
            // and both CIEATB types share the weight label. PigmentRatio, Solid and any other type
            // match no case, so no "unit" entry is put.
            switch ((FORMULATION_TYPE)FormulationParameters.FormulationParameter[0].FormulationType)
            {
                case FORMULATION_TYPE.Weight:
                case FORMULATION_TYPE.FT_CIEATB_CONCENTRATE:
                case FORMULATION_TYPE.FT_CIEATB_MASTERBATCH:
                    literals.Put("unit", Literals.GetLiteral("WEIGHT"));
                    break;
                case FORMULATION_TYPE.Volume:
                    literals.Put("unit", Literals.GetLiteral("VOLUME"));
                    break;
                case FORMULATION_TYPE.FT_PERCENT:
                    literals.Put("unit", Literals.GetLiteral("SHOTS"));
                    break;
            }
            literals.Put("RECIPENAME", RecipeName);
            // This assumes the standard has at least one sample row. The guard at the top of the
            // method relies on HasStandard for that.
            literals.Put("STANDARDCOLOR", Standard.Sample[0].ColorPreview);

            // The formula table combines the titles, captions, colour swatches, values and sums
            // exposed by the formulation properties.
            PrintTable formula = new PrintTable(FormulationTitles, FormulationCaptions, FormulationColors, FormulationValues, FormulationSums);
            ColorimetricDataControl cdControl = RecipeResultControl.combiShadeView.ColorimetricDataControl;
            // The colorimetric table is built from the result view's colorimetric control and
            // passes null for sums, so it has no totals row.
            PrintTable colorimetricData = new PrintTable(cdControl.ColorimetricDataTitles, cdControl.ColorimetricDataCaptions,
                cdControl.ColorimetricSelveRas, cdControl.ColorimetricDataValues, null);
            PrintTable spectra = RecipeResultControl.combiShadeView.SpectraTableControl.PrintTable;
            PrintTable spectrumConditions = RecipeResultControl.combiShadeView.SpectrumConditionsControl.PrintTable;
            // The delta grid can produce several tables; ToList turns them into the list that the
            // printer takes.
            IList<PrintTable> deltas = RecipeResultControl.combiShadeView.MultiDeltaGridControl.PrintTables.ToList();
            ReportPrinter printer = new ReportPrinter(
                spectrumRepaintable,
                cieLabRepaintable,
                previewRepaintable,
                logoUpperLeft,
                GetRecipeCustomProperties(),
                literals,
                formulationParameters,
                instrumentSettings,
                recipeInfo,
                formula,
                colorimetricData,
                spectra,
                deltas,
                spectrumConditions);
            // All data is gathered before this call, so the printout reflects the controls as they
            // are at this moment.
            printer.Print();
        }

        /// <summary>
        /// Gets all the info and opens the report form
        /// </summary>		
        public void Report()
        {
            if (!HasStandard()) return;

            // Wraps the current Result so its report settings can be passed on. The
            // single-argument overload then pairs them with the user's recipe report print
            // settings.
            ResultImpl res = new ResultImpl(Result);

            Report(res.ReportSettingsImpl);
        }

        /// <summary>
        /// Gets all the info and opens the report form
        /// </summary>		
        public void Report(PrintSettingsType printSettingsType)
        {
            // Print settings are looked up for the current database connection and the given
            // settings type. Their ReportTemplateOid selects the template.
            PrintSettings printSettings =
                UserSettings.Instance.GetPrintSettings(GetColibriPersistenceManager().ConnectionString, printSettingsType);
            ReportSettingsImpl reportSettings =
                ReportSettingsImpl.GetReportSettings(printSettings.ReportTemplateOid);
            // A missing template is checked before the active flag, so it is reported even when
            // the print settings are also inactive. Both cases only warn and return.
            if (reportSettings == null)
            {
                MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"));
                return;
            }
            if (!printSettings.Active)
            {
                MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"));
                return;
            }
            Report(reportSettings, printSettings);
        }

        /// <summary>
        /// Gets all the info and opens the report form
        /// </summary>		
        public void Report(ReportSettingsImpl reportSettingsImpl)
        {
            Report(reportSettingsImpl, UserSettings.Instance.PrintSettingsRecipeReport);
        }

        /// <summary>
        /// Gets all the info and opens the report form
        /// </summary>		
        public void Report(ReportSettingsImpl reportSettingsImpl, PrintSettings printSettings)
        {
            DevExpress.XtraReports.UI.XtraReport report;
            // A template of type RecipeReport gets the same graphs, sections and tables as
            // PrintRecipeReport, plus the recipe name and the colorant set identification text.
            // Every other report type goes through the advanced report built from a RecipeImpl.
            if (reportSettingsImpl.ReportType == ReportTypeEnum.RecipeReport)
            {
                IRepaintable spectrumRepaintable = RecipeResultControl.GetSpectrumRepaintable();
                IRepaintable cieLabRepaintable = RecipeResultControl.GetCIELabRepaintable();
                IRepaintable previewRepaintable = RecipeResultControl.GetPreviewRepaintable();
                KeyValuePairs recipeInfo = RecipeInfoReport;
                KeyValuePairs formulationParameters = FormulationParametersReport;
                KeyValuePairs instrumentSettings = InstrumentSettingsReport;
                PrintTable formula = new PrintTable(FormulationTitles, FormulationCaptions, FormulationColors, FormulationValues, FormulationSums);
                ColorimetricDataControl cdControl = RecipeResultControl.combiShadeView.ColorimetricDataControl;
                PrintTable colorimetricData = new PrintTable(cdControl.ColorimetricDataTitles, cdControl.ColorimetricDataCaptions,
                    cdControl.ColorimetricSelveRas, cdControl.ColorimetricDataValues, null);
                PrintTable spectra = RecipeResultControl.combiShadeView.SpectraTableControl.PrintTable;
                PrintTable spectrumConditions = RecipeResultControl.combiShadeView.SpectrumConditionsControl.PrintTable;
                IList<PrintTable> deltas = RecipeResultControl.combiShadeView.MultiDeltaGridControl.PrintTables.ToList();
                RecipeReport reportRecipe = new RecipeReport(
                    new RecipeReportSettingsImpl(reportSettingsImpl),
                    spectrumRepaintable,
                    cieLabRepaintable,
                    previewRepaintable,
                    GetRecipeCustomProperties(),
                    formulationParameters,
                    instrumentSettings,
                    recipeInfo,
                    formula,
                    colorimetricData,
                    spectra,
                    deltas,
                    spectrumConditions,
                    RecipeName,
                    ColorantSetSelectionControl.textEditIdentification.Text);
                // CreateReport fills the report before it is handed to ShowReport as a plain
                // XtraReport.
                reportRecipe.CreateReport();
                report = reportRecipe;
            }
            else
            {
                // Gathers every sample role that has rows (standard, target, physical sample,
                // predicted recipe) into one SampleBO. It also records each role's first sample
                // OID on ResultRow, so the recipe data can link the result row to those samples.
                SampleBO recipeSamples = new();
                if (Standard != null && Standard.Sample.Count > 0)
                {
                    ResultRow.Standard_Sample_OID = Standard.Sample[0].Sample_OID;
                    recipeSamples.Merge(Standard);
                }
                if (Target != null && Target.Sample.Count > 0)
                {
                    ResultRow.Target_Sample_OID = Target.Sample[0].Sample_OID;
                    recipeSamples.Merge(Target);
                }
                if (PhysicalSample != null && PhysicalSample.Sample.Count > 0)
                {
                    ResultRow.Physical_Sample_OID = PhysicalSample.Sample[0].Sample_OID;
                    recipeSamples.Merge(PhysicalSample);
                }
                if (PredictedRecipe != null && PredictedRecipe.Sample.Count > 0)
                {
                    ResultRow.Predicted_Sample_OID = PredictedRecipe.Sample[0].Sample_OID;
                    recipeSamples.Merge(PredictedRecipe);
                }
                // The recipe data is built from the whole Result plus the merged samples.
                // ActiveSequence then selects which result row the report shows, taken from
                // ResultRow.Sequence.
                var ar = RecipeImpl.CreateNew(Result, recipeSamples);
                ar.ActiveSequence = ResultRow.Sequence;
                // The data source list holds exactly one recipe, so the advanced report always
                // renders a single recipe.
                report = new AdvancedRecipeReport(new BindingList<Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData>() { ar }, reportSettingsImpl, Selratia.Reporting.Windows.Reports.WinFormsDataSourceProvider.Factory<Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData>());
            }
            // Both branches end here, and the chosen print settings control how the report is
            // shown.
            ReportCreator.ShowReport(report, printSettings);
        }

        /// <summary>
        /// Gets the open ResultDS.ResultRow. In many cases the ResultDS has the actual ResultRow at the end.
        /// In the CorrectionView the user can choose one row. In DB case open ResultDS.ResultRow..
        /// </summary>
        protected ResultDS.ResultRow ResultRow
        {
            get
            {
                // When viewing from the database, the first row of Result is the opened one. In
                // every other mode the row the user selected is returned.
                if (RecipeWizardMode == RECIPE_WIZARD_MODE.DB_VIEW)
                {
                    return Result.Result[0];
                }
                return SelectedResultRow; // might be null in case of CorrectionView
            }
        }

        /// <summary>
        /// InstrumentSettingsReport property of KeyValues
        /// </summary>
        protected KeyValuePairs InstrumentSettingsReport
        {
            get
            {
                SpectrumDS.SpectrumConditionsRow sc;
                // The physical sample's conditions take precedence when it has rows. Otherwise the
                // standard's first over-white spectrum conditions are used.
                if (PhysicalSample != null && PhysicalSample.Sample.Count > 0)
                    sc = PhysicalSample.OverWhiteSpectrum.SpectrumConditions[0];
                else
                    sc = Standard.OverWhiteSpectrum.SpectrumConditions[0];
                // Last wavelength = first + (count − 1) × step. For example, FirstValue 400,
                // ValuesCount 31 and Step 10 give 400 + 30 × 10 = 700, and the format becomes "400
                // - 700, 10 " followed by XUnit.
                int lastvalue = sc.FirstValue + (sc.ValuesCount - 1) * sc.Step;
                string format = sc.FirstValue + " - " + lastvalue + ", " + sc.Step + " " + sc.XUnit;

                KeyValuePairs instrumentSettings = new KeyValuePairs();
                instrumentSettings.Put("SPECTRUM_ORIGIN", Literals.GetLiteral("SPECTRUM_ORIGIN"), sc.Origin);
                instrumentSettings.Put("SPECTROMETER_TYPE", Literals.GetLiteral("SPECTROMETER_TYPE"), sc.InstrumentType);
                instrumentSettings.Put("SPECTROMETER_SN", Literals.GetLiteral("SPECTROMETER_SN"), sc.InstrumentSerialNumber);
                instrumentSettings.Put("SPECTRUM_TYPE", Literals.GetLiteral("SPECTRUM_TYPE"), sc.Mode);
                instrumentSettings.Put("GEOMETRY", Literals.GetLiteral("GEOMETRY"), sc.Geometry);
                // The specular value is upper-cased and used as a literal key, so the printed text
                // is the localized word, not the raw value.
                instrumentSettings.Put("SPECULAR_COMPONENT", Literals.GetLiteral("SPECULAR_COMPONENT"), Literals.GetLiteral(sc.Specular.ToUpper()));
                instrumentSettings.Put("SPECTRUM_FORMAT", Literals.GetLiteral("SPECTRUM_FORMAT"), format);
                // An empty aperture prints "-" instead of " mm". Likewise, a cut-off of 0 below
                // prints "-" instead of "0 nm".
                instrumentSettings.Put("SPOT_SIZE", Literals.GetLiteral("SPOT_SIZE"), string.IsNullOrEmpty(sc.Aperture) ? "-" : (sc.Aperture + " mm"));
                instrumentSettings.Put("CUT_OFF_FILTER", Literals.GetLiteral("CUT_OFF_FILTER"), sc.CutOff == 0 ? "-" : (sc.CutOff + " nm"));
                return instrumentSettings;
            }
        }

        /// <summary>
        /// FormulationParametersReport property of KeyValues
        /// </summary>
        protected KeyValuePairs FormulationParametersReport
        {
            get
            {
                KeyValuePairs formulationParameters = new KeyValuePairs();
                string value = "";
                FormulationParametersDS.FormulationParameterRow fp =
                    FormulationParameters.FormulationParameter[0];
                // Each formulation type maps to a localized label. A type not listed leaves value
                // as the empty string, and the entry is still put.
                switch ((FORMULATION_TYPE)fp.FormulationType)
                {
                    case FORMULATION_TYPE.FT_CIEATB_CONCENTRATE:
                        value = Literals.GetLiteral("CONCENTRATE");
                        break;
                    case FORMULATION_TYPE.FT_CIEATB_MASTERBATCH:
                        value = Literals.GetLiteral("MASTERBATCH");
                        break;
                    case FORMULATION_TYPE.PigmentRatio:
                        value = Literals.GetLiteral("RATIO");
                        break;
                    case FORMULATION_TYPE.FT_PERCENT:
                        value = Literals.GetLiteral("SHOTS");
                        break;
                    case FORMULATION_TYPE.Solid: // Solids
                        value = Literals.GetLiteral("SOLIDS");
                        break;
                    case FORMULATION_TYPE.Volume:
                        value = Literals.GetLiteral("VOLUME");
                        break;
                    case FORMULATION_TYPE.Weight:
                        value = Literals.GetLiteral("WEIGHT");
                        break;
                }
                formulationParameters.Put("FORMULATION_TYPE", Literals.GetLiteral("FORMULATION_TYPE"), value);
                // The pigment load line is added only when sum limits exist, and only their first
                // row is read.
                if (CombinatoricsParameters.SumLimits.Count > 0)
                {
                    value = "";
                    CombinatoricsParametersDS.SumLimitsRow slr = CombinatoricsParameters.SumLimits[0];
                    // The colorant limit count selects the text. With 0 it is full optimization.
                    // With 1 it is a range, for example lower 1.5 and upper 3 give "(1.50% -
                    // 3.00%)". With 2 it is a fixed load, for example "(2.00%)". Any other count
                    // leaves value empty but still puts the entry.
                    switch (slr.NumberOfColorantLimits)
                    {
                        case 0:
                            value = Literals.GetLiteral("PIGMENT_LOAD_OPTIMIZATION_FULL");
                            break;
                        case 1:
                            value = Literals.GetLiteral("PIGMENT_LOAD_OPTIMIZATION_LIMITS") + " ("
                                + slr.ColorantsLower.ToString("f2") + "% - " + slr.ColorantsUpper.ToString("f2") + "%)";
                            break;
                        case 2:
                            value = Literals.GetLiteral("PIGMENT_LOAD_OPTIMIZATION_FIXED") + " ("
                                + slr.ColorantsFix.ToString("f2") + "%)";
                            break;
                    }
                    formulationParameters.Put("PIGMENT_LOAD_OPTIMIZATION", Literals.GetLiteral("PIGMENT_LOAD_OPTIMIZATION"), value);
                }
                // Viscosity is shown only when the flag is set and not null. The "###,##0.#"
                // format rounds to one decimal, so 1234.56 becomes "1,234.6" with the current
                // culture's separators. A null unit object adds nothing after the space.
                if (!fp.IsIsViscosityOnNull() && fp.IsViscosityOn)
                {
                    value = fp.Viscosity.ToString("###,##0.#") + " " + (ViscosityUnitObject.ViscosityUnitFromInt(fp.ViscosityUnit))?.ToString();
                    formulationParameters.Put("VISCOSITY", Literals.GetLiteral("VISCOSITY"), value);
                }

                return formulationParameters;
            }
        }

        /// <summary>
        /// RecipeInfoReport property of KeyValues
        /// </summary>
        protected KeyValuePairs RecipeInfoReport
        {
            get
            {
                // Recalculates the formulation every time this property is read, so each reader
                // triggers a fresh calculation.
                CalculateFormulation();

                KeyValuePairs recipeInfo = new KeyValuePairs();
                // With a predicted recipe, the section merges its recipe info, its expert-system
                // warnings and the target's offsets. Without one, the plain RecipeInfo is
                // returned. PredictedRecipe itself must not be null here.
                if (PredictedRecipe.Sample.Count > 0)
                {
                    recipeInfo.Merge(SampleBO.GetFirstSampleRecipeInfo(PredictedRecipe));
                    recipeInfo.Merge(SampleBO.GetFirstSampleSEWarnings(PredictedRecipe));
                    recipeInfo.Merge(RecipeImpl.GetOffsetsInfo(Target));
                }
                else
                    recipeInfo = RecipeInfo;

                return recipeInfo;
            }
        }

        /// <summary>
        /// Gets all the info and opens the report wizard form
        /// </summary>	
        public void ReportFromTemplate()
        {
            if (!HasStandard()) return;

            // The selection dialog is limited to recipe report templates. Only the first selected
            // row is used, and cancelling or selecting nothing shows no report.
            ReportSettingsSelectionForm template = new ReportSettingsSelectionForm();
            template.BrowseAllReportTemplates = false;
            template.BrowseAllRecipeReportTemplates = true;
            if (template.ShowDialog() == DialogResult.OK)
            {
                if (template.ReportSettingsRows != null && template.ReportSettingsRows.Length > 0)
                {
                    ReportSettingsImpl reportSettingsImpl = new ReportSettingsImpl(template.ReportSettingsRows[0]);
                    Report(reportSettingsImpl);
                }
            }
        }

        /// <summary>
        /// State is walked as a dictionary, and every value implementing IRecipeWizardStep is reset
        /// to its defaults. Values of other types are skipped.
        /// </summary>
        public void InitStepsWithDefaults()
        {
            foreach (System.Collections.DictionaryEntry o in State)
            {
                if (o.Value is IRecipeWizardStep)
                {
                    IRecipeWizardStep wizardStep = o.Value as IRecipeWizardStep;
                    wizardStep.InitWithDefaults();
                }
            }
        }

        /// <summary>
        /// Same walk over State as InitStepsWithDefaults, but each wizard step applies the user's
        /// permissions instead.
        /// </summary>
        public void InitStepsWithPermissions()
        {
            foreach (System.Collections.DictionaryEntry o in State)
            {
                if (o.Value is IRecipeWizardStep)
                {
                    IRecipeWizardStep wizardStep = o.Value as IRecipeWizardStep;
                    wizardStep.InitWithPermissions();
                }
            }
        }

        #endregion

        #region Handle Gui Settings

        /// <summary>
        /// Mirrors the form's flag, so callers can tell whether a calculation is running without
        /// holding the form.
        /// </summary>
        internal bool InCalculation
        {
            get
            {
                return RecipeCalculationForm.InCalculation;
            }
        }

		/// <summary>
		/// Steps are checked in wizard order. The first invalid step is navigated to and false is
		/// returned at once, so later steps are not checked and the user lands on the earliest
		/// problem.
		/// </summary>
		internal bool IsValid()
        {
            if (!ColorantSetSelectionControl.IsValid())
            {
                ToColorantSetSelection();
                return false;
            }
            if (!StandardSelectionControl.IsValid())
            {
                ToStandardSelection();
                return false;
            }
            if (!ColorantSelectionControl.IsValid())
            {
                ToColorantSelection();
                return false;
            }
            if (!CustomPropertiesControl.IsValid())
            {
                ToCustomProps();
                return false;
            }
            if (!FormulationControl.IsValid())
            {
                ToFormulation();
                return false;
            }
            if (!ExpertSystemControl.IsValid())
            {
                ToExpertSystem();
                return false;
            }
            if (!RecipeResultControl.IsValid())
            {
                ToRecipe();
                return false;
            }
            return true;
        }

        #endregion

        #region Collect Data

        /// <summary>
        /// CollectCalculationParameters runs before the target is built because
        /// CollectTargetForCorrection passes CalculationParameters to colormatch when copying
        /// values and applying offsets.
        /// </summary>
        public void CollectDataForCorrection()
        {
            CollectCalculationParameters();
            CollectTargetForCorrection();
            CollectSumConstraintsParameters();
            CollectCalculationParameters();
            CollectFormulationParameters();
            CollectExpertSystemParameters();
        }

        /// <summary>
        /// Same order as for correction, with the target built fresh from the standard and the
        /// template data collected last.
        /// </summary>
        public void CollectDataForRecipe()
        {
            CollectCalculationParameters();
            CollectTargetForRecipe();
            CollectSumConstraintsParameters();
            CollectCalculationParameters();
            CollectFormulationParameters();
            CollectExpertSystemParameters();
            CollectTemplateData();
        }

        /// <summary>
        /// The blank target does not use CalculationParameters, so it is built first. Parameters
        /// are collected after it.
        /// </summary>
        public void CollectDataForTemplate()
        {
            CollectTargetForTemplate();
            CollectSumConstraintsParameters();
            CollectCalculationParameters();
            CollectFormulationParameters();
            CollectExpertSystemParameters();
            CollectTemplateData();
        }

        /// <summary>
        /// Replaces the target with a single new Target-type sample row holding default values and
        /// a fresh sequential Guid. It then fills the row from the step controls and ends by
        /// computing Lab and preview.
        /// </summary>
        private void CollectTargetForTemplate()
        {
            Target.Clear();
            Target.Sample.AddSampleRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                (int)Selratia.Domain.Constants.SAMPLE_TYPE.Target,
                Guid.Empty,
                Guid.Empty, // Backing
                "", // name
                "", // comment
                0.0, // contrast
                0.0, // thickness
                0.0,  // colorant_pigmentload
                0.0,  // Gloss
                0.0,  // Clarity
                0,
                0,
                0.0, // Titer
                0.0, // Viscosity
                0.0, // ViscosityTemperature
                0.0,
                0.0,
                DateTime.UtcNow,
                DateTime.UtcNow,
                0,
                (decimal)0.1,
                false,
                10.0,
                false,
                100.0,
                "",
                0,
                System.DateTime.UtcNow,
                0.0,
                0.0,
                0.0,
                "",
                0,
                0,
                false,
                ""
            );

            // When a TargetOID is known, the row takes it instead of the generated Guid.
            SampleDS.SampleRow sampleRow = Target.Sample[0];
            if (this.TargetOID != Guid.Empty)
            {
                sampleRow.Sample_OID = this.TargetOID;
            }
            // The linked sample references and the expiration date start as null, because a
            // template target has no related samples.
            sampleRow.SetWhitebase_SampleOIDNull();
            sampleRow.SetFulltone_Sample_OIDNull();
            sampleRow.SetGrouping_Sample_OIDNull();
            sampleRow.SetMaster_Sample_OIDNull();
            sampleRow.SetExpirationDateNull();

            this.CollectContrastThicknessTiter(this.Target);
            CollectLabChOffsetAndCorrection(Target);
            // With no backing sample the link is nulled; otherwise it points at the first backing
            // sample.
            if (Backing.Sample.Count == 0)
            {
                sampleRow.SetBacking_Sample_OIDNull();
            }
            else
            {
                sampleRow.Backing_Sample_OID = Backing.Sample[0].Sample_OID;
            }

            // Lab values and the colour preview are computed only after contrast, thickness,
            // offsets and backing are set, so they use those values.
            Target.CalculateLabAndColorPreview(true);
        }

        /// <summary>
        /// Does nothing when there is no standard. Otherwise it copies the standard into Target
        /// with new identifiers, applies the control values and offsets, and copies the result to
        /// TargetCorrected.
        /// </summary>
        private void CollectTargetForRecipe()
        {
            if (Standard.Sample.Count > 0)
            {
                string standardName = Standard.Sample[0].Name;
                // A name typed in the standard text box overwrites the standard's name before the
                // copy, so the target carries the edited name.
                if (standardName != null && standardName !=
                    StandardSelectionControl.textEditStandard.Text)
                {
                    Standard.Sample[0].Name = StandardSelectionControl.textEditStandard.Text;
                }
                // The copy keeps the standard's rows, and CreateNewGuids then gives them new
                // identifiers.
                Target.Set(Standard, false);
                Target.CreateNewGuids();
                CollectContrastThicknessTiter(this.Target);
                CollectLabChOffsetAndCorrection(Target);
                if (Backing.Sample.Count == 0)
                {
                    Target.Sample[0].SetBacking_Sample_OIDNull();
                }
                else
                {
                    Target.Sample[0].Backing_Sample_OID = Backing.Sample[0].Sample_OID;
                }
                // Values are copied from the standard before the offset is applied, and only then
                // is the target copied to TargetCorrected. Reordering these steps would change
                // what lands in TargetCorrected.
                colormatch.CopyValuesToTarget(Target, Standard, CalculationParameters);
                colormatch.ApplyOffsetToTarget(Target, CalculationParameters);
                CopyTargetSampleToCorrected(Target);

                if (Log?.IsDebugEnabled == true)
                {
                    Log?.Debug(DebugHelper.DumpDataSet(TargetCorrected));
                }
            }
        }

        /// <summary>
        /// Unlike the recipe path, this runs even without a standard row, and it relies on
        /// Standard.Set leaving Target with at least one sample row.
        /// </summary>
        private void CollectTargetForCorrection()
        {
            if (Standard.Sample.Count > 0 && Standard.Sample[0].Name !=
                StandardSelectionControl.textEditStandard.Text)
            {
                Standard.Sample[0].Name = StandardSelectionControl.textEditStandard.Text;
            }

            // The previous target is moved to GarbageSamples before being overwritten. The
            // FindBySample_OID lookup keeps the same target from being added twice.
            if ((Target.Sample.Count > 0) && (GarbageSamples.Sample.FindBySample_OID(Target.Sample[0].Sample_OID) == null))
            {
                Log?.Info($"CollectTargetForCorrection GarbageSamples + Target {Target.Sample[0].Sample_OID}");
                Log?.InfoFormat("CollectTargetForCorrection GarbageSamples + Target {0}", Target.Sample[0].Sample_OID);

                GarbageSamples.Merge(Target);
            }
            Target.Set(Standard, false);
            Target.CreateNewGuids();
            CollectContrastThicknessTiter(this.Target);
            CollectLabChOffsetAndCorrection(Target);
            if (Backing.Sample.Count == 0)
            {
                Target.Sample[0].SetBacking_Sample_OIDNull();
            }
            else
            {
                Target.Sample[0].Backing_Sample_OID = Backing.Sample[0].Sample_OID;
            }
            colormatch.CopyValuesToTarget(Target, Standard, CalculationParameters);
            colormatch.ApplyOffsetToTarget(Target, CalculationParameters);
            CopyTargetSampleToCorrected(Target);

            if (Log?.IsDebugEnabled == true)
            {
                Log?.Debug(@"TARGET FOR CORRECTION");
                Log?.Debug(DebugHelper.DumpDataSet(TargetCorrected));
            }
        }

        /// <summary>
        /// Writes contrast, thickness and titer from the standard step into the first sample row. A
        /// parse failure never throws out of here; each value falls back to NaN, null or a default.
        /// </summary>
        internal void CollectContrastThicknessTiter(SampleDS sample)
        {
            double d;
            SampleDS.SampleRow row = sample.Sample[0];
            try
            {
                d = DevExpressHelperWin.ParseDouble(StandardSelectionControl.textEditContrast);
                // Contrast is clamped to at least 0.01, so 0.005 is stored as 0.01. Unparsable
                // input stores NaN.
                row.Contrast = d < 0.01 ? 0.01 : d;
            }
            catch
            {
                row.Contrast = double.NaN;
            }
            if (StandardSelectionControl.UseThicknessDefinition)
            {
                try
                {
                    double relativeThickness = StandardSelectionControl.GetRelativeThicknessFromThicknessDefinition();
                    double colorantSetThickness = GetColorantSetThickness();

                    double absoluteThickness;

                    // A NaN relative thickness means the colorant set thickness is used as is.
                    // Otherwise it is scaled, for example 0.05 × 1.2 = 0.06.
                    if (double.IsNaN(relativeThickness))
                    {
                        absoluteThickness = colorantSetThickness;
                    }
                    else
                    {
                        absoluteThickness = colorantSetThickness * relativeThickness;
                    }

                    // NaN or values under 1e-07 are stored as null thickness rather than zero.
                    if (double.IsNaN(absoluteThickness) || (absoluteThickness < 1e-07))
                    {
                        row.SetThicknessNull();
                    }
                    else
                    {
                        row.Thickness = absoluteThickness;
                        Log?.DebugFormat("Using ThicknessDefinition => use for SE: '{0}'.", absoluteThickness);
                    }
                    // The definition is consumed here. The flag in the formulation parameters is
                    // cleared and the relative thickness is kept for later use.
                    FormulationParameters.FormulationParameter[0].UseThicknessDefinition = false;
                    FormulationParameters.FormulationParameter[0].ThicknessDefinitionRelativeThickness = relativeThickness;

                }
                catch
                {
                    Log?.Debug("Error while reading the ColorantSet.");
                    row.SetThicknessNull();
                }
            }
            else
            {
                try
                {
                    // Manual thickness is parsed and converted to millimetres from the unit the
                    // user chose, so row.Thickness is always in millimetres.
                    d = DevExpressHelperWin.ParseDouble(StandardSelectionControl.textEditThickness);
                    Selratia.Specify.Domain.Models.SampleAggregate.THICKNESS_UNIT thicknessUnit = GetThicknessUnit();
                    d = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessToMillimeter(d, thicknessUnit);
                    row.Thickness = d;
                }
                catch
                {
                    row.SetThicknessNull();
                }
            }
            try
            {
                // Titer is read only for colorant sets that use it, and the topcoat value is then
                // cleared. Other sets get a null titer.
                if ((this.ColorantSet != null) && (this.ColorantSet.HasTiter))
                {
                    d = DevExpressHelperWin.ParseDouble(StandardSelectionControl.textEditTiter);
                    row.Titer = d;
                    row.SetTopcoatNull();
                }
                else
                {
                    row.SetTiterNull();
                }
            }
            catch
            {
                // On a parse failure the titer falls back to the colorant set's default, or to its
                // sub-industry default when that is null. It is null when there is no colorant set
                // row.
                if (ColorantSet != null && ColorantSet.ColorantSet.Count > 0)
                {
                    ColorantSetDS.ColorantSetRow csRow = ColorantSet.ColorantSet[0];
                    row.Titer = csRow.IsDefaultTiterNull() ? csRow.GetSubIndustryOrDefault().DefaultTiter : csRow.DefaultTiter;
                }
                else
                    row.SetTiterNull();
            }
        }

        internal void CollectLabChOffsetAndCorrection(SampleDS sample)
        {
            // All five offsets are zeroed first, so only the three fields of the chosen mode keep
            // values. Lab mode fills L, a and b; LCh mode fills L, C and h.
            SampleDS.SampleRow row = sample.Sample[0];
            // store offsets in DB
            row.Offset_L = 0.0;
            row.Offset_a = 0.0;
            row.Offset_b = 0.0;
            row.Offset_C = 0.0;
            row.Offset_h = 0.0;
            if ((bool)this.StandardSelectionControl.radioGroupLab_LCh.EditValue)
            {
                row.Offset_L = DevExpressHelperWin.GetTextEditValueAsDouble(StandardSelectionControl.textEdit_LOffset);
                row.Offset_a = DevExpressHelperWin.GetTextEditValueAsDouble(StandardSelectionControl.textEdit_aOffset);
                row.Offset_b = DevExpressHelperWin.GetTextEditValueAsDouble(StandardSelectionControl.textEdit_bOffset);
            }
            else
            {
                row.Offset_L = DevExpressHelperWin.GetTextEditValueAsDouble(StandardSelectionControl.textEdit_LOffset2);
                row.Offset_C = DevExpressHelperWin.GetTextEditValueAsDouble(StandardSelectionControl.textEdit_COffset);
                row.Offset_h = DevExpressHelperWin.GetTextEditValueAsDouble(StandardSelectionControl.textEdit_hOffset);
            }
            // The chosen mode is stored in the user settings, so the same radio selection applies
            // next time.
            UserSettings.Instance.OffsetType = (bool)this.StandardSelectionControl.radioGroupLab_LCh.EditValue;

            // store correction in DB
            double instrCorrValue = (double)StandardSelectionControl.spinEditInstrumentCorrection.Value;
            float renderCorrValue = (float)StandardSelectionControl.spinEditInstrumentOffsetNew.Value;
            foreach (SampleDS.SpectrumRow specRow in sample.Spectrum)
            {
                specRow.InstrumentCorrection = instrCorrValue;
            }
            sample.Sample[0].RenderCorrection = renderCorrValue;

        }

        #endregion
    }
}
