/*
 * Checks that the advanced recipe report renders a recipe to PDF when its settings row has no
 * stored design. Small stub classes implement the reporting data interfaces and return fixed or
 * empty values, except for the fields the test fills. The PDF is read back as text, and each
 * expected string is searched for as a PDF text-showing operand "(...) Tj". This shows the
 * sequence name, the custom property, the ingredient rows and the sum all reached the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Framework.Collections;
using Selratia.Reporting.Reports;
using Xunit;

namespace Enterprise.Tests
{
    public class ReportingTests
    {
        /// <summary>
        /// Only Name, the recipe concentration, the formulation in units and the dispense fields
        /// can be set. Every other value is fixed at null, zero or Guid.Empty.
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
            public double? RecipeConcentration { get; set; }
            public double? RecipeFormulation => null;
            public string? RecipeFormulationInUnits { get; set; }
            public double? DeltaFormulation => null;
            public string? DeltaFormulationInUnits => null;
            public double CostPerUnit => 0;
            public double ProductionCost => 0;
            public double? ColorantConcentration => null;
            public double? BinderConcentration => null;
            public Guid IngredientOid => Guid.Empty;
            public string DispenseCode { get; set; } = "";
            public int DispenseType { get; set; }
            public double DispenseAmount { get; set; }
        }

        /// <summary>
        /// The sequence's Name, its ingredient list and its summed formulation can be set. Every
        /// list the report may walk is returned as a new empty list, not null.
        /// </summary>
        private sealed class RecipeSequence : IRecipeSequenceData
        {
            public int Sequence => 1;
            public string Name { get; set; } = "";
            public string ID => "R-1";
            public DateTime Date => new DateTime(2024, 5, 1);
            public double? CostPerUnit => null;
            public double? ProductionCost => null;
            public string Illuminant => "D65";
            public int Observer => 10;
            public string CalculationModel => "";
            public string SpectrumConditions => "";
            public string PigmentLoad => "";
            public string Density => "";
            public byte[] ColorPreviewImage => Array.Empty<byte>();
            public string FolderName => "";
            public string SumSampleFormulationInUnits => "";
            public string SumRecipeFormulationInUnits { get; set; } = "";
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

        /// <summary>
        /// With one sequence in the list, both LastRecipeSequenceData and ActiveRecipeSequenceData
        /// return it. An empty list would make either one throw ArgumentOutOfRangeException.
        /// </summary>
        private sealed class Recipe : IRecipeData
        {
            public List<ILabelValueData> CustomPropertyData { get; set; } = new List<ILabelValueData>();
            public List<ILabelValueData> CustomPropertyProductionData => new List<ILabelValueData>();
            public List<IRecipeSequenceData> RecipeSequenceData { get; set; } = new List<IRecipeSequenceData>();
            public IRecipeSequenceData LastRecipeSequenceData => RecipeSequenceData[RecipeSequenceData.Count - 1];
            public IRecipeSequenceData ActiveRecipeSequenceData => RecipeSequenceData[0];
            public List<ICanData> CanData { get; set; } = new List<ICanData>();
            public List<IColorantSetData> ColorantSetData => new List<IColorantSetData>();
            public List<IMachineData> MachineData { get; set; } = new List<IMachineData>();
            public List<ISiteData> SiteData { get; set; } = new List<ISiteData>();
            public string DisclaimerHtml { get; set; } = "";
        }

        [Fact]
        public void RecipeReportWithoutStoredDesignExportsTheRecipeToPdfOnTheDefaultTemplate()
        {
            var sequence = new RecipeSequence
            {
                Name = "Signal red 3020",
                SumRecipeFormulationInUnits = "100 g",
                IngredientData = new List<IIngredientData>
                {
                    new Ingredient { Name = "Red oxide", RecipeConcentration = 12.5, RecipeFormulationInUnits = "62.5 g" },
                    new Ingredient { Name = "Titanium white", RecipeConcentration = 7.5, RecipeFormulationInUnits = "37.5 g" },
                },
            };
            var recipe = new Recipe
            {
                RecipeSequenceData = new List<IRecipeSequenceData> { sequence },
                CustomPropertyData = new List<ILabelValueData> { new KeyValuePairs.LabelValueItem("Customer", "ACME Paints") },
            };
            // A settings row without a stored design, as a new recipe template has: the embedded default layout is used.
            var settings = new ReportSettingsImpl(ReportTypeEnum.AdvancedRecipeReport);
            // This confirms the precondition of the test: a new ReportSettingsImpl has no design,
            // so the report must build its layout without one.
            Assert.True(settings.ReportSettingsRow.IsReportDesignNull());

            // The report is bound to a one-recipe BindingList and disposed at the end of the test.
            using var report = new AdvancedRecipeReport(new BindingList<IRecipeData> { recipe }, settings);
            var pdf = new MemoryStream();
            report.ExportToPdf(pdf);

            // The bytes are decoded with a single-byte code page so that the PDF's literal strings
            // can be found as text.
            var text = Encoding.GetEncoding(1252).GetString(pdf.ToArray());
            Assert.StartsWith("%PDF-", text);
            // Finding "(Signal red 3020) Tj" shows that the sequence name was drawn as plain,
            // uncompressed text.
            Assert.Contains("(Signal red 3020) Tj", text);
            Assert.Contains("(Customer) Tj", text);
            Assert.Contains("(ACME Paints) Tj", text);
            Assert.Contains("(Red oxide) Tj", text);
            Assert.Contains("(Titanium white) Tj", text);
            Assert.Contains("(37.5 g) Tj", text);
            Assert.Contains("(100 g) Tj", text);
            // The ingredients must appear in list order: "Red oxide" before "Titanium white".
            Assert.True(text.IndexOf("(Red oxide) Tj", StringComparison.Ordinal) < text.IndexOf("(Titanium white) Tj", StringComparison.Ordinal));
        }
    }
}
