using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.WinExplorer;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Domain;
using Selratia.Domain.WinForms.Windows;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Specify;
using Selratia.Specify.Domain;
using Selratia.Ui;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, System.ComponentModel.ISupportInitialize
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeResultControl));
            this.colPhysicalSamplePRInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPhysicalSamplePRInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPhysicalSamplePRInkAmount, "colPhysicalSamplePRInkAmount");
            this.colPhysicalSamplePRInkAmount.FieldName = "PhysicalSamplePRInkAmount";
            this.colPhysicalSamplePRInkAmount.MinWidth = 30;
            this.colPhysicalSamplePRInkAmount.Name = "colPhysicalSamplePRInkAmount";
            this.colPhysicalSamplePRInkAmount.OptionsColumn.AllowEdit = false;
            this.colPhysicalSamplePRInkAmount.OptionsColumn.AllowFocus = false;
            this.colPhysicalSamplePRInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPhysicalSamplePRInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPhysicalSamplePRInkAmount.OptionsColumn.ReadOnly = true;
            this.colPhysicalSamplePRInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPhysicalSamplePRInkAmount.OptionsFilter.AllowFilter = false;
            this.colPhysicalSamplePRInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPhysicalSamplePRInkAmount.Summary"))), resources.GetString("colPhysicalSamplePRInkAmount.Summary1"), resources.GetString("colPhysicalSamplePRInkAmount.Summary2"))});

            this.colIngredientBinderConc.AppearanceCell.Options.UseTextOptions = true;
            this.colIngredientBinderConc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colIngredientBinderConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colIngredientBinderConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colIngredientBinderConc, "colIngredientBinderConc");
            this.colIngredientBinderConc.FieldName = "IngredientBinderConc";
            this.colIngredientBinderConc.MinWidth = 30;
            this.colIngredientBinderConc.Name = "colIngredientBinderConc";
            this.colIngredientBinderConc.OptionsColumn.AllowEdit = false;
            this.colIngredientBinderConc.OptionsColumn.AllowFocus = false;
            this.colIngredientBinderConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientBinderConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientBinderConc.OptionsColumn.ReadOnly = true;
            this.colIngredientBinderConc.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredientBinderConc.OptionsFilter.AllowFilter = false;

            this.colIngredientConc.AppearanceCell.Options.UseTextOptions = true;
            this.colIngredientConc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colIngredientConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colIngredientConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colIngredientConc, "colIngredientConc");
            this.colIngredientConc.FieldName = "IngredientConc";
            this.colIngredientConc.MinWidth = 30;
            this.colIngredientConc.Name = "colIngredientConc";
            this.colIngredientConc.OptionsColumn.AllowEdit = false;
            this.colIngredientConc.OptionsColumn.AllowFocus = false;
            this.colIngredientConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientConc.OptionsColumn.ReadOnly = true;
            this.colIngredientConc.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredientConc.OptionsFilter.AllowFilter = false;

            this.colIngredientCost.AppearanceCell.Options.UseTextOptions = true;
            this.colIngredientCost.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colIngredientCost.AppearanceHeader.Options.UseTextOptions = true;
            this.colIngredientCost.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colIngredientCost, "colIngredientCost");
            this.colIngredientCost.FieldName = "IngredientCost";
            this.colIngredientCost.MinWidth = 30;
            this.colIngredientCost.Name = "colIngredientCost";
            this.colIngredientCost.OptionsColumn.AllowEdit = false;
            this.colIngredientCost.OptionsColumn.AllowFocus = false;
            this.colIngredientCost.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientCost.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientCost.OptionsColumn.ReadOnly = true;
            this.colIngredientCost.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredientCost.OptionsFilter.AllowFilter = false;
            this.colIngredientCost.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colIngredientCost.Summary"))), resources.GetString("colIngredientCost.Summary1"), resources.GetString("colIngredientCost.Summary2"))});

            this.colIngredientAbsoluteCost.AppearanceCell.Options.UseTextOptions = true;
            this.colIngredientAbsoluteCost.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colIngredientAbsoluteCost.AppearanceHeader.Options.UseTextOptions = true;
            this.colIngredientAbsoluteCost.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colIngredientAbsoluteCost, "colIngredientAbsoluteCost");
            this.colIngredientAbsoluteCost.FieldName = "IngredientCostAbsolute";
            this.colIngredientAbsoluteCost.MinWidth = 30;
            this.colIngredientAbsoluteCost.Name = "colIngredientAbsoluteCost";
            this.colIngredientAbsoluteCost.OptionsColumn.AllowEdit = false;
            this.colIngredientAbsoluteCost.OptionsColumn.AllowFocus = false;
            this.colIngredientAbsoluteCost.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientAbsoluteCost.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientAbsoluteCost.OptionsColumn.ReadOnly = true;
            this.colIngredientAbsoluteCost.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredientAbsoluteCost.OptionsFilter.AllowFilter = false;
            this.colIngredientAbsoluteCost.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colIngredientAbsoluteCost.Summary"))), resources.GetString("colIngredientAbsoluteCost.Summary1"), resources.GetString("colIngredientAbsoluteCost.Summary2"))});

            this.colIngredientNormalizedAbsoluteCost.AppearanceCell.Options.UseTextOptions = true;
            this.colIngredientNormalizedAbsoluteCost.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colIngredientNormalizedAbsoluteCost.AppearanceHeader.Options.UseTextOptions = true;
            this.colIngredientNormalizedAbsoluteCost.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colIngredientNormalizedAbsoluteCost, "colIngredientNormalizedAbsoluteCost");
            this.colIngredientNormalizedAbsoluteCost.FieldName = "IngredientCostNormalizedAbsolute";
            this.colIngredientNormalizedAbsoluteCost.MinWidth = 30;
            this.colIngredientNormalizedAbsoluteCost.Name = "colIngredientNormalizedAbsoluteCost";
            this.colIngredientNormalizedAbsoluteCost.OptionsColumn.AllowEdit = false;
            this.colIngredientNormalizedAbsoluteCost.OptionsColumn.AllowFocus = false;
            this.colIngredientNormalizedAbsoluteCost.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientNormalizedAbsoluteCost.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientNormalizedAbsoluteCost.OptionsColumn.ReadOnly = true;
            this.colIngredientNormalizedAbsoluteCost.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredientNormalizedAbsoluteCost.OptionsFilter.AllowFilter = false;
            this.colIngredientNormalizedAbsoluteCost.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colIngredientNormalizedAbsoluteCost.Summary"))), resources.GetString("colIngredientNormalizedAbsoluteCost.Summary1"), resources.GetString("colIngredientNormalizedAbsoluteCost.Summary2"))});

            resources.ApplyResources(this.colMinMaxFix, "colMinMaxFix");
            this.colMinMaxFix.FieldName = "MinMaxFix";
            this.colMinMaxFix.Name = "colMinMaxFix";
            this.colMinMaxFix.OptionsColumn.AllowEdit = false;
            this.colMinMaxFix.OptionsColumn.AllowFocus = false;
            this.colMinMaxFix.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colMinMaxFix.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colMinMaxFix.OptionsColumn.ShowInCustomizationForm = false;
            this.colMinMaxFix.UnboundExpression = "ToStr(Round([MinimumConcentration]*1000)/1000) + \'/\' + ToStr(Round([MaximumCon" +
    "centration]*1000)/1000) + \'/\' + ToStr(Round([FixedConcentration]*1000)/1000)";
            this.colMinMaxFix.UnboundType = DevExpress.Data.UnboundColumnType.String;

            this.colPredictedConc.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedConc.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedConc.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedConc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedConc, "colPredictedConc");
            this.colPredictedConc.DisplayFormat.FormatString = "f4";
            this.colPredictedConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPredictedConc.FieldName = "PredictedConc";
            this.colPredictedConc.MinWidth = 30;
            this.colPredictedConc.Name = "colPredictedConc";
            this.colPredictedConc.OptionsColumn.AllowEdit = false;
            this.colPredictedConc.OptionsColumn.AllowFocus = false;
            this.colPredictedConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedConc.OptionsColumn.ReadOnly = true;
            this.colPredictedConc.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedConc.OptionsFilter.AllowFilter = false;
            this.colPredictedConc.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedConc.Summary"))), resources.GetString("colPredictedConc.Summary1"), resources.GetString("colPredictedConc.Summary2"))});
            this.colPredictedConcVolumetric.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedConcVolumetric.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedConcVolumetric.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedConcVolumetric, "colPredictedConcVolumetric");
            this.colPredictedConcVolumetric.DisplayFormat.FormatString = "f4";
            this.colPredictedConcVolumetric.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPredictedConcVolumetric.FieldName = "PredictedConcVolumetric";
            this.colPredictedConcVolumetric.MinWidth = 30;
            this.colPredictedConcVolumetric.Name = "colPredictedConcVolumetric";
            this.colPredictedConcVolumetric.OptionsColumn.AllowEdit = false;
            this.colPredictedConcVolumetric.OptionsColumn.AllowFocus = false;
            this.colPredictedConcVolumetric.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedConcVolumetric.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedConcVolumetric.OptionsColumn.ReadOnly = true;
            this.colPredictedConcVolumetric.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedConcVolumetric.OptionsFilter.AllowFilter = false;
            this.colPredictedConcVolumetric.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedConcVolumetric.Summary"))), resources.GetString("colPredictedConcVolumetric.Summary1"), resources.GetString("colPredictedConcVolumetric.Summary2"))});

            this.colPredictedAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colPredictedAmount.DisplayFormat.FormatString = "f4";
            this.colPredictedAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPredictedAmount.FieldName = "PredictedAmount";
            this.colPredictedAmount.MinWidth = 30;
            this.colPredictedAmount.Name = "colPredictedAmount";
            this.colPredictedAmount.OptionsColumn.AllowEdit = false;
            this.colPredictedAmount.OptionsColumn.AllowFocus = false;
            this.colPredictedAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedAmount.OptionsColumn.ReadOnly = true;
            this.colPredictedAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedAmount.OptionsFilter.AllowFilter = false;
            this.colPredictedAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedAmount.Summary"))), resources.GetString("colPredictedAmount.Summary1"), resources.GetString("colPredictedAmount.Summary2"))});
            resources.ApplyResources(this.colPredictedAmount, "colPredictedAmount");

            this.colPredictedSampleAmountInUnits.AppearanceCell.Options.UseTextOptions = true;
            this.colPredictedSampleAmountInUnits.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colPredictedSampleAmountInUnits.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedSampleAmountInUnits.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedSampleAmountInUnits.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedSampleAmountInUnits.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedSampleAmountInUnits, "colPredictedSampleAmountInUnits");
            this.colPredictedSampleAmountInUnits.FieldName = "PredictedSampleAmountInUnits";
            this.colPredictedSampleAmountInUnits.MinWidth = 30;
            this.colPredictedSampleAmountInUnits.Name = "colPredictedSampleAmountInUnits";
            this.colPredictedSampleAmountInUnits.OptionsColumn.AllowEdit = false;
            this.colPredictedSampleAmountInUnits.OptionsColumn.AllowFocus = false;
            this.colPredictedSampleAmountInUnits.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedSampleAmountInUnits.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedSampleAmountInUnits.OptionsColumn.ReadOnly = true;
            this.colPredictedSampleAmountInUnits.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedSampleAmountInUnits.OptionsFilter.AllowFilter = false;
            this.colPredictedSampleAmountInUnits.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedSampleAmountInUnits.Summary"))), resources.GetString("colPredictedSampleAmountInUnits.Summary1"), resources.GetString("colPredictedSampleAmountInUnits.Summary2"), resources.GetString("colPredictedSampleAmountInUnits.Summary3"))});

            this.colPredictedPasteInkAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedPasteInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedPasteInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedPasteInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedPasteInkAmount, "colPredictedPasteInkAmount");
            this.colPredictedPasteInkAmount.FieldName = "PredictedPasteInkAmount";
            this.colPredictedPasteInkAmount.MinWidth = 30;
            this.colPredictedPasteInkAmount.Name = "colPredictedPasteInkAmount";
            this.colPredictedPasteInkAmount.OptionsColumn.AllowEdit = false;
            this.colPredictedPasteInkAmount.OptionsColumn.AllowFocus = false;
            this.colPredictedPasteInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPasteInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPasteInkAmount.OptionsColumn.ReadOnly = true;
            this.colPredictedPasteInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedPasteInkAmount.OptionsFilter.AllowFilter = false;
            this.colPredictedPasteInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedPasteInkAmount.Summary"))), resources.GetString("colPredictedPasteInkAmount.Summary1"), resources.GetString("colPredictedPasteInkAmount.Summary2"))});

            this.colPredictedHeavyInkAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedHeavyInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedHeavyInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedHeavyInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedHeavyInkAmount, "colPredictedHeavyInkAmount");
            this.colPredictedHeavyInkAmount.FieldName = "PredictedHeavyInkAmount";
            this.colPredictedHeavyInkAmount.MinWidth = 30;
            this.colPredictedHeavyInkAmount.Name = "colPredictedHeavyInkAmount";
            this.colPredictedHeavyInkAmount.OptionsColumn.AllowEdit = false;
            this.colPredictedHeavyInkAmount.OptionsColumn.AllowFocus = false;
            this.colPredictedHeavyInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedHeavyInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedHeavyInkAmount.OptionsColumn.ReadOnly = true;
            this.colPredictedHeavyInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedHeavyInkAmount.OptionsFilter.AllowFilter = false;
            this.colPredictedHeavyInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedHeavyInkAmount.Summary"))), resources.GetString("colPredictedHeavyInkAmount.Summary1"), resources.GetString("colPredictedHeavyInkAmount.Summary2"))});

            this.colPredictedPRInkAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedPRInkAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedPRInkAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedPRInkAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedPRInkAmount, "colPredictedPRInkAmount");
            this.colPredictedPRInkAmount.FieldName = "PredictedPRInkAmount";
            this.colPredictedPRInkAmount.MinWidth = 30;
            this.colPredictedPRInkAmount.Name = "colPredictedPRInkAmount";
            this.colPredictedPRInkAmount.OptionsColumn.AllowEdit = false;
            this.colPredictedPRInkAmount.OptionsColumn.AllowFocus = false;
            this.colPredictedPRInkAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPRInkAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPRInkAmount.OptionsColumn.ReadOnly = true;
            this.colPredictedPRInkAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedPRInkAmount.OptionsFilter.AllowFilter = false;
            this.colPredictedPRInkAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedPRInkAmount.Summary"))), resources.GetString("colPredictedPRInkAmount.Summary1"), resources.GetString("colPredictedPRInkAmount.Summary2"))});

            this.colSolventAmount.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colSolventAmount.AppearanceHeader.Options.UseBackColor = true;
            this.colSolventAmount.AppearanceHeader.Options.UseTextOptions = true;
            this.colSolventAmount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colSolventAmount, "colSolventAmount");
            this.colSolventAmount.FieldName = "SolventAmount";
            this.colSolventAmount.MinWidth = 30;
            this.colSolventAmount.Name = "colSolventAmount";
            this.colSolventAmount.OptionsColumn.AllowEdit = false;
            this.colSolventAmount.OptionsColumn.AllowFocus = false;
            this.colSolventAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colSolventAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colSolventAmount.OptionsColumn.ReadOnly = true;
            this.colSolventAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colSolventAmount.OptionsFilter.AllowFilter = false;
            this.colSolventAmount.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colSolventAmount.Summary"))), resources.GetString("colSolventAmount.Summary1"), resources.GetString("colSolventAmount.Summary2"))});

            this.colPredictedAddition.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedAddition.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedAddition.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedAddition.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedAddition, "colPredictedAddition");
            this.colPredictedAddition.DisplayFormat.FormatString = "f4";
            this.colPredictedAddition.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPredictedAddition.FieldName = "PredictedAddition";
            this.colPredictedAddition.MinWidth = 30;
            this.colPredictedAddition.Name = "colPredictedAddition";
            this.colPredictedAddition.OptionsColumn.AllowEdit = false;
            this.colPredictedAddition.OptionsColumn.AllowFocus = false;
            this.colPredictedAddition.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedAddition.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedAddition.OptionsColumn.ReadOnly = true;
            this.colPredictedAddition.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedAddition.OptionsFilter.AllowFilter = false;
            this.colPredictedAddition.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedAddition.Summary"))), resources.GetString("colPredictedAddition.Summary1"), resources.GetString("colPredictedAddition.Summary2"))});

            this.colPredictedAdditionInUnits.AppearanceCell.Options.UseTextOptions = true;
            this.colPredictedAdditionInUnits.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colPredictedAdditionInUnits.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedAdditionInUnits.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedAdditionInUnits.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedAdditionInUnits.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedAdditionInUnits, "colPredictedAdditionInUnits");
            this.colPredictedAdditionInUnits.DisplayFormat.FormatString = "f4";
            this.colPredictedAdditionInUnits.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPredictedAdditionInUnits.FieldName = "PredictedAdditionInUnits";
            this.colPredictedAdditionInUnits.MinWidth = 30;
            this.colPredictedAdditionInUnits.Name = "colPredictedAdditionInUnits";
            this.colPredictedAdditionInUnits.OptionsColumn.AllowEdit = false;
            this.colPredictedAdditionInUnits.OptionsColumn.AllowFocus = false;
            this.colPredictedAdditionInUnits.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedAdditionInUnits.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedAdditionInUnits.OptionsColumn.ReadOnly = true;
            this.colPredictedAdditionInUnits.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedAdditionInUnits.OptionsFilter.AllowFilter = false;
            this.colPredictedAdditionInUnits.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedAdditionInUnits.Summary"))), resources.GetString("colPredictedAdditionInUnits.Summary1"), resources.GetString("colPredictedAdditionInUnits.Summary2"), resources.GetString("colPredictedAdditionInUnits.Summary3"))});

            this.colPredictedPasteInkAddition.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedPasteInkAddition.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedPasteInkAddition.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedPasteInkAddition.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedPasteInkAddition, "colPredictedPasteInkAddition");
            this.colPredictedPasteInkAddition.FieldName = "PredictedPasteInkAddition";
            this.colPredictedPasteInkAddition.MinWidth = 30;
            this.colPredictedPasteInkAddition.Name = "colPredictedPasteInkAddition";
            this.colPredictedPasteInkAddition.OptionsColumn.AllowEdit = false;
            this.colPredictedPasteInkAddition.OptionsColumn.AllowFocus = false;
            this.colPredictedPasteInkAddition.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPasteInkAddition.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPasteInkAddition.OptionsColumn.ReadOnly = true;
            this.colPredictedPasteInkAddition.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedPasteInkAddition.OptionsFilter.AllowFilter = false;
            this.colPredictedPasteInkAddition.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedPasteInkAddition.Summary"))), resources.GetString("colPredictedPasteInkAddition.Summary1"), resources.GetString("colPredictedPasteInkAddition.Summary2"))});

            this.colPredictedHeavyInkAddition.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedHeavyInkAddition.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedHeavyInkAddition.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedHeavyInkAddition.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedHeavyInkAddition, "colPredictedHeavyInkAddition");
            this.colPredictedHeavyInkAddition.FieldName = "PredictedHeavyInkAddition";
            this.colPredictedHeavyInkAddition.MinWidth = 30;
            this.colPredictedHeavyInkAddition.Name = "colPredictedHeavyInkAddition";
            this.colPredictedHeavyInkAddition.OptionsColumn.AllowEdit = false;
            this.colPredictedHeavyInkAddition.OptionsColumn.AllowFocus = false;
            this.colPredictedHeavyInkAddition.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedHeavyInkAddition.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedHeavyInkAddition.OptionsColumn.ReadOnly = true;
            this.colPredictedHeavyInkAddition.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedHeavyInkAddition.OptionsFilter.AllowFilter = false;
            this.colPredictedHeavyInkAddition.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedHeavyInkAddition.Summary"))), resources.GetString("colPredictedHeavyInkAddition.Summary1"), resources.GetString("colPredictedHeavyInkAddition.Summary2"))});

            this.colPredictedPRInkAddition.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.colPredictedPRInkAddition.AppearanceHeader.Options.UseBackColor = true;
            this.colPredictedPRInkAddition.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredictedPRInkAddition.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colPredictedPRInkAddition, "colPredictedPRInkAddition");
            this.colPredictedPRInkAddition.FieldName = "PredictedPRInkAddition";
            this.colPredictedPRInkAddition.MinWidth = 30;
            this.colPredictedPRInkAddition.Name = "colPredictedPRInkAddition";
            this.colPredictedPRInkAddition.OptionsColumn.AllowEdit = false;
            this.colPredictedPRInkAddition.OptionsColumn.AllowFocus = false;
            this.colPredictedPRInkAddition.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPRInkAddition.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredictedPRInkAddition.OptionsColumn.ReadOnly = true;
            this.colPredictedPRInkAddition.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredictedPRInkAddition.OptionsFilter.AllowFilter = false;
            this.colPredictedPRInkAddition.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colPredictedPRInkAddition.Summary"))), resources.GetString("colPredictedPRInkAddition.Summary1"), resources.GetString("colPredictedPRInkAddition.Summary2"))});
            this.linkInfo.ActiveLinkColor = System.Drawing.Color.Coral;
            resources.ApplyResources(this.linkInfo, "linkInfo");
            this.linkInfo.LinkColor = System.Drawing.Color.Coral;
            this.linkInfo.Name = "linkInfo";
            this.linkInfo.TabStop = true;
            this.toolTipController1.SetToolTip(this.linkInfo, resources.GetString("linkInfo.ToolTip"));
            this.linkInfo.UseCompatibleTextRendering = true;
            this.labelFormulation.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelFormulation.Appearance.Font")));
            this.labelFormulation.Appearance.Options.UseFont = true;
            this.labelFormulation.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.labelFormulation, "labelFormulation");
            this.labelFormulation.Name = "labelFormulation";
            resources.ApplyResources(this.combiShadeView, "combiShadeView");
            this.combiShadeView.Name = "combiShadeView";
            this.combiShadeView.ShowSpecialLchValues = false;
            this.panelRecipeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelRecipeList.Controls.Add(this.gridControlRecipeSummary);
            this.panelRecipeList.Controls.Add(this.gridControlResult);
            this.panelRecipeList.Controls.Add(this.richTextSEMessage);
            this.panelRecipeList.Controls.Add(this.labelRecipeList);
            resources.ApplyResources(this.panelRecipeList, "panelRecipeList");
            this.panelRecipeList.Name = "panelRecipeList";
            // 
            // gridControlRecipeSummary
            // 
            resources.ApplyResources(this.gridControlRecipeSummary, "gridControlRecipeSummary");
            this.gridControlRecipeSummary.MainView = this.gridViewRecipeSummary;
            this.gridControlRecipeSummary.Name = "gridControlRecipeSummary";
            this.gridControlRecipeSummary.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEditSaved,
            this.repositoryItemCheckEditWarning});
            this.gridControlRecipeSummary.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRecipeSummary});
            // 
            // gridViewRecipeSummary
            // 
            this.gridViewRecipeSummary.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.gridViewRecipeSummary.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridViewRecipeSummary.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewRecipeSummary.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewRecipeSummary.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewRecipeSummary.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colIndex,
            this.colWarning,
            this.colSaved,
            this.colExpertRating_Recipe,
            this.col1stIlluminant,
            this.col2ndIlluminant,
            this.col3rdIlluminant,
            this.col4thIlluminant,
            this.colContrast,
            this.colOpacity,
            this.colFlop,
            this.colRelativePrice,
            this.colAbsolutePrice,
            this.colNormalizedAbsolutePrice,
            this.colColorPreviews,
            this.colColorant0,
            this.colConc0,
            this.colComposition,
            this.colColorant1,
            this.colConc1,
            this.colColorant2,
            this.colConc2,
            this.colColorant3,
            this.colConc3,
            this.colColorant4,
            this.colConc4,
            this.colColorant5,
            this.colConc5,
            this.DeltaEExposed1,
            this.DeltaEExposed2,
            this.GreyScaleExposed1,
            this.GreyScaleExposed2,
            this.DeltaLExposed1,
            this.DeltaAExposed1,
            this.DeltaBExposed1,
            this.DeltaCExposed1,
            this.DeltaHExposed1,
            this.DeltaLExposed2,
            this.DeltaAExposed2,
            this.DeltaBExposed2,
            this.DeltaCExposed2,
            this.DeltaHExposed2});
            this.gridViewRecipeSummary.GridControl = this.gridControlRecipeSummary;
            resources.ApplyResources(this.gridViewRecipeSummary, "gridViewRecipeSummary");
            this.gridViewRecipeSummary.Name = "gridViewRecipeSummary";
            this.gridViewRecipeSummary.OptionsCustomization.AllowGroup = false;
            this.gridViewRecipeSummary.OptionsHint.ShowCellHints = false;
            this.gridViewRecipeSummary.OptionsView.ColumnAutoWidth = false;
            this.gridViewRecipeSummary.OptionsView.ShowGroupPanel = false;
            this.gridViewRecipeSummary.OptionsView.ShowIndicator = false;
            this.gridViewRecipeSummary.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colIndex, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewRecipeSummary.UseOwnColumnWidthCalculation = true;
            this.gridViewRecipeSummary.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewRecipeSummary_CustomDrawCell);
            this.gridViewRecipeSummary.EndSorting += new System.EventHandler(this.gridViewRecipeSummary_EndSorting);
            this.gridViewRecipeSummary.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewRecipeSummary_FocusedRowChanged);
            // 
            // colIndex
            // 
            this.colIndex.DisplayFormat.FormatString = "n0";
            this.colIndex.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colIndex.FieldName = "Index";
            this.colIndex.MinWidth = 15;
            this.colIndex.Name = "colIndex";
            this.colIndex.OptionsColumn.AllowEdit = false;
            this.colIndex.OptionsColumn.AllowFocus = false;
            this.colIndex.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIndex.OptionsColumn.AllowIncrementalSearch = false;
            this.colIndex.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colIndex.OptionsColumn.ReadOnly = true;
            this.colIndex.OptionsColumn.ShowCaption = false;
            this.colIndex.OptionsColumn.ShowInCustomizationForm = false;
            this.colIndex.OptionsFilter.AllowFilter = false;
            this.colIndex.PercentageOfHeaderInBestFit = 100;
            this.colIndex.Tag = "";
            resources.ApplyResources(this.colIndex, "colIndex");
            // 
            // colWarning
            // 
            resources.ApplyResources(this.colWarning, "colWarning");
            this.colWarning.ColumnEdit = this.repositoryItemCheckEditWarning;
            this.colWarning.FieldName = "Warning";
            this.colWarning.MaxWidth = 30;
            this.colWarning.Name = "colWarning";
            this.colWarning.OptionsColumn.AllowEdit = false;
            this.colWarning.OptionsColumn.AllowFocus = false;
            this.colWarning.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colWarning.OptionsColumn.AllowIncrementalSearch = false;
            this.colWarning.OptionsColumn.AllowSize = false;
            this.colWarning.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colWarning.OptionsColumn.FixedWidth = true;
            this.colWarning.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemCheckEditWarning
            // 
            resources.ApplyResources(this.repositoryItemCheckEditWarning, "repositoryItemCheckEditWarning");
            this.repositoryItemCheckEditWarning.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style15;
            this.repositoryItemCheckEditWarning.Name = "repositoryItemCheckEditWarning";
            // 
            // colSaved
            // 
            resources.ApplyResources(this.colSaved, "colSaved");
            this.colSaved.ColumnEdit = this.repositoryItemCheckEditSaved;
            this.colSaved.FieldName = "Saved";
            this.colSaved.MinWidth = 18;
            this.colSaved.Name = "colSaved";
            this.colSaved.OptionsColumn.AllowEdit = false;
            this.colSaved.OptionsColumn.AllowFocus = false;
            this.colSaved.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colSaved.OptionsColumn.AllowIncrementalSearch = false;
            this.colSaved.OptionsColumn.AllowSize = false;
            this.colSaved.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colSaved.OptionsColumn.FixedWidth = true;
            this.colSaved.OptionsColumn.ReadOnly = true;
            this.colSaved.OptionsColumn.ShowCaption = false;
            this.colSaved.OptionsColumn.ShowInCustomizationForm = false;
            this.colSaved.OptionsFilter.AllowFilter = false;
            this.colSaved.PercentageOfHeaderInBestFit = 100;
            this.colSaved.Tag = "";
            // 
            // repositoryItemCheckEditSaved
            // 
            this.repositoryItemCheckEditSaved.AllowFocused = false;
        }
        #endregion
    }
}
