/*
 * Builds a recipe report from report settings plus recipe content. The RecipeImpl constructor
 * precomputes every chart, key-value list and print table from the recipe's last sequence, plus
 * one ingredient table per sequence. Another constructor takes those pieces ready-made, and the
 * settings-only constructors leave them unset. CreateReport maps each visible building block to a
 * titled block, whose subreports CreateSubreports picks by building-block id from the stored
 * pieces. The static CreateRecipePrintTable overloads format ingredient tables, either for one
 * sample or comparing a physical and a predicted sample.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Biz.Sample;
using Selratia.Biz.Datasets;
using Selratia.Reporting.Subreports;
using Selratia.Print;
using Selratia.Controls;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Services.Enumerations;

namespace Selratia.Reporting.Reports
{
    //------------------------------------------------------------------------
    public class RecipeReport : Report
    {
        RecipeReportSettingsImpl recipeReportSettings;
        /// <summary>
        /// Holds one table per recipe sequence when built from a RecipeImpl, or a single table when
        /// built from parts. Entries can be null, because CreateRecipePrintTable returns null for a
        /// sequence with neither sample.
        /// </summary>
        readonly List<PrintTable> recipePrintTable = new List<PrintTable>();
        readonly KeyValuePairs recipeParameters;
        readonly KeyValuePairs formulationParameters;
        readonly KeyValuePairs instrumentSettings;
        readonly KeyValuePairs recipeCustomProperties;
        readonly PrintTable colorimetricPrintTable;
        readonly PrintTable spectraPrintTable;
        readonly PrintTable specCondPrintTable;
        /// <summary>
        /// May be null; CreateSubreports treats a null list as empty, so the delta building block
        /// then yields no subreports.
        /// </summary>
        readonly IList<PrintTable> deltaPrintTables;
        readonly IRepaintable spectrumImage;
        readonly IRepaintable cieLabImage;
        readonly IRepaintable previewImage;
        readonly string name;
        readonly string id;
        //------------------------------------------------------------------------
        public RecipeReport(RecipeReportSettingsImpl recipeReportSettingsImpl)
        {
            // Settings-only constructors leave every content field null and the recipe table list
            // empty, so ReportID and ReportName return null.
            this.RecipeReportSettings = recipeReportSettingsImpl;
            this.ReportImpl = this.RecipeReportSettings;
        }//------------------------------------------------------------------------

        public RecipeReport(ReportSettingsImpl reportSettingsImpl)
        {
            this.RecipeReportSettings = new RecipeReportSettingsImpl(reportSettingsImpl);
            this.ReportImpl = this.RecipeReportSettings;
        }//------------------------------------------------------------------------

        /// <summary>
        /// Uses the recipe's own stored report settings.
        /// </summary>
        public RecipeReport(RecipeImpl recipeImpl)
            : this(recipeImpl, recipeImpl.RecipeReportSettingsImpl)
        { }

        public RecipeReport(RecipeImpl recipeImpl, ReportImpl reportSettingsImpl)
        {
            // reportSettingsImpl must actually be a ReportSettingsImpl, or this cast throws
            // InvalidCastException.
            this.RecipeReportSettings = new RecipeReportSettingsImpl((ReportSettingsImpl)reportSettingsImpl);
            this.ReportImpl = this.RecipeReportSettings;

            ColormatchSpectrumChart colormatchSpectrumChart = new ColormatchSpectrumChart();
            colormatchSpectrumChart.RecipeSequence = recipeImpl.LastRecipeSequence;
            // Defaults are applied first, so without a stored settings row the chart keeps its
            // defaults. Only the first row is read, and any further rows are ignored.
            colormatchSpectrumChart.SetValuesToDefault();
            if (this.RecipeReportSettings.SpectrumChartSettings.SpectrumChartSettings.Count > 0)
            {
                SpectrumChartSettingsDS.SpectrumChartSettingsRow row = this.RecipeReportSettings.SpectrumChartSettings.SpectrumChartSettings[0];
                // A null AutoZoom or ShowLegend column counts as false.
                colormatchSpectrumChart.AutoZoomOrdinal = (!row.IsAutoZoomNull() && row.AutoZoom);
                colormatchSpectrumChart.ShowLegend = (!row.IsShowLegendNull() && row.ShowLegend);

                // A null MinY or MaxY falls back to a 0 to 100 y range.
                colormatchSpectrumChart.YMin = row.IsMinYNull() ? 0 : row.MinY;
                colormatchSpectrumChart.YMax = row.IsMaxYNull() ? 100 : row.MaxY;

            }
            // Called after all chart values are set, so the view reflects them before the chart is
            // stored as the spectrum image.
            colormatchSpectrumChart.UpdateView();
            this.spectrumImage = colormatchSpectrumChart;

            CIELabChartStatic cieLabChart = new CIELabChartStatic(CieLabChartNplot.AllAngles);
            cieLabChart.RecipeSequence = recipeImpl.LastRecipeSequence;
            this.cieLabImage = cieLabChart;


            ColormatchShadePreview preview = new ColormatchShadePreview();
            preview.RecipeSequence = recipeImpl.LastRecipeSequence;
            this.previewImage = preview;

            // The custom property container must be a CustomPropertyContainerImpl, or this cast
            // throws.
            CustomPropertyContainerImpl customProperties = (CustomPropertyContainerImpl)recipeImpl.CustomProperties;

            this.recipeCustomProperties = customProperties.GetLabelsAndDisplayValues(null, true);

            this.formulationParameters = recipeImpl.LastRecipeSequence.FormulationParametersReport;
            this.instrumentSettings = recipeImpl.LastRecipeSequence.InstrumentSettings;
            this.recipeParameters = recipeImpl.LastRecipeSequence.RecipeInfo;

            // Unlike the other content, which comes only from LastRecipeSequence, the ingredient
            // tables cover every sequence in RecipeSequences order.
            foreach (RecipeSequenceImpl recipeSequence in recipeImpl.RecipeSequences)
            {
                this.recipePrintTable.Add(CreateRecipePrintTable(recipeSequence));
            }

            // The sequence and colorant set must be assigned before UpdateColorimetricData, whose
            // titles, captions and values are read straight after into the print table.
            ColorimetricDataControl colorimetricDataControl = new ColorimetricDataControl();
            colorimetricDataControl.RecipeSequence = recipeImpl.LastRecipeSequence;
            colorimetricDataControl.ColorantSetBO = recipeImpl.ColorantSetBO;
            colorimetricDataControl.UpdateColorimetricData();

            this.colorimetricPrintTable = new PrintTable(
                colorimetricDataControl.ColorimetricDataTitles,
                colorimetricDataControl.ColorimetricDataCaptions,
                colorimetricDataControl.ColorimetricSelveRas,
                colorimetricDataControl.ColorimetricDataValues,
                null);

            SpectraTableControl spectraTableControl = new SpectraTableControl(false);
            spectraTableControl.RecipeSequence = recipeImpl.LastRecipeSequence;
            this.spectraPrintTable = spectraTableControl.PrintTable;


            MultiDeltaGridControl multiDeltaGridControl = new MultiDeltaGridControl();
            multiDeltaGridControl.RecipeSequence = recipeImpl.LastRecipeSequence;
            this.deltaPrintTables = multiDeltaGridControl.PrintTables;

            SpectrumConditionsControl spectrumConditionsControl = new SpectrumConditionsControl();
            spectrumConditionsControl.RecipeSequence = recipeImpl.LastRecipeSequence;

            this.specCondPrintTable = spectrumConditionsControl.PrintTable;

            // The display name joins the recipe name with the last sequence number. For example, a
            // recipe named Blue whose last sequence is 3 gives "Blue (3)".
            this.name = recipeImpl.Name + " (" + recipeImpl.LastRecipeSequence.Sequence.ToString() + ")";
            this.id = recipeImpl.ID;
        }//------------------------------------------------------------------------

        /// <summary>
        /// Takes precomputed content, for callers that already built the pieces; only a single
        /// ingredient table is stored in this case.
        /// </summary>
        public RecipeReport(
            RecipeReportSettingsImpl recipeReportSettingsImpl,
            IRepaintable spectrumImage,
            IRepaintable cieLabImage,
            IRepaintable previewImage,
            KeyValuePairs recipeCustomProperties,
            KeyValuePairs formulationParameters,
            KeyValuePairs instrumentSettings,
            KeyValuePairs recipeParameters,
            PrintTable recipePrintTable,
            PrintTable colorimetricPrintTable,
            PrintTable spectraPrintTable,
            IList<PrintTable> deltaPrintTables,
            PrintTable specCondPrintTable,
            string name,
            string id)
        {
            RecipeReportSettings = recipeReportSettingsImpl;
            this.ReportImpl = this.RecipeReportSettings;

            this.recipeParameters = recipeParameters;
            this.formulationParameters = formulationParameters;
            this.instrumentSettings = instrumentSettings;
            this.recipeCustomProperties = recipeCustomProperties;
            this.recipePrintTable.Add(recipePrintTable);
            this.colorimetricPrintTable = colorimetricPrintTable;
            this.spectraPrintTable = spectraPrintTable;
            this.deltaPrintTables = deltaPrintTables;

            this.specCondPrintTable = specCondPrintTable;

            this.spectrumImage = spectrumImage;
            this.cieLabImage = cieLabImage;
            this.previewImage = previewImage;

            this.name = name;
            this.id = id;
        }//------------------------------------------------------------------------

        RecipeReportSettingsImpl RecipeReportSettings
        {
            get { return this.recipeReportSettings; }
            set { this.recipeReportSettings = value; }
        }//------------------------------------------------------------------------

        /// <summary>
        /// Builds one block per visible building block, in settings order. A block whose id
        /// CreateSubreports does not recognise is still added, only with no subreports.
        /// </summary>
        public override void CreateReport()
        {
            foreach (IBuildingBlock buildingBlockImpl in this.ReportImpl.BuildingBlockList)
            {
                if (buildingBlockImpl.Visible)
                {
                    Block block = new Block(this.ReportImpl);
                    block.MajorTitle = buildingBlockImpl.DisplayName;
                    block.Subreports.AddRange(this.CreateSubreports(buildingBlockImpl));
                    this.Blocks.Add(block);
                }
            }
            base.CreateReport();
        }//------------------------------------------------------------------------

        public override string ReportID
        {
            get { return this.id; }
        }//------------------------------------------------------------------------

        public override string ReportName
        {
            get { return this.name; }
        }//------------------------------------------------------------------------

        /// <summary>
        /// Selects the stored content for the block's id through one if/else chain, so each id
        /// gives at most one kind of subreport. An unknown id returns an empty list.
        /// </summary>
        IEnumerable<Subreport> CreateSubreports(IBuildingBlock block)
        {
            List<Subreport> subreportList = new List<Subreport>();//------------------------------------------------------------------------

            if (block.BuildingBlockId == BuildingBlock.RECIPE_PARAMETERS.BuildingBlockId)
            {
                KeyValuePairsSubreport kvpSubreport = new KeyValuePairsSubreport(block, new KeyValuePairsSettingsDS());
                kvpSubreport.KeyValuePairs = this.recipeParameters;
                subreportList.Add(kvpSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.FORMULATION_PARAMETERS.BuildingBlockId)
            {
                KeyValuePairsSubreport kvpSubreport = new KeyValuePairsSubreport(block, new KeyValuePairsSettingsDS());
                kvpSubreport.KeyValuePairs = this.formulationParameters;
                subreportList.Add(kvpSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.INSTRUMENT_SETTINGS.BuildingBlockId)
            {
                KeyValuePairsSubreport kvpSubreport = new KeyValuePairsSubreport(block, new KeyValuePairsSettingsDS());
                kvpSubreport.KeyValuePairs = this.instrumentSettings;
                subreportList.Add(kvpSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.RECIPE_CUSTOM_PROPERTIES.BuildingBlockId)
            {
                KeyValuePairsSubreport kvpSubreport = new KeyValuePairsSubreport(block, new KeyValuePairsSettingsDS());
                kvpSubreport.KeyValuePairs = this.recipeCustomProperties;
                subreportList.Add(kvpSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.SOLID_RECIPE.BuildingBlockId)
            {
                // One subreport per stored ingredient table, which means one per recipe sequence
                // when the report came from a RecipeImpl.
                foreach (PrintTable printTable in this.recipePrintTable)
                {
                    PrintTableSubreport printTableSubreport = new PrintTableSubreport(block, printTable, true, true);
                    subreportList.Add(printTableSubreport);
                }
            }
            else if (block.BuildingBlockId == BuildingBlock.COLORIMETRIC_DATA.BuildingBlockId)
            {
                PrintTableSubreport printTableSubreport = new PrintTableSubreport(block, this.colorimetricPrintTable);
                subreportList.Add(printTableSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.SPECTRA_DATA.BuildingBlockId)
            {
                PrintTableSubreport printTableSubreport = new PrintTableSubreport(block, this.spectraPrintTable);
                subreportList.Add(printTableSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.DELTA_DATA.BuildingBlockId)
            {
                // One subreport per delta table, in list order.
                foreach (PrintTable printTable in this.deltaPrintTables ?? new List<PrintTable>())
                {
                    PrintTableSubreport printTableSubreport = new PrintTableSubreport(block, printTable);
                    subreportList.Add(printTableSubreport);
                }
            }
            else if (block.BuildingBlockId == BuildingBlock.SPECTRUM_CONDITIONS.BuildingBlockId)
            {
                PrintTableSubreport printTableSubreport = new PrintTableSubreport(block, this.specCondPrintTable);
                subreportList.Add(printTableSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.SPECTRAL_CURVES.BuildingBlockId)
            {
                RepaintableSubreport repaintableSubreport = new RepaintableSubreport(block, this.spectrumImage);
                subreportList.Add(repaintableSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.CIELAB_CHART.BuildingBlockId)
            {
                RepaintableSubreport repaintableSubreport = new RepaintableSubreport(block, this.cieLabImage);
                subreportList.Add(repaintableSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.SHADE_PREVIEW.BuildingBlockId)
            {
                RepaintableSubreport repaintableSubreport = new RepaintableSubreport(block, this.previewImage);
                subreportList.Add(repaintableSubreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.IMAGE.BuildingBlockId)
            {
                // The image content comes from the report settings' ImageSettings, not from recipe
                // data, so it is available with every constructor.
                ImageSubreport imageSubreport = new ImageSubreport(block, this.RecipeReportSettings.ImageSettings);
                subreportList.Add(imageSubreport);
            }

            return subreportList;

        }//------------------------------------------------------------------------

        /// <summary>
        /// When both samples exist the table compares them; otherwise the predicted sample is
        /// preferred over the physical one. With neither sample, null is returned and no title is
        /// set.
        /// </summary>
        public static PrintTable CreateRecipePrintTable(RecipeSequenceImpl recipeSequenceImpl)
        {
            PrintTable printTable = null;

            if (recipeSequenceImpl.PhysicalSample != null && recipeSequenceImpl.PredictedSample != null)
            {
                printTable = CreateRecipePrintTable(new DeltaSampleImpl(recipeSequenceImpl));
            }
            else
            {
                SampleImpl sample = recipeSequenceImpl.PhysicalSample;
                if (recipeSequenceImpl.PredictedSample != null)
                {
                    sample = recipeSequenceImpl.PredictedSample;
                }

                if (sample != null)
                {
                    printTable = CreateRecipePrintTable(sample);
                }
            }

            if (printTable != null)
            {
                // The title is the localized SEQUENCE literal, a space, then the sequence number,
                // e.g. the literal followed by " 2" for sequence 2.
                printTable.TableTitle = Literals.Instance.GetLiteral("SEQUENCE") + " " + recipeSequenceImpl.Sequence.ToString();
            }

            return printTable;
        }
        /// <summary>
        /// Builds a seven-column comparison table: name, lot, solids concentration and formulation
        /// concentration for each of the two samples, then the formulation concentration delta.
        /// </summary>
        public static PrintTable CreateRecipePrintTable(DeltaSampleImpl deltaSampleImpl)
        {
            IList<DeltaIngredientImpl> deltaIngredientsImpl = deltaSampleImpl.DeltaIngredients;





            IList<IList<string>> ingredientStrings = new List<IList<string>>(deltaIngredientsImpl.Count);
            foreach (DeltaIngredientImpl deltaIngredientImpl in deltaIngredientsImpl)
            {
                List<string> values = new List<string>(6);
                // Name and lot come from the first sample's ingredient, or from the second one
                // when the ingredient exists only in the second sample.
                values.Add(deltaIngredientImpl.RecipeIngredientImpl1 == null ? deltaIngredientImpl.RecipeIngredientImpl2.Name : deltaIngredientImpl.RecipeIngredientImpl1.Name);
                values.Add(deltaIngredientImpl.RecipeIngredientImpl1 == null ? deltaIngredientImpl.RecipeIngredientImpl2.LotNumber : deltaIngredientImpl.RecipeIngredientImpl1.LotNumber);
                values.Add(deltaIngredientImpl.Concentration1Display);
                values.Add(deltaIngredientImpl.FormulationConcentration1Display);
                values.Add(deltaIngredientImpl.Concentration2Display);
                values.Add(deltaIngredientImpl.FormulationConcentration2Display);
                values.Add(deltaIngredientImpl.DeltaFormulationConcentrationDisplay);
                ingredientStrings.Add(values);
            }

            // The totals row leaves the name and lot columns blank and lines up the sums under the
            // five numeric columns.
            List<string> totalsStrings = new List<string>()
                    {
                        "",
                        "",
                        deltaSampleImpl.SumConcentration1Display,
                        deltaSampleImpl.SumFormulationConcentration1Display,
                        deltaSampleImpl.SumConcentration2Display,
                        deltaSampleImpl.SumFormulationConcentration2Display,
                        deltaSampleImpl.SumDeltaFormulationConcentrationDisplay
                    };

            return new PrintTable(new List<string>() { Literals.Instance.GetLiteral("INGREDIENT_NAME"),
                        Literals.Instance.GetLiteral("LOT_NUMBER"),
                        "%[" + Literals.Instance.GetLiteral("SOLIDS") + "]", "[" + Literals.Instance.GetLiteral("WEIGHT") + "]",
                        "%[" + Literals.Instance.GetLiteral("SOLIDS") + "]", "[" + Literals.Instance.GetLiteral("WEIGHT") + "]",
                        "+[" + Literals.Instance.GetLiteral("WEIGHT") + "]" },
                        ingredientStrings,
                        totalsStrings);
        }//------------------------------------------------------------------------

        /// <summary>
        /// Builds a four-column table of name, lot, solids concentration and amount, one row per
        /// ingredient of the sample's solid recipe, in ingredient order.
        /// </summary>
        public static PrintTable CreateRecipePrintTable(SampleImpl sampleImpl)
        {
            IList<IList<string>> ingredientStrings = new List<IList<string>>(sampleImpl.SolidRecipe.Ingredients.Count);

            foreach (IRecipeIngredient recipeIngredient in sampleImpl.SolidRecipe.Ingredients)
            {
                List<string> values = new List<string>(3);
                values.Add(recipeIngredient.Name);
                values.Add(recipeIngredient.LotNumber);
                values.Add(recipeIngredient.ConcentrationDisplay);
                values.Add(recipeIngredient.AmountDisplay);

                ingredientStrings.Add(values);
            }

            // Totals sit under the concentration and amount columns, with blanks in the name and
            // lot columns.
            List<string> totalsStrings = new List<string>()
                    {
                        "",
                        "",
                        sampleImpl.SolidRecipe.SumConcentrationDisplay,
                        sampleImpl.SolidRecipe.SumAmountDisplay
                    };

            return new PrintTable(new List<string>() { Literals.Instance.GetLiteral("INGREDIENT_NAME"),
                        Literals.Instance.GetLiteral("LOT_NUMBER"),
                        "%[" + Literals.Instance.GetLiteral("SOLIDS") + "]", "[" + Literals.Instance.GetLiteral("WEIGHT") + "]" },
                        ingredientStrings,
                        totalsStrings);
        }//------------------------------------------------------------------------

    }
}
