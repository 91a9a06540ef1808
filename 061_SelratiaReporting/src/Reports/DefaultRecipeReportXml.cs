/*
 * Builds a DevExpress recipe report whose layout comes from an embedded .repx resource rather than
 * from controls built in code. The constructor runs InitializeComponent, which creates a
 * ReportInitializer for this report and a resource name. It then looks up every band, table, row,
 * cell, label, picture and page control by its layout name and stores each one in a typed field.
 * Next it fetches the object data source and sets its DataSource to the IRecipeData type, so
 * bindings are described against that interface. Last, it reads two calculated fields and one
 * formatting rule from the same initializer.
 */
using DevExpress.Data.Filtering;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Selratia.Reporting.Reports
{
    /// <summary>
    /// Recipe report that displays recipe parameters, custom properties,
    /// recipe sequence (with ingredient breakdown), and colorimetric data.
    /// </summary>
    public class DefaultRecipeReportXml : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Top-level bands of the report. Each field is filled by a name lookup in
        /// InitializeComponent, so the string used there must match the band's name in the layout.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        /// <summary>
        /// Four detail report bands, one per section named in the class summary: recipe parameters,
        /// custom properties, recipe sequence and colorimetric data. Each holds its own detail and
        /// group header band, declared further down.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportRecipeParameters;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportCustomProperties;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportRecipeSequence;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportColorimetricData;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Page and report header controls: the date and page-number page info fields, the name and
        /// title labels, the icon, logo and color preview pictures, a line and a page break.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageInfo pageInfoDate;
        private DevExpress.XtraReports.UI.XRLabel labelName;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBoxIcon;
        private DevExpress.XtraReports.UI.XRPageInfo pageInfoPageNumber;
        private DevExpress.XtraReports.UI.XRLine line2;
        private DevExpress.XtraReports.UI.XRPageBreak pageBreak1;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBoxColorPreview;
        private DevExpress.XtraReports.UI.XRLabel labelRecipeName;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBoxLogo;
        private DevExpress.XtraReports.UI.XRLabel labelTitle;
        /// <summary>
        /// Recipe parameters section. A group header with the section label sits above a single
        /// table that has one row per parameter.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand DetailRecipeParameters;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderRecipeParameters;
        private DevExpress.XtraReports.UI.XRTable tableRecipeParameters;
        /// <summary>
        /// Eleven parameter rows, each holding the label and value cell pair declared below.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRowStandard;
        private DevExpress.XtraReports.UI.XRTableRow tableRowSubstrate;
        private DevExpress.XtraReports.UI.XRTableRow tableRowDate;
        private DevExpress.XtraReports.UI.XRTableRow tableRowCostPerUnit;
        private DevExpress.XtraReports.UI.XRTableRow tableRowProductionCost;
        private DevExpress.XtraReports.UI.XRTableRow tableRowIlluminant;
        private DevExpress.XtraReports.UI.XRTableRow tableRowObserver;
        private DevExpress.XtraReports.UI.XRTableRow tableRowCalculationModel;
        private DevExpress.XtraReports.UI.XRTableRow tableRowSpectrumConditions;
        private DevExpress.XtraReports.UI.XRTableRow tableRowPigmentLoad;
        private DevExpress.XtraReports.UI.XRTableRow tableRowDensity;
        /// <summary>
        /// Label and value cells come in pairs, named &lt;Parameter&gt;Label and &lt;Parameter&gt;.
        /// The names stand exactly as they appear in the layout, so keep them unchanged when
        /// matching lookups in InitializeComponent.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellStandardLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellStandard;
        private DevExpress.XtraReports.UI.XRTableCell tableCellSubstrateLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellSubstrate;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDateLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDate;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCostPerUnitLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCostPerUnit;
        private DevExpress.XtraReports.UI.XRTableCell tableCellProductionCostLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellProductionCost;
        private DevExpress.XtraReports.UI.XRTableCell tableCellIlluminantLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellIlluminant;
        private DevExpress.XtraReports.UI.XRTableCell tableCellObserverLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellObserver;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCalculationModelLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCalculationModel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellSepctrumConditionsLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellSpectrumConditions;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPigmentLoadLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPigmentLoad;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDensityLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDensity;
        private DevExpress.XtraReports.UI.XRLabel labelRecipeParameters;
        /// <summary>
        /// Object data source whose DataSource is set in code to the IRecipeData type after it is
        /// fetched from the initializer.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        /// <summary>
        /// Custom properties section: a group header, plus a one-row table with a label cell and a
        /// value cell that the detail band repeats.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand DetailCustomProperties;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderCustomProperties;
        private DevExpress.XtraReports.UI.XRTable tableCustomProperties;
        private DevExpress.XtraReports.UI.XRTableRow tableRowCustomProperties;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCustomPropertyLabel;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCustomPropertyValue;
        private DevExpress.XtraReports.UI.XRLabel label1;
        /// <summary>
        /// Recipe sequence section, with its own detail band, group header and the ingredient
        /// detail report band below.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand DetailRecipeSequence;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderRecipeSequence;
        /// <summary>
        /// Ingredient breakdown. It has two group headers, one of them for the column header table,
        /// a detail band for the per-ingredient data row, and a group footer for the footer table.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportIngredient;
        private DevExpress.XtraReports.UI.XRLabel labelRecipe;
        private DevExpress.XtraReports.UI.DetailBand DetailIngredient;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderIngredient;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderIngredientHeader;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooterIngredient;
        /// <summary>
        /// Data table for one ingredient row, with six cells: name, physical concentration and
        /// formulation, predicted concentration and formulation, and the delta formulation.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable tableIngredient;
        private DevExpress.XtraReports.UI.XRTableRow tableRowData;
        private DevExpress.XtraReports.UI.XRTableCell tableCellIngredientName;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPhysicalConcentration;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPhysicalFormulation;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPredictedConcentration;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPredictedFormulation;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaFormulation;
        private DevExpress.XtraReports.UI.XRLabel labelSequence;
        /// <summary>
        /// Column header table laid out as six cells, in the same order as the data row cells
        /// above.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable tableIngredientHeader;
        private DevExpress.XtraReports.UI.XRTableRow tableRowHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellIngredientNameHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPhysicalConcentrationHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPhysicalFormulationHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPredictedConcentrationHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellPredictedFormulationHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaFormulationHeader;
        /// <summary>
        /// Footer table, also six cells. Its cells are named for sample and recipe values, while
        /// the data row names them physical and predicted.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable tableIngredientFooter;
        private DevExpress.XtraReports.UI.XRTableRow tableRowFooter;
        private DevExpress.XtraReports.UI.XRTableCell tableCellIngredientNameFooter;
        private DevExpress.XtraReports.UI.XRTableCell tableCellSampleConcentrationFooter;
        private DevExpress.XtraReports.UI.XRTableCell tableCellSampleFormulationFooter;
        private DevExpress.XtraReports.UI.XRTableCell tableCellRecipeConcentrationFooter;
        private DevExpress.XtraReports.UI.XRTableCell tableCellRecipeFormulationFooter;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaFormulationFooter;
        /// <summary>
        /// Colorimetric data section. A group header holds the section label, and a panel in the
        /// detail band holds the sequence label and the attribute table.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand DetailColorimetricData;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderColorimetricData;
        private DevExpress.XtraReports.UI.XRPanel panelColorimetricData;
        private DevExpress.XtraReports.UI.XRLabel labelColorimetricDataSequence;
        /// <summary>
        /// The attribute table has one header row and nine attribute rows: DeltaE, MI1, MI2, L, a,
        /// b, C, h and contrast.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable tableColorimetricData;
        private DevExpress.XtraReports.UI.XRTableRow tableRowColorimetricDataHeader;
        private DevExpress.XtraReports.UI.XRTableRow tableRowDeltaE;
        private DevExpress.XtraReports.UI.XRTableRow tableRowMI1;
        private DevExpress.XtraReports.UI.XRTableRow tableRowMI2;
        private DevExpress.XtraReports.UI.XRTableRow tableRowL;
        private DevExpress.XtraReports.UI.XRTableRow tableRowa;
        private DevExpress.XtraReports.UI.XRTableRow tableRowb;
        private DevExpress.XtraReports.UI.XRTableRow tableRowC;
        private DevExpress.XtraReports.UI.XRTableRow tableRowh;
        private DevExpress.XtraReports.UI.XRTableRow tableRowContrast;
        /// <summary>
        /// Six column headers: attribute, target, sample, delta to sample, recipe, and delta to
        /// recipe. Every attribute row below has six cells in this same column order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellAttributeHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellTargetHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellSampleHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaSampleHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellRecipeHeader;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaRecipeHeader;
        /// <summary>
        /// DeltaE row cells. The first cell is the attribute caption and the rest follow the header
        /// columns.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaE;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaETarget;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaESample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaEDeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaERecipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellDeltaEDeltaRecipe;
        /// <summary>
        /// MI1 row cells, in the header column order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI1;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI1Target;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI1Sample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI1DeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI1Recipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI1DeltaRecipe;
        /// <summary>
        /// MI2 row cells, in the header column order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI2;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI2Target;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI2Sample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI2DeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI2Recipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellMI2DeltaRecipe;
        /// <summary>
        /// L row cells, in the header column order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellL;
        private DevExpress.XtraReports.UI.XRTableCell tableCellLTarget;
        private DevExpress.XtraReports.UI.XRTableCell tableCellLSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellLDeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellLRecipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellLDeltaRecipe;
        /// <summary>
        /// a row cells. The lower-case letter is part of the layout name and must keep its case in
        /// the lookup string.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCella;
        private DevExpress.XtraReports.UI.XRTableCell tableCellaTarget;
        private DevExpress.XtraReports.UI.XRTableCell tableCellaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellaDeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellaRecipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellaDeltaRecipe;
        /// <summary>
        /// b row cells. The letter case must match the layout name, as with the a row.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellb;
        private DevExpress.XtraReports.UI.XRTableCell tableCellbTarget;
        private DevExpress.XtraReports.UI.XRTableCell tableCellbSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellbDeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellbRecipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellbDeltaRecipe;
        /// <summary>
        /// C row cells, in the header column order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellC;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCTarget;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCDeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCRecipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellCDeltaRecipe;
        /// <summary>
        /// h row cells, in the header column order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellh;
        private DevExpress.XtraReports.UI.XRTableCell tableCellhTarget;
        private DevExpress.XtraReports.UI.XRTableCell tableCellhSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellhDeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellhRecipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellhDeltaRecipe;
        /// <summary>
        /// Contrast row cells, spelled Constrast here and in their lookup strings. These field and
        /// layout names must stay identical.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCellConstrast;
        private DevExpress.XtraReports.UI.XRTableCell tableCellConstrastTarget;
        private DevExpress.XtraReports.UI.XRTableCell tableCellConstrastSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellConstrastDeltaSample;
        private DevExpress.XtraReports.UI.XRTableCell tableCellConstrastRecipe;
        private DevExpress.XtraReports.UI.XRTableCell tableCellConstrastDeltaRecipe;
        private DevExpress.XtraReports.UI.XRLabel labelColorimetricData;
        /// <summary>
        /// Formatting rule read from the layout by name with GetFormattingRule.
        /// </summary>
        private DevExpress.XtraReports.UI.FormattingRule formattingRule1;
        /// <summary>
        /// Calculated fields for the contrast deltas to sample and to recipe, read with
        /// GetCalculatedField. Their expressions live in the layout.
        /// </summary>
        private DevExpress.XtraReports.UI.CalculatedField calculatedFieldDeltaContrastSample;
        private DevExpress.XtraReports.UI.CalculatedField calculatedFieldDeltaContrastRecipe;

        /// <summary>
        /// Initializes the report instance and wires up all controls from the .repx resource.
        /// </summary>
        public DefaultRecipeReportXml()
        {
            // Runs the whole setup in one step, in a fixed order. Controls are looked up first,
            // then the data source is fetched and its DataSource set, then the calculated fields
            // and the formatting rule are read. Setting DataSource before GetDataSource had
            // returned the object would fail, because the field would still be null. Every field
            // stays null until this call completes.
            InitializeComponent();
        }

        /// <summary>
        /// Loads the report layout from the embedded .repx resource, assigns every control
        /// from the layout to its typed field, and configures the data source.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer i = new DevExpress.XtraReports.ReportInitializer(this, "Colibri.Reporting.Reports.DefaultRecipeReportXml.repx");
            this.Detail = i.GetControl<DevExpress.XtraReports.UI.DetailBand>("Detail");
            this.PageHeader = i.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>("PageHeader");
            this.PageFooter = i.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("PageFooter");
            this.ReportHeader = i.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            this.DetailReportRecipeParameters = i.GetControl<DevExpress.XtraReports.UI.DetailReportBand>("DetailReportRecipeParameters");
            this.DetailReportCustomProperties = i.GetControl<DevExpress.XtraReports.UI.DetailReportBand>("DetailReportCustomProperties");
            this.DetailReportRecipeSequence = i.GetControl<DevExpress.XtraReports.UI.DetailReportBand>("DetailReportRecipeSequence");
            this.DetailReportColorimetricData = i.GetControl<DevExpress.XtraReports.UI.DetailReportBand>("DetailReportColorimetricData");
            this.TopMargin = i.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("TopMargin");
            this.BottomMargin = i.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("BottomMargin");
            this.pageInfoDate = i.GetControl<DevExpress.XtraReports.UI.XRPageInfo>("pageInfoDate");
            this.labelName = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelName");
            this.pictureBoxIcon = i.GetControl<DevExpress.XtraReports.UI.XRPictureBox>("pictureBoxIcon");
            this.pageInfoPageNumber = i.GetControl<DevExpress.XtraReports.UI.XRPageInfo>("pageInfoPageNumber");
            this.line2 = i.GetControl<DevExpress.XtraReports.UI.XRLine>("line2");
            this.pageBreak1 = i.GetControl<DevExpress.XtraReports.UI.XRPageBreak>("pageBreak1");
            this.pictureBoxColorPreview = i.GetControl<DevExpress.XtraReports.UI.XRPictureBox>("pictureBoxColorPreview");
            this.labelRecipeName = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelRecipeName");
            this.pictureBoxLogo = i.GetControl<DevExpress.XtraReports.UI.XRPictureBox>("pictureBoxLogo");
            this.labelTitle = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelTitle");
            this.DetailRecipeParameters = i.GetControl<DevExpress.XtraReports.UI.DetailBand>("DetailRecipeParameters");
            this.GroupHeaderRecipeParameters = i.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>("GroupHeaderRecipeParameters");
            this.tableRecipeParameters = i.GetControl<DevExpress.XtraReports.UI.XRTable>("tableRecipeParameters");
            this.tableRowStandard = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowStandard");
            this.tableRowSubstrate = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowSubstrate");
            this.tableRowDate = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowDate");
            this.tableRowCostPerUnit = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowCostPerUnit");
            this.tableRowProductionCost = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowProductionCost");
            this.tableRowIlluminant = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowIlluminant");
            this.tableRowObserver = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowObserver");
            this.tableRowCalculationModel = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowCalculationModel");
            this.tableRowSpectrumConditions = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowSpectrumConditions");
            this.tableRowPigmentLoad = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowPigmentLoad");
            this.tableRowDensity = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowDensity");
            this.tableCellStandardLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellStandardLabel");
            this.tableCellStandard = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellStandard");
            this.tableCellSubstrateLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellSubstrateLabel");
            this.tableCellSubstrate = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellSubstrate");
            this.tableCellDateLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDateLabel");
            this.tableCellDate = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDate");
            this.tableCellCostPerUnitLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCostPerUnitLabel");
            this.tableCellCostPerUnit = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCostPerUnit");
            this.tableCellProductionCostLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellProductionCostLabel");
            this.tableCellProductionCost = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellProductionCost");
            this.tableCellIlluminantLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellIlluminantLabel");
            this.tableCellIlluminant = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellIlluminant");
            this.tableCellObserverLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellObserverLabel");
            this.tableCellObserver = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellObserver");
            this.tableCellCalculationModelLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCalculationModelLabel");
            this.tableCellCalculationModel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCalculationModel");
            this.tableCellSepctrumConditionsLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellSepctrumConditionsLabel");
            this.tableCellSpectrumConditions = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellSpectrumConditions");
            this.tableCellPigmentLoadLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPigmentLoadLabel");
            this.tableCellPigmentLoad = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPigmentLoad");
            this.tableCellDensityLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDensityLabel");
            this.tableCellDensity = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDensity");
            this.labelRecipeParameters = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelRecipeParameters");
            this.DetailCustomProperties = i.GetControl<DevExpress.XtraReports.UI.DetailBand>("DetailCustomProperties");
            this.GroupHeaderCustomProperties = i.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>("GroupHeaderCustomProperties");
            this.tableCustomProperties = i.GetControl<DevExpress.XtraReports.UI.XRTable>("tableCustomProperties");
            this.tableRowCustomProperties = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowCustomProperties");
            this.tableCellCustomPropertyLabel = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCustomPropertyLabel");
            this.tableCellCustomPropertyValue = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCustomPropertyValue");
            this.label1 = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            this.DetailRecipeSequence = i.GetControl<DevExpress.XtraReports.UI.DetailBand>("DetailRecipeSequence");
            this.GroupHeaderRecipeSequence = i.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>("GroupHeaderRecipeSequence");
            this.DetailReportIngredient = i.GetControl<DevExpress.XtraReports.UI.DetailReportBand>("DetailReportIngredient");
            this.labelRecipe = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelRecipe");
            this.DetailIngredient = i.GetControl<DevExpress.XtraReports.UI.DetailBand>("DetailIngredient");
            this.GroupHeaderIngredient = i.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>("GroupHeaderIngredient");
            this.GroupHeaderIngredientHeader = i.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>("GroupHeaderIngredientHeader");
            this.GroupFooterIngredient = i.GetControl<DevExpress.XtraReports.UI.GroupFooterBand>("GroupFooterIngredient");
            this.tableIngredient = i.GetControl<DevExpress.XtraReports.UI.XRTable>("tableIngredient");
            this.tableRowData = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowData");
            this.tableCellIngredientName = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellIngredientName");
            this.tableCellPhysicalConcentration = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPhysicalConcentration");
            this.tableCellPhysicalFormulation = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPhysicalFormulation");
            this.tableCellPredictedConcentration = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPredictedConcentration");
            this.tableCellPredictedFormulation = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPredictedFormulation");
            this.tableCellDeltaFormulation = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaFormulation");
            this.labelSequence = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelSequence");
            this.tableIngredientHeader = i.GetControl<DevExpress.XtraReports.UI.XRTable>("tableIngredientHeader");
            this.tableRowHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowHeader");
            this.tableCellIngredientNameHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellIngredientNameHeader");
            this.tableCellPhysicalConcentrationHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPhysicalConcentrationHeader");
            this.tableCellPhysicalFormulationHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPhysicalFormulationHeader");
            this.tableCellPredictedConcentrationHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPredictedConcentrationHeader");
            this.tableCellPredictedFormulationHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellPredictedFormulationHeader");
            this.tableCellDeltaFormulationHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaFormulationHeader");
            this.tableIngredientFooter = i.GetControl<DevExpress.XtraReports.UI.XRTable>("tableIngredientFooter");
            this.tableRowFooter = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowFooter");
            this.tableCellIngredientNameFooter = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellIngredientNameFooter");
            this.tableCellSampleConcentrationFooter = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellSampleConcentrationFooter");
            this.tableCellSampleFormulationFooter = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellSampleFormulationFooter");
            this.tableCellRecipeConcentrationFooter = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellRecipeConcentrationFooter");
            this.tableCellRecipeFormulationFooter = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellRecipeFormulationFooter");
            this.tableCellDeltaFormulationFooter = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaFormulationFooter");
            this.DetailColorimetricData = i.GetControl<DevExpress.XtraReports.UI.DetailBand>("DetailColorimetricData");
            this.GroupHeaderColorimetricData = i.GetControl<DevExpress.XtraReports.UI.GroupHeaderBand>("GroupHeaderColorimetricData");
            this.panelColorimetricData = i.GetControl<DevExpress.XtraReports.UI.XRPanel>("panelColorimetricData");
            this.labelColorimetricDataSequence = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelColorimetricDataSequence");
            this.tableColorimetricData = i.GetControl<DevExpress.XtraReports.UI.XRTable>("tableColorimetricData");
            this.tableRowColorimetricDataHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowColorimetricDataHeader");
            this.tableRowDeltaE = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowDeltaE");
            this.tableRowMI1 = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowMI1");
            this.tableRowMI2 = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowMI2");
            this.tableRowL = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowL");
            this.tableRowa = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowa");
            this.tableRowb = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowb");
            this.tableRowC = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowC");
            this.tableRowh = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowh");
            this.tableRowContrast = i.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRowContrast");
            this.tableCellAttributeHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellAttributeHeader");
            this.tableCellTargetHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellTargetHeader");
            this.tableCellSampleHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellSampleHeader");
            this.tableCellDeltaSampleHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaSampleHeader");
            this.tableCellRecipeHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellRecipeHeader");
            this.tableCellDeltaRecipeHeader = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaRecipeHeader");
            this.tableCellDeltaE = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaE");
            this.tableCellDeltaETarget = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaETarget");
            this.tableCellDeltaESample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaESample");
            this.tableCellDeltaEDeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaEDeltaSample");
            this.tableCellDeltaERecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaERecipe");
            this.tableCellDeltaEDeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellDeltaEDeltaRecipe");
            this.tableCellMI1 = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI1");
            this.tableCellMI1Target = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI1Target");
            this.tableCellMI1Sample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI1Sample");
            this.tableCellMI1DeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI1DeltaSample");
            this.tableCellMI1Recipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI1Recipe");
            this.tableCellMI1DeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI1DeltaRecipe");
            this.tableCellMI2 = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI2");
            this.tableCellMI2Target = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI2Target");
            this.tableCellMI2Sample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI2Sample");
            this.tableCellMI2DeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI2DeltaSample");
            this.tableCellMI2Recipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI2Recipe");
            this.tableCellMI2DeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellMI2DeltaRecipe");
            this.tableCellL = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellL");
            this.tableCellLTarget = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellLTarget");
            this.tableCellLSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellLSample");
            this.tableCellLDeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellLDeltaSample");
            this.tableCellLRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellLRecipe");
            this.tableCellLDeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellLDeltaRecipe");
            this.tableCella = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCella");
            this.tableCellaTarget = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellaTarget");
            this.tableCellaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellaSample");
            this.tableCellaDeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellaDeltaSample");
            this.tableCellaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellaRecipe");
            this.tableCellaDeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellaDeltaRecipe");
            this.tableCellb = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellb");
            this.tableCellbTarget = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellbTarget");
            this.tableCellbSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellbSample");
            this.tableCellbDeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellbDeltaSample");
            this.tableCellbRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellbRecipe");
            this.tableCellbDeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellbDeltaRecipe");
            this.tableCellC = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellC");
            this.tableCellCTarget = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCTarget");
            this.tableCellCSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCSample");
            this.tableCellCDeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCDeltaSample");
            this.tableCellCRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCRecipe");
            this.tableCellCDeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellCDeltaRecipe");
            this.tableCellh = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellh");
            this.tableCellhTarget = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellhTarget");
            this.tableCellhSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellhSample");
            this.tableCellhDeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellhDeltaSample");
            this.tableCellhRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellhRecipe");
            this.tableCellhDeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellhDeltaRecipe");
            this.tableCellConstrast = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellConstrast");
            this.tableCellConstrastTarget = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellConstrastTarget");
            this.tableCellConstrastSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellConstrastSample");
            this.tableCellConstrastDeltaSample = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellConstrastDeltaSample");
            this.tableCellConstrastRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellConstrastRecipe");
            this.tableCellConstrastDeltaRecipe = i.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCellConstrastDeltaRecipe");
            this.labelColorimetricData = i.GetControl<DevExpress.XtraReports.UI.XRLabel>("labelColorimetricData");
            this.objectDataSource1 = i.GetDataSource<DevExpress.DataAccess.ObjectBinding.ObjectDataSource>("objectDataSource1");
            this.objectDataSource1.DataSource = typeof(Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData);
            this.calculatedFieldDeltaContrastSample = i.GetCalculatedField("calculatedFieldDeltaContrastSample");
            this.calculatedFieldDeltaContrastRecipe = i.GetCalculatedField("calculatedFieldDeltaContrastRecipe");
            this.formattingRule1 = i.GetFormattingRule("formattingRule1");
        }
    }
}
