/*
 * Prints a dispensed recipe on the built-in dispenser layouts, label and recipe sheet, and checks
 * the text in the exported PDF. Three small private classes implement the report's data
 * interfaces: a recipe holds one sequence, which holds its ingredients, and every member the test
 * does not set gives null, zero or an empty list. The recipe, wrapped in a BindingList with the
 * WinForms data source factory, goes into an AdvancedRecipeReport with one of the designer's
 * default settings. The PDF bytes are searched for the text-showing operators of the expected
 * strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Reporting;
using Selratia.Framework.Collections;
using Selratia.Reporting.Reports;
using Selratia.Reporting.Windows.Reports;
using Xunit;

namespace Enterprise.Tests
{
    public class DispenserReportLayoutTests
    {
        /// <summary>
        /// Only the name, dispense code and dispense amount are set by the test, so the layouts
        /// must print with every other ingredient value null or zero.
        /// </summary>
        private sealed class Ingredient : IIngredientData
        {
            public string Name { get; set; } = "";
            public string? ProductCode => null;
            public string? LotNumber => null;
            public string? Comment => null;
            public double? SampleConcentration => null;
            public double? SampleFormulation => null;
            public string? SampleFormulationInUnits => null;
            public double? RecipeConcentration => null;
            public double? RecipeFormulation => null;
            public string? RecipeFormulationInUnits => null;
            public double? DeltaFormulation => null;
            public string? DeltaFormulationInUnits => null;
            public double CostPerUnit => 0;
            public double ProductionCost => 0;
            public double? ColorantConcentration => null;
            public double? BinderConcentration => null;
            /// <summary>
            /// A new id per instance, so the two ingredients never share one.
            /// </summary>
            public Guid IngredientOid { get; } = Guid.NewGuid();
            public string DispenseCode { get; set; } = "";
            public int DispenseType { get; set; }
            public double DispenseAmount { get; set; }
        }

        private sealed class RecipeSequence : IRecipeSequenceData
        {
            public int Sequence => 1;
            public string Name { get; set; } = "";
            public string ID { get; set; } = "";
            /// <summary>
            /// A fixed value, so the printed date does not depend on when the test runs.
            /// </summary>
            public DateTime Date => new DateTime(2026, 12, 1);
            public double? CostPerUnit => null;
            public double? ProductionCost => null;
            public string Illuminant => "D65";
            public int Observer => 10;
            public string CalculationModel => "";
            public string SpectrumConditions => "";
            public string PigmentLoad => "";
            public string Density => "";
            /// <summary>
            /// An empty image, so the layouts must cope with a recipe that has no colour preview.
            /// </summary>
            public byte[] ColorPreviewImage => Array.Empty<byte>();
            public string FolderName => "";
            public string SumSampleFormulationInUnits => "";
            public string SumRecipeFormulationInUnits => "";
            public string SumDeltaFormulationInUnits => "";
            public List<IIngredientData> IngredientData { get; set; } = new List<IIngredientData>();
            public List<IColorCoordinateData> TargetColorCoordinateData => new List<IColorCoordinateData>();
            public List<IColorCoordinateData> SampleColorCoordinateData => new List<IColorCoordinateData>();
            public List<IColorCoordinateData> RecipeColorCoordinateData => new List<IColorCoordinateData>();
            public List<IColorDifferenceData> RecipeColorDifferenceData => new List<IColorDifferenceData>();
            public List<IColorDifferenceData> SampleColorDifferenceData => new List<IColorDifferenceData>();
            public List<IStandardData> StandardData => new List<IStandardData>();
            public List<IStandardData> SubstrateData => new List<IStandardData>();
            public List<IStandardData> TargetData => new List<IStandardData>();
            public List<IStandardData> SampleData => new List<IStandardData>();
            public List<IStandardData> RecipeData => new List<IStandardData>();
        }

        private sealed class Recipe : IRecipeData
        {
            public List<ILabelValueData> CustomPropertyData { get; set; } = new List<ILabelValueData>();
            public List<ILabelValueData> CustomPropertyProductionData { get; set; } = new List<ILabelValueData>();
            public List<IRecipeSequenceData> RecipeSequenceData { get; set; } = new List<IRecipeSequenceData>();
            /// <summary>
            /// Both this and ActiveRecipeSequenceData take the last sequence in the list, so they
            /// throw on an empty list; the test always supplies exactly one.
            /// </summary>
            public IRecipeSequenceData LastRecipeSequenceData => RecipeSequenceData[RecipeSequenceData.Count - 1];
            public IRecipeSequenceData ActiveRecipeSequenceData => RecipeSequenceData[RecipeSequenceData.Count - 1];
            public List<ICanData> CanData { get; set; } = new List<ICanData>();
            public List<IColorantSetData> ColorantSetData => new List<IColorantSetData>();
            public List<IMachineData> MachineData { get; set; } = new List<IMachineData>();
            public List<ISiteData> SiteData { get; set; } = new List<ISiteData>();
            public string DisclaimerHtml { get; set; } = "";
        }

        /// <summary>
        /// The dispenser prints a can's label and recipe sheet on the built-in default layout when no template is chosen
        /// (ReportCreator.CreateReport(recipe, printSettings)): AdvancedRecipeReportDesigner's default settings, then an
        /// AdvancedRecipeReport over the recipe with the WinForms data source, as ReportCreator builds it.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DefaultDispenserLayoutPrintsTheDispensedRecipeWithItsIngredientLines(bool label)
        {
            // The recipe as DispenserReport fills it in for a dispensed can: site, machine, can, custom properties and each
            // ingredient's dispense code and amount.
            var recipe = new Recipe
            {
                RecipeSequenceData = new List<IRecipeSequenceData>
                {
                    new RecipeSequence
                    {
                        // The name is one of the strings checked in the PDF; the ID is set but not
                        // checked.
                        Name = "Signal red 3020",
                        ID = "RAL-3020",
                        IngredientData = new List<IIngredientData>
                        {
                            new Ingredient { Name = "Red oxide", DispenseCode = "R01", DispenseAmount = 62.5 },
                            new Ingredient { Name = "Titanium white", DispenseCode = "W02", DispenseAmount = 37.125 },
                        },
                    },
                },
                SiteData = new List<ISiteData> { new SiteReport { Name = "Shop 1", LabelName = "ACME Paints", LabelAddr1 = "Main Street 1" } },
                MachineData = new List<IMachineData> { new MachineReport { Name = "Dispenser A", Type = "Tinter", ShotFraction = 48 } },
                CanData = new List<ICanData> { new CanReport { Name = "1 l can", ActualAmount = 1000, NumberProduced = 2 } },
                CustomPropertyData = new List<ILabelValueData> { new KeyValuePairs.LabelValueItem("Customer", "Smith") },
            };

            // The label is checked for the site's label name and the recipe sheet for the machine
            // name (see the assertion below).
            var settings = label ? AdvancedRecipeReportDesigner.DefaultDispenserLabelSettings : AdvancedRecipeReportDesigner.DefaultDispenserRecipeSettings;
            // Without a stored design the report would have no default layout to print.
            Assert.NotNull(settings.ReportDesign);

            // using disposes the report when the test ends, after the export.
            using var report = new AdvancedRecipeReport(new BindingList<IRecipeData> { recipe }, settings, WinFormsDataSourceProvider.Factory<IRecipeData>());
            var pdf = new MemoryStream();
            report.ExportToPdf(pdf);

            // Code page 1252 decodes each byte to one character, so the ASCII operators and
            // strings stay searchable; this only works while the PDF's text operators appear
            // uncompressed in its bytes.
            var text = Encoding.GetEncoding(1252).GetString(pdf.ToArray());
            // A PDF shows a literal string as "(text) Tj"; for example Line("R01") gives "(R01)
            // Tj".
            string Line(string s) => "(" + s + ") Tj";
            Assert.Contains(Line("Signal red 3020"), text);
            Assert.Contains(Line("Smith"), text);
            Assert.Contains(Line("1 l can"), text);
            // Checks that the two settings really give different layouts.
            Assert.Contains(label ? Line("ACME Paints") : Line("Dispenser A"), text);
            // Each ingredient line: dispense code, name, dispensed amount, in the recipe's order.
            var red = text.IndexOf(Line("R01") + " T*\n" + Line("Red oxide") + " T*\n" + Line(62.5.ToString("0.000", CultureInfo.CurrentCulture)), StringComparison.Ordinal);
            // The layout writes each field on its own line (Tj, then T* to move to the next line),
            // so code, name and amount must come back to back; 37.125 formatted as "0.000" stays
            // "37.125", while 62.5 above becomes "62.500" (with the current culture's decimal
            // sign).
            var white = text.IndexOf(Line("W02") + " T*\n" + Line("Titanium white") + " T*\n" + Line(37.125.ToString("0.000", CultureInfo.CurrentCulture)), StringComparison.Ordinal);
            // Greater than zero rather than not -1: the file starts with its header, so a match
            // can never be at index 0.
            Assert.True(red > 0, text);
            // The white ingredient must come after the red one, as in the recipe's list.
            Assert.True(white > red);
        }
    }
}
