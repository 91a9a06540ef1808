/*
 * Tests whether report generation works end to end. It builds an advanced recipe report from fixed
 * placeholder data and the default template settings, exports it to PDF in memory and checks that
 * bytes were written. The nested placeholder types sit three deep (recipe, recipe sequence,
 * ingredient) and supply fixed or number-derived values, with some lists left null. No stored
 * recipe is needed, only the report settings lookup.
 */
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using static Selratia.Framework.Collections.KeyValuePairs;
using Selratia.Reporting.Reports;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selratia.Reporting;

public class ReportServiceCheck : IReportServiceCheck
{
    /// <summary>
    /// Returns true only when the export wrote at least one byte; an exception from the settings
    /// lookup, template loading or export propagates instead of yielding false.
    /// </summary>
    public bool CanCreateReport()
    {
        IRecipeData recipeData = new DummyRecipeReportData();
        // Uses the settings stored under the default color-match template key, which is the same
        // key WebReportService falls back to.
        ReportSettingsBO reportSettings = ReportSettingsBO.GetReportSettingsByForeignKey(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);

        // The collection expression becomes a one-item BindingList, and the factory given here
        // builds the same wrapper the report would create by default.
        AdvancedRecipeReport report = new AdvancedRecipeReport([recipeData], new ReportSettingsImpl(reportSettings), data => new BindingListDataSource<IRecipeData>(data));
        MemoryStream memoryStream = new MemoryStream();
        report.ExportToPdf(memoryStream);

        return memoryStream.Length > 0;
    }

    private class DummyRecipeReportData : IRecipeData
    {
        /// <summary>
        /// Only CustomPropertyData gets an item; the other lists assigned here end empty, while
        /// CanData, MachineData, SiteData and DisclaimerHtml stay null.
        /// </summary>
        public DummyRecipeReportData()
        {
            CustomPropertyData = [new LabelValueItem("label1", "value1")];
            CustomPropertyProductionData = [];
            RecipeSequenceData = [ new DummyRecipeSequenceReport() ];
            RecipeSequenceData = [];
            ColorantSetData = [];
        }

        public List<ILabelValueData> CustomPropertyData { get; }
        public List<ILabelValueData> CustomPropertyProductionData { get; }
        public List<IRecipeSequenceData> RecipeSequenceData { get; }
        /// <summary>
        /// Each read returns a fresh sequence object, so two reads are never the same reference.
        /// </summary>
        public IRecipeSequenceData LastRecipeSequenceData => new DummyRecipeSequenceReport();
        public IRecipeSequenceData ActiveRecipeSequenceData => new DummyRecipeSequenceReport();
        public List<ICanData> CanData { get; set; }
        public List<IColorantSetData> ColorantSetData { get; }
        public List<IMachineData> MachineData { get; set; }
        public List<ISiteData> SiteData { get; set; }
        public string DisclaimerHtml { get; set; }

        private class DummyRecipeSequenceReport : IRecipeSequenceData
        {
            public int Sequence => 1;
            public string Name => "Test";
            public string ID => "Test ID";
            /// <summary>
            /// Evaluated on every read, so two reads during one export can differ.
            /// </summary>
            public DateTime Date => DateTime.UtcNow;
            public double? CostPerUnit => 9.8;
            public double? ProductionCost => 8.7;
            public string Illuminant => "D65";
            public int Observer => 10;
            public string CalculationModel => "";
            public string SpectrumConditions => "";
            public string PigmentLoad => "";
            public string Density => "";
            public byte[] ColorPreviewImage => Array.Empty<byte>();
            public string FolderName => "";
            public string SumSampleFormulationInUnits => "";
            public string SumRecipeFormulationInUnits => "";
            public string SumDeltaFormulationInUnits => "";
            /// <summary>
            /// A new four-item list is built on each read, and ingredient numbers 1 to 4 drive the
            /// varying values below.
            /// </summary>
            public List<IIngredientData> IngredientData =>
            [
                new DummyIngredientData(1),
                new DummyIngredientData(2),
                new DummyIngredientData(3),
                new DummyIngredientData(4),
            ];
            /// <summary>
            /// These get-only lists have no initializer and are always null, so bindings to
            /// coordinate, difference and standard data see null.
            /// </summary>
            public List<IColorCoordinateData> TargetColorCoordinateData { get; }
            public List<IColorCoordinateData> SampleColorCoordinateData { get; }
            public List<IColorCoordinateData> RecipeColorCoordinateData { get; }
            public List<IColorDifferenceData> RecipeColorDifferenceData { get; }
            public List<IColorDifferenceData> SampleColorDifferenceData { get; }
            public List<IStandardData> StandardData { get; }
            public List<IStandardData> SubstrateData { get; }
            public List<IStandardData> TargetData { get; }
            public List<IStandardData> SampleData { get; }
            public List<IStandardData> RecipeData { get; }

            /// <summary>
            /// The primary-constructor number feeds each numbered field; for number 2,
            /// SampleConcentration is 1.0, RecipeConcentration is 2 * 1.2 + 2.3 = 4.7 and
            /// CostPerUnit is 10.
            /// </summary>
            private class DummyIngredientData(int number) : IIngredientData
            {
                public string Name => $"name {number}";
                public string ProductCode => $"code {number}";
                public string LotNumber => $"lot {number}";
                public string Comment => "comment";
                public double? SampleConcentration => number * 0.5;
                public double? SampleFormulation => number * 0.6;
                public string SampleFormulationInUnits => $"test {number}";
                public double? RecipeConcentration => number * 1.2 + 2.3;
                public double? RecipeFormulation => number * 1.3 + 2.4;
                public string RecipeFormulationInUnits => $"test {number}";
                public double? DeltaFormulation => 1.2;
                public string DeltaFormulationInUnits => $"test {number}";
                public double CostPerUnit => number * 5;
                public double ProductionCost => 5.9;
                public double? ColorantConcentration => 90;
                public double? BinderConcentration => 10;
                public string DispenseCode { get; set; }
                public int DispenseType { get; set; }
                public double DispenseAmount { get; set; }
                /// <summary>
                /// A new Guid is generated on every read, so the same ingredient reports a
                /// different identifier each time.
                /// </summary>
                public Guid IngredientOid => Guid.NewGuid();
            }
        }
    }
}
