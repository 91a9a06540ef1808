/*
 * Sets up the result grid's columns and cell editors from localized resources, hooks the
 * correction and offset spin editors, the check box and the validator to their handlers, nests the
 * panels, then ends initialization and resumes layout on the grid, panels and editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain;
using Selratia.Domain.WinForms.Windows;
using Selratia.Specify.Infrastructure;
using Selratia.Ui;
using Selratia.Ui.Message.Windows;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ObjectViewer3D;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.RecipeCalculation.RecipeWizardSteps;

public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, ISupportInitialize
{
    /// <summary>
    /// Most columns are read-only and carry the "RestoreVisibility" tag, while the correction and
    /// offset columns stay editable and get an empty tag.
    /// </summary>
    private void InitializeComponentPart4()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(RecipeResultControl));
        colRecipeType.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colRecipeType.OptionsColumn.AllowSize = false;
        colRecipeType.OptionsColumn.AllowSort = DefaultBoolean.False;
        colRecipeType.OptionsColumn.ShowCaption = false;
        colRecipeType.OptionsColumn.ShowInCustomizationForm = false;
        colRecipeType.Tag = "RestoreVisibility";
        resources.ApplyResources(colRecipeType, "colRecipeType");

        resources.ApplyResources(repositoryItemImageComboBoxRecipeType, "repositoryItemImageComboBoxRecipeType");
        repositoryItemImageComboBoxRecipeType.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("repositoryItemImageComboBoxRecipeType.Buttons")) });
        repositoryItemImageComboBoxRecipeType.Name = "repositoryItemImageComboBoxRecipeType";

        // Column: Locked
        colIsLocked.FieldName = "IsLocked";
        colIsLocked.MaxWidth = 20;
        colIsLocked.Name = "colIsLocked";
        colIsLocked.OptionsColumn.AllowEdit = false;
        colIsLocked.OptionsColumn.AllowFocus = false;
        colIsLocked.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colIsLocked.OptionsColumn.AllowSize = false;
        colIsLocked.OptionsColumn.AllowSort = DefaultBoolean.False;
        colIsLocked.OptionsColumn.ReadOnly = true;
        colIsLocked.OptionsColumn.ShowCaption = false;
        colIsLocked.OptionsColumn.ShowInCustomizationForm = false;
        colIsLocked.OptionsFilter.AllowFilter = false;
        colIsLocked.Tag = "RestoreVisibility";
        resources.ApplyResources(colIsLocked, "colIsLocked");

        // Column: Sample
        resources.ApplyResources(colPhysicalName, "colPhysicalName");
        colPhysicalName.FieldName = "PhysicalSampleName";
        colPhysicalName.MinWidth = 40;
        colPhysicalName.Name = "colPhysicalName";
        colPhysicalName.OptionsColumn.AllowEdit = false;
        colPhysicalName.OptionsColumn.AllowFocus = false;
        colPhysicalName.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colPhysicalName.OptionsColumn.AllowSort = DefaultBoolean.False;
        colPhysicalName.OptionsColumn.ReadOnly = true;
        colPhysicalName.OptionsFilter.AllowFilter = false;
        colPhysicalName.Tag = "RestoreVisibility";

        // Column: Target Color
        resources.ApplyResources(colTargetColor, "colTargetColor");
        colTargetColor.FieldName = "TargetColor";
        colTargetColor.MinWidth = 70;
        colTargetColor.Name = "colTargetColor";
        colTargetColor.OptionsColumn.AllowEdit = false;
        colTargetColor.OptionsColumn.AllowFocus = false;
        colTargetColor.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colTargetColor.OptionsColumn.AllowSort = DefaultBoolean.False;
        colTargetColor.OptionsColumn.ReadOnly = true;
        colTargetColor.OptionsColumn.ShowInCustomizationForm = false;
        colTargetColor.OptionsFilter.AllowFilter = false;

        // Column: Physical Sample Color
        colPhysicalSampleColor.AppearanceCell.BackColor2 = (Color)resources.GetObject("colPhysicalSampleColor.AppearanceCell.BackColor2");
        colPhysicalSampleColor.AppearanceCell.Options.UseTextOptions = true;
        colPhysicalSampleColor.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        colPhysicalSampleColor.AppearanceHeader.BackColor = Color.Gray;
        colPhysicalSampleColor.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colPhysicalSampleColor.AppearanceHeader.BackColor2");
        colPhysicalSampleColor.AppearanceHeader.Options.UseBackColor = true;
        resources.ApplyResources(colPhysicalSampleColor, "colPhysicalSampleColor");
        colPhysicalSampleColor.FieldName = "PhysicalSampleColor";
        colPhysicalSampleColor.MinWidth = 70;
        colPhysicalSampleColor.Name = "colPhysicalSampleColor";
        colPhysicalSampleColor.OptionsColumn.AllowEdit = false;
        colPhysicalSampleColor.OptionsColumn.AllowFocus = false;
        colPhysicalSampleColor.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colPhysicalSampleColor.OptionsColumn.AllowSort = DefaultBoolean.False;
        colPhysicalSampleColor.OptionsColumn.ReadOnly = true;
        colPhysicalSampleColor.OptionsColumn.ShowInCustomizationForm = false;
        colPhysicalSampleColor.OptionsFilter.AllowFilter = false;

        // Column: Predicted Color
        resources.ApplyResources(colPredictedColor, "colPredictedColor");
        colPredictedColor.FieldName = "PredictedColor";
        colPredictedColor.MinWidth = 70;
        colPredictedColor.Name = "colPredictedColor";
        colPredictedColor.OptionsColumn.AllowEdit = false;
        colPredictedColor.OptionsColumn.AllowFocus = false;
        colPredictedColor.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colPredictedColor.OptionsColumn.AllowSort = DefaultBoolean.False;
        colPredictedColor.OptionsColumn.ReadOnly = true;
        colPredictedColor.OptionsColumn.ShowInCustomizationForm = false;
        colPredictedColor.OptionsFilter.AllowFilter = false;

        // Column: Use For Correction
        resources.ApplyResources(colUseForCorrection, "colUseForCorrection");
        colUseForCorrection.ColumnEdit = repositoryItemCheckEditUseForCorrection;
        colUseForCorrection.FieldName = "UsePhysSampleInCorrection";
        colUseForCorrection.MinWidth = 35;
        colUseForCorrection.Name = "colUseForCorrection";
        colUseForCorrection.OptionsColumn.AllowSort = DefaultBoolean.False;
        colUseForCorrection.Tag = "RestoreVisibility";

        // RepositoryItem: CheckEdit UseForCorrection
        repositoryItemCheckEditUseForCorrection.AllowFocused = false;
        resources.ApplyResources(repositoryItemCheckEditUseForCorrection, "repositoryItemCheckEditUseForCorrection");
        repositoryItemCheckEditUseForCorrection.Name = "repositoryItemCheckEditUseForCorrection";
        repositoryItemCheckEditUseForCorrection.ValueGrayed = true;
        repositoryItemCheckEditUseForCorrection.EditValueChanging += repositoryItemCheckEditUseForCorrection_EditValueChanging;

        // Column: CIE00
        colCIE00.AppearanceCell.BackColor2 = (Color)resources.GetObject("colCIE00.AppearanceCell.BackColor2");
        colCIE00.AppearanceCell.Options.UseTextOptions = true;
        colCIE00.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        colCIE00.AppearanceHeader.BackColor = Color.Gray;
        colCIE00.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colCIE00.AppearanceHeader.BackColor2");
        colCIE00.AppearanceHeader.Options.UseBackColor = true;
        colCIE00.AppearanceHeader.Options.UseTextOptions = true;
        colCIE00.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colCIE00, "colCIE00");
        colCIE00.DisplayFormat.FormatString = "f2";
        colCIE00.DisplayFormat.FormatType = FormatType.Numeric;
        colCIE00.FieldName = "DeltaE00";
        colCIE00.MinWidth = 55;
        colCIE00.Name = "colCIE00";
        colCIE00.OptionsColumn.AllowEdit = false;
        colCIE00.OptionsColumn.AllowFocus = false;
        colCIE00.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colCIE00.OptionsColumn.AllowSort = DefaultBoolean.False;
        colCIE00.OptionsColumn.ReadOnly = true;
        colCIE00.OptionsFilter.AllowFilter = false;
        colCIE00.Tag = "RestoreVisibility";

        // Column: CIE94
        colCIE94.AppearanceCell.BackColor2 = (Color)resources.GetObject("colCIE94.AppearanceCell.BackColor2");
        colCIE94.AppearanceCell.Options.UseTextOptions = true;
        colCIE94.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        colCIE94.AppearanceHeader.BackColor = Color.Gray;
        colCIE94.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colCIE94.AppearanceHeader.BackColor2");
        colCIE94.AppearanceHeader.Options.UseBackColor = true;
        colCIE94.AppearanceHeader.Options.UseTextOptions = true;
        colCIE94.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colCIE94, "colCIE94");
        colCIE94.DisplayFormat.FormatString = "f2";
        colCIE94.DisplayFormat.FormatType = FormatType.Numeric;
        colCIE94.FieldName = "DeltaE94";
        colCIE94.MinWidth = 55;
        colCIE94.Name = "colCIE94";
        colCIE94.OptionsColumn.AllowEdit = false;
        colCIE94.OptionsColumn.AllowFocus = false;
        colCIE94.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colCIE94.OptionsColumn.AllowSort = DefaultBoolean.False;
        colCIE94.OptionsColumn.ReadOnly = true;
        colCIE94.OptionsFilter.AllowFilter = false;
        colCIE94.Tag = "RestoreVisibility";

        // Column: DeltaE
        colDeltaE.AppearanceCell.BackColor2 = (Color)resources.GetObject("colDeltaE.AppearanceCell.BackColor2");
        colDeltaE.AppearanceCell.Options.UseTextOptions = true;
        colDeltaE.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        colDeltaE.AppearanceHeader.BackColor = Color.Gray;
        colDeltaE.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colDeltaE.AppearanceHeader.BackColor2");
        colDeltaE.AppearanceHeader.Options.UseBackColor = true;
        colDeltaE.AppearanceHeader.Options.UseTextOptions = true;
        colDeltaE.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colDeltaE, "colDeltaE");
        colDeltaE.DisplayFormat.FormatString = "f2";
        colDeltaE.DisplayFormat.FormatType = FormatType.Numeric;
        colDeltaE.FieldName = "DeltaE";
        colDeltaE.MinWidth = 55;
        colDeltaE.Name = "colDeltaE";
        colDeltaE.OptionsColumn.AllowEdit = false;
        colDeltaE.OptionsColumn.AllowFocus = false;
        colDeltaE.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colDeltaE.OptionsColumn.AllowSort = DefaultBoolean.False;
        colDeltaE.OptionsColumn.ReadOnly = true;
        colDeltaE.OptionsFilter.AllowFilter = false;
        colDeltaE.Tag = "RestoreVisibility";

        // Column: CMC
        colCMC.AppearanceCell.BackColor2 = (Color)resources.GetObject("colCMC.AppearanceCell.BackColor2");
        colCMC.AppearanceCell.Options.UseTextOptions = true;
        colCMC.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        colCMC.AppearanceHeader.BackColor = Color.Gray;
        colCMC.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colCMC.AppearanceHeader.BackColor2");
        colCMC.AppearanceHeader.Options.UseBackColor = true;
        colCMC.AppearanceHeader.Options.UseTextOptions = true;
        colCMC.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colCMC, "colCMC");
        colCMC.DisplayFormat.FormatString = "f2";
        colCMC.DisplayFormat.FormatType = FormatType.Numeric;
        colCMC.FieldName = "DeltaCMC";
        colCMC.MinWidth = 65;
        colCMC.Name = "colCMC";
        colCMC.OptionsColumn.AllowEdit = false;
        colCMC.OptionsColumn.AllowFocus = false;
        colCMC.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colCMC.OptionsColumn.AllowSort = DefaultBoolean.False;
        colCMC.OptionsColumn.ReadOnly = true;
        colCMC.OptionsFilter.AllowFilter = false;
        colCMC.Tag = "RestoreVisibility";

        // Column: FMC2
        colFMC2.AppearanceCell.BackColor2 = (Color)resources.GetObject("colFMC2.AppearanceCell.BackColor2");
        colFMC2.AppearanceCell.Options.UseTextOptions = true;
        colFMC2.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        colFMC2.AppearanceHeader.BackColor = Color.Gray;
        colFMC2.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colFMC2.AppearanceHeader.BackColor2");
        colFMC2.AppearanceHeader.Options.UseBackColor = true;
        colFMC2.AppearanceHeader.Options.UseTextOptions = true;
        colFMC2.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colFMC2, "colFMC2");
        colFMC2.DisplayFormat.FormatString = "f2";
        colFMC2.DisplayFormat.FormatType = FormatType.Numeric;
        colFMC2.FieldName = "DeltaFMC2";
        colFMC2.MinWidth = 55;
        colFMC2.Name = "colFMC2";
        colFMC2.OptionsColumn.AllowEdit = false;
        colFMC2.OptionsColumn.AllowFocus = false;
        colFMC2.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colFMC2.OptionsColumn.AllowSort = DefaultBoolean.False;
        colFMC2.OptionsColumn.ReadOnly = true;
        colFMC2.OptionsFilter.AllowFilter = false;
        colFMC2.Tag = "RestoreVisibility";

        // Column: Hunter
        colHunter.AppearanceCell.BackColor2 = (Color)resources.GetObject("colHunter.AppearanceCell.BackColor2");
        colHunter.AppearanceCell.Options.UseTextOptions = true;
        colHunter.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        colHunter.AppearanceHeader.BackColor = Color.Gray;
        colHunter.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colHunter.AppearanceHeader.BackColor2");
        colHunter.AppearanceHeader.Options.UseBackColor = true;
        colHunter.AppearanceHeader.Options.UseTextOptions = true;
        colHunter.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colHunter, "colHunter");
        colHunter.DisplayFormat.FormatString = "f2";
        colHunter.DisplayFormat.FormatType = FormatType.Numeric;
        colHunter.FieldName = "DeltaHunter";
        colHunter.MinWidth = 55;
        colHunter.Name = "colHunter";
        colHunter.OptionsColumn.AllowEdit = false;
        colHunter.OptionsColumn.AllowFocus = false;
        colHunter.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colHunter.OptionsColumn.AllowSort = DefaultBoolean.False;
        colHunter.OptionsColumn.ReadOnly = true;
        colHunter.OptionsFilter.AllowFilter = false;
        colHunter.Tag = "RestoreVisibility";

        // Column: DateTime
        resources.ApplyResources(colDateTime, "colDateTime");
        colDateTime.DisplayFormat.FormatString = "g";
        colDateTime.DisplayFormat.FormatType = FormatType.DateTime;
        colDateTime.FieldName = "ModificationDate";
        colDateTime.MinWidth = 120;
        colDateTime.Name = "colDateTime";
        colDateTime.OptionsColumn.AllowEdit = false;
        colDateTime.OptionsColumn.AllowFocus = false;
        colDateTime.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colDateTime.OptionsColumn.AllowSort = DefaultBoolean.False;
        colDateTime.OptionsColumn.ReadOnly = true;
        colDateTime.OptionsFilter.AllowFilter = false;
        colDateTime.Tag = "RestoreVisibility";

        // Column: User
        resources.ApplyResources(colUser, "colUser");
        colUser.FieldName = "ColibriUser";
        colUser.MinWidth = 55;
        colUser.Name = "colUser";
        colUser.OptionsColumn.AllowEdit = false;
        colUser.OptionsColumn.AllowFocus = false;
        colUser.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colUser.OptionsColumn.AllowSort = DefaultBoolean.False;
        colUser.OptionsColumn.ReadOnly = true;

        // Column: Cost Relative
        resources.ApplyResources(colCostRelative, "colCostRelative");
        colCostRelative.MinWidth = 55;
        colCostRelative.Name = "colCostRelative";
        colCostRelative.OptionsColumn.AllowEdit = false;
        colCostRelative.OptionsColumn.AllowFocus = false;
        colCostRelative.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colCostRelative.OptionsColumn.AllowShowHide = false;
        colCostRelative.OptionsColumn.AllowSort = DefaultBoolean.False;
        colCostRelative.OptionsColumn.ReadOnly = true;
        colCostRelative.OptionsColumn.ShowInCustomizationForm = false;
        colCostRelative.Tag = "RestoreVisibility";

        // Column: Cost Absolute
        resources.ApplyResources(colCostAbsolute, "colCostAbsolute");
        colCostAbsolute.MinWidth = 55;
        colCostAbsolute.Name = "colCostAbsolute";
        colCostAbsolute.OptionsColumn.AllowEdit = false;
        colCostAbsolute.OptionsColumn.AllowFocus = false;
        colCostAbsolute.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colCostAbsolute.OptionsColumn.AllowShowHide = false;
        colCostAbsolute.OptionsColumn.AllowSort = DefaultBoolean.False;
        colCostAbsolute.OptionsColumn.ReadOnly = true;
        colCostAbsolute.OptionsColumn.ShowInCustomizationForm = false;
        colCostAbsolute.Tag = "RestoreVisibility";

        // Column: Cost Absolute Normalized
        resources.ApplyResources(colCostAbsoluteNormalized, "colCostAbsoluteNormalized");
        colCostAbsoluteNormalized.MinWidth = 55;
        colCostAbsoluteNormalized.Name = "colCostAbsoluteNormalized";
        colCostAbsoluteNormalized.OptionsColumn.AllowEdit = false;
        colCostAbsoluteNormalized.OptionsColumn.AllowFocus = false;
        colCostAbsoluteNormalized.OptionsColumn.AllowGroup = DefaultBoolean.True;
        colCostAbsoluteNormalized.OptionsColumn.AllowShowHide = false;
        colCostAbsoluteNormalized.OptionsColumn.AllowSort = DefaultBoolean.False;
        colCostAbsoluteNormalized.OptionsColumn.ReadOnly = true;
        colCostAbsoluteNormalized.OptionsColumn.ShowInCustomizationForm = false;
        colCostAbsoluteNormalized.Tag = "RestoreVisibility";

        // Column: Correction
        resources.ApplyResources(colInstrumentCorrection, "colInstrumentCorrection");
        colInstrumentCorrection.ColumnEdit = repositoryItemSpinEditInstrCorr;
        colInstrumentCorrection.FieldName = "InstrumentCorrection";
        colInstrumentCorrection.MinWidth = 35;
        colInstrumentCorrection.Name = "colInstrumentCorrection";
        colInstrumentCorrection.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colInstrumentCorrection.OptionsColumn.AllowSort = DefaultBoolean.False;
        colInstrumentCorrection.OptionsColumn.ShowInCustomizationForm = false;
        colInstrumentCorrection.Tag = "";

        // RepositoryItem: SpinEdit InstrumentCorrection
        resources.ApplyResources(repositoryItemSpinEditInstrCorr, "repositoryItemSpinEditInstrCorr");
        repositoryItemSpinEditInstrCorr.Buttons.AddRange(new EditorButton[] { new EditorButton() });
        repositoryItemSpinEditInstrCorr.DisplayFormat.FormatString = "0.###";
        repositoryItemSpinEditInstrCorr.DisplayFormat.FormatType = FormatType.Numeric;
        repositoryItemSpinEditInstrCorr.Increment = new decimal(new int[] { 5, 0, 0, 196608 });
        repositoryItemSpinEditInstrCorr.Mask.EditMask = resources.GetString("repositoryItemSpinEditInstrCorr.Mask.EditMask");
        repositoryItemSpinEditInstrCorr.MaxValue = new decimal(new int[] { 2, 0, 0, 0 });
        repositoryItemSpinEditInstrCorr.MinValue = new decimal(new int[] { 5, 0, 0, 65536 });
        repositoryItemSpinEditInstrCorr.Name = "repositoryItemSpinEditInstrCorr";
        repositoryItemSpinEditInstrCorr.ValueChanged += repositoryItemSpinEditInstrCorr_ValueChanged;

        // Column: Offset
        resources.ApplyResources(colInstrumentOffset, "colInstrumentOffset");
        colInstrumentOffset.ColumnEdit = repositoryItemSpinEditInstrOffset;
        colInstrumentOffset.FieldName = "InstrumentOffset";
        colInstrumentOffset.MinWidth = 35;
        colInstrumentOffset.Name = "colInstrumentOffset";
        colInstrumentOffset.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colInstrumentOffset.OptionsColumn.AllowSort = DefaultBoolean.False;
        colInstrumentOffset.OptionsColumn.ShowInCustomizationForm = false;
        colInstrumentOffset.Tag = "";

        // RepositoryItem: SpinEdit InstrumentOffset
        resources.ApplyResources(repositoryItemSpinEditInstrOffset, "repositoryItemSpinEditInstrOffset");
        repositoryItemSpinEditInstrOffset.Buttons.AddRange(new EditorButton[] { new EditorButton() });
        repositoryItemSpinEditInstrOffset.DisplayFormat.FormatString = "##0.#";
        repositoryItemSpinEditInstrOffset.DisplayFormat.FormatType = FormatType.Numeric;
        repositoryItemSpinEditInstrOffset.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
        repositoryItemSpinEditInstrOffset.Mask.EditMask = resources.GetString("repositoryItemSpinEditInstrOffset.Mask.EditMask");
        repositoryItemSpinEditInstrOffset.MaxValue = new decimal(new int[] { 50, 0, 0, 0 });
        repositoryItemSpinEditInstrOffset.MinValue = new decimal(new int[] { 50, 0, 0, -2147483648 });
        repositoryItemSpinEditInstrOffset.Name = "repositoryItemSpinEditInstrOffset";
        repositoryItemSpinEditInstrOffset.ValueChanged += repositoryItemSpinEditInstrOffset_ValueChanged;

        // DeltaL
        colDeltaL.AppearanceCell.BackColor2 = (Color)resources.GetObject("colDeltaL.AppearanceCell.BackColor2");
        colDeltaL.AppearanceHeader.BackColor = Color.Gray;
        colDeltaL.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colDeltaL.AppearanceHeader.BackColor2");
        colDeltaL.AppearanceHeader.Options.UseBackColor = true;
        colDeltaL.AppearanceHeader.Options.UseTextOptions = true;
        colDeltaL.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colDeltaL, "colDeltaL");
        colDeltaL.DisplayFormat.FormatString = "f2";
        colDeltaL.DisplayFormat.FormatType = FormatType.Numeric;
        colDeltaL.FieldName = "DeltaL";
        colDeltaL.MinWidth = 55;
        colDeltaL.Name = "colDeltaL";
        colDeltaL.OptionsColumn.AllowEdit = false;
        colDeltaL.OptionsColumn.AllowFocus = false;
        colDeltaL.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colDeltaL.OptionsColumn.AllowSort = DefaultBoolean.False;
        colDeltaL.OptionsColumn.ReadOnly = true;
        colDeltaL.Tag = "RestoreVisibility";

        // Deltaa
        colDeltaa.AppearanceCell.BackColor2 = (Color)resources.GetObject("colDeltaa.AppearanceCell.BackColor2");
        colDeltaa.AppearanceHeader.BackColor = Color.Gray;
        colDeltaa.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colDeltaa.AppearanceHeader.BackColor2");
        colDeltaa.AppearanceHeader.Options.UseBackColor = true;
        colDeltaa.AppearanceHeader.Options.UseTextOptions = true;
        colDeltaa.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colDeltaa, "colDeltaa");
        colDeltaa.DisplayFormat.FormatString = "f2";
        colDeltaa.DisplayFormat.FormatType = FormatType.Numeric;
        colDeltaa.FieldName = "Deltaa";
        colDeltaa.MinWidth = 55;
        colDeltaa.Name = "colDeltaa";
        colDeltaa.OptionsColumn.AllowEdit = false;
        colDeltaa.OptionsColumn.AllowFocus = false;
        colDeltaa.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colDeltaa.OptionsColumn.AllowSort = DefaultBoolean.False;
        colDeltaa.OptionsColumn.ReadOnly = true;
        colDeltaa.Tag = "RestoreVisibility";

        // Deltab
        colDeltab.AppearanceCell.BackColor2 = (Color)resources.GetObject("colDeltab.AppearanceCell.BackColor2");
        colDeltab.AppearanceHeader.BackColor = Color.Gray;
        colDeltab.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colDeltab.AppearanceHeader.BackColor2");
        colDeltab.AppearanceHeader.Options.UseBackColor = true;
        colDeltab.AppearanceHeader.Options.UseTextOptions = true;
        colDeltab.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colDeltab, "colDeltab");
        colDeltab.DisplayFormat.FormatString = "f2";
        colDeltab.DisplayFormat.FormatType = FormatType.Numeric;
        colDeltab.FieldName = "Deltab";
        colDeltab.MinWidth = 55;
        colDeltab.Name = "colDeltab";
        colDeltab.OptionsColumn.AllowEdit = false;
        colDeltab.OptionsColumn.AllowFocus = false;
        colDeltab.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colDeltab.OptionsColumn.AllowSort = DefaultBoolean.False;
        colDeltab.OptionsColumn.ReadOnly = true;
        colDeltab.Tag = "RestoreVisibility";

        // DeltaC
        colDeltaC.AppearanceCell.BackColor2 = (Color)resources.GetObject("colDeltaC.AppearanceCell.BackColor2");
        colDeltaC.AppearanceHeader.BackColor = Color.Gray;
        colDeltaC.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colDeltaC.AppearanceHeader.BackColor2");
        colDeltaC.AppearanceHeader.Options.UseBackColor = true;
        colDeltaC.AppearanceHeader.Options.UseTextOptions = true;
        colDeltaC.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colDeltaC, "colDeltaC");
        colDeltaC.DisplayFormat.FormatString = "f2";
        colDeltaC.DisplayFormat.FormatType = FormatType.Numeric;
        colDeltaC.FieldName = "DeltaC";
        colDeltaC.MinWidth = 55;
        colDeltaC.Name = "colDeltaC";
        colDeltaC.OptionsColumn.AllowEdit = false;
        colDeltaC.OptionsColumn.AllowFocus = false;
        colDeltaC.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colDeltaC.OptionsColumn.AllowSort = DefaultBoolean.False;
        colDeltaC.OptionsColumn.ReadOnly = true;
        colDeltaC.Tag = "RestoreVisibility";

        // Deltah
        colDeltah.AppearanceCell.BackColor2 = (Color)resources.GetObject("colDeltah.AppearanceCell.BackColor2");
        colDeltah.AppearanceHeader.BackColor = Color.Gray;
        colDeltah.AppearanceHeader.BackColor2 = (Color)resources.GetObject("colDeltah.AppearanceHeader.BackColor2");
        colDeltah.AppearanceHeader.Options.UseBackColor = true;
        colDeltah.AppearanceHeader.Options.UseTextOptions = true;
        colDeltah.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
        resources.ApplyResources(colDeltah, "colDeltah");
        colDeltah.DisplayFormat.FormatString = "f2";
        colDeltah.DisplayFormat.FormatType = FormatType.Numeric;
        colDeltah.FieldName = "DeltaH";
        colDeltah.MinWidth = 55;
        colDeltah.Name = "colDeltah";
        colDeltah.OptionsColumn.AllowEdit = false;
        colDeltah.OptionsColumn.AllowFocus = false;
        colDeltah.OptionsColumn.AllowGroup = DefaultBoolean.False;
        colDeltah.OptionsColumn.AllowSort = DefaultBoolean.False;
        colDeltah.OptionsColumn.ReadOnly = true;
        colDeltah.Tag = "RestoreVisibility";

        // RepositoryItem: HyperLink PhysicalSample
        resources.ApplyResources(hyperLinkPhysicalSample, "hyperLinkPhysicalSample");
        hyperLinkPhysicalSample.Name = "hyperLinkPhysicalSample";
        hyperLinkPhysicalSample.SingleClick = true;

        // RepositoryItem: HyperLink
        resources.ApplyResources(repositoryItemHyperLinkEdit2, "repositoryItemHyperLinkEdit2");
        repositoryItemHyperLinkEdit2.Name = "repositoryItemHyperLinkEdit2";

        // RepositoryItem: HyperLink
        resources.ApplyResources(repositoryItemHyperLinkEdit3, "repositoryItemHyperLinkEdit3");
        repositoryItemHyperLinkEdit3.Name = "repositoryItemHyperLinkEdit3";

        // RepositoryItem: Checkbox
        repositoryItemCheckEdit2.AllowFocused = false;
        resources.ApplyResources(repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
        repositoryItemCheckEdit2.CheckStyle = (CheckStyles)(-1);
        repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
        repositoryItemCheckEdit2.ReadOnly = true;

        // RichTextBox: SE Message
        richTextSEMessage.BorderStyle = BorderStyle.None;
        richTextSEMessage.CausesValidation = false;
        
        resources.ApplyResources(richTextSEMessage, "richTextSEMessage");
        richTextSEMessage.ForeColor = SystemColors.HotTrack;
        richTextSEMessage.Name = "richTextSEMessage";
        richTextSEMessage.ReadOnly = true;
        richTextSEMessage.TabStop = false;
        
        labelRecipeList.Appearance.Font = (Font)resources.GetObject("labelRecipeList.Appearance.Font");
        labelRecipeList.Appearance.Options.UseFont = true;
        labelRecipeList.BorderStyle = BorderStyles.NoBorder;
        resources.ApplyResources(labelRecipeList, "labelRecipeList");
        labelRecipeList.Name = "labelRecipeList";

        panelRightSide.BorderStyle = BorderStyles.NoBorder;
        resources.ApplyResources(panelRightSide, "panelRightSide");
        panelRightSide.Name = "panelRightSide";

        // ToolTip Controller
        toolTipController1.Appearance.Font = (Font)resources.GetObject("toolTipController1.Appearance.Font");
        toolTipController1.Appearance.Options.UseFont = true;
        toolTipController1.AutoPopDelay = 60000;
        toolTipController1.InitialDelay = 1;
        toolTipController1.ReshowDelay = 1;

        // Splitter
        resources.ApplyResources(splitterControlHorizontal, "splitterControlHorizontal");
        splitterControlHorizontal.Name = "splitterControlHorizontal";
        splitterControlHorizontal.TabStop = false;

        // Panel Upper
        panelUpper.BorderStyle = BorderStyles.NoBorder;
        panelUpper.Controls.Add(splitterControlVertical);
        panelUpper.Controls.Add(panelRight);
        panelUpper.Controls.Add(combiShadeView);
        resources.ApplyResources(panelUpper, "panelUpper");
        panelUpper.Name = "panelUpper";

        // Splitter
        resources.ApplyResources(splitterControlVertical, "splitterControlVertical");
        splitterControlVertical.Name = "splitterControlVertical";
        splitterControlVertical.TabStop = false;

        // Panel Right
        panelRight.BorderStyle = BorderStyles.NoBorder;
        panelRight.Controls.Add(splitterUpperRight);
        resources.ApplyResources(panelRight, "panelRight");
        panelRight.Name = "panelRight";

        // Validators
        physicalSampleValidator.ControlToValidate = combiShadeView;
        resources.ApplyResources(physicalSampleValidator, "physicalSampleValidator");
        physicalSampleValidator.Validating += physicalSampleValidator_Validating;
        containerValidator.ContainerToValidate = this;

        // RecipeResultControl
        Controls.Add(panelRecipeList);
        Controls.Add(splitterControlHorizontal);
        Controls.Add(panelUpper);
        resources.ApplyResources(this, "$this");
        Name = "RecipeResultControl";
        Load += RecipeResultControl_Load;
        VisibleChanged += RecipeResultControl_VisibleChanged;

        splitterUpperRight.Panel1.EndInit();
        splitterUpperRight.Panel1.ResumeLayout(false);
        splitterUpperRight.Panel2.EndInit();
        splitterUpperRight.Panel2.ResumeLayout(false);
        splitterUpperRight.EndInit();
        splitterUpperRight.ResumeLayout(false);
        synchronizedTabPage.EndInit();
        panelButtons.EndInit();
        panelButtons.ResumeLayout(false);
        groupBoxCorrection.EndInit();
        groupBoxCorrection.ResumeLayout(false);
        groupBoxNewRecipe.EndInit();
        groupBoxNewRecipe.ResumeLayout(false);
        panelButtons2.EndInit();
        panelButtons2.ResumeLayout(false);
        panelRecipe.EndInit();
        panelRecipe.ResumeLayout(false);
        panelRecipe.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(pictureBoxManuallyChanged)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(warningIcon)).EndInit();
        gridControlRecipe.EndInit();
        gridViewRecipe.EndInit();
        repositoryItemCheckEditIsFixed.EndInit();
        combiShadeView.EndInit();
        panelRecipeList.EndInit();
        panelRecipeList.ResumeLayout(false);
        panelRecipeList.PerformLayout();
        gridControlRecipeSummary.EndInit();
        gridViewRecipeSummary.EndInit();
        repositoryItemCheckEditWarning.EndInit();
        repositoryItemCheckEditSaved.EndInit();
        repositoryItemTextEdit1.EndInit();
        gridControlResult.EndInit();
        gridViewResult.EndInit();
        repositoryItemImageComboBoxRecipeType.EndInit();
        repositoryItemCheckEditUseForCorrection.EndInit();
        repositoryItemSpinEditInstrCorr.EndInit();
        repositoryItemSpinEditInstrOffset.EndInit();
        hyperLinkPhysicalSample.EndInit();
        repositoryItemHyperLinkEdit2.EndInit();
        repositoryItemHyperLinkEdit3.EndInit();
        repositoryItemCheckEdit2.EndInit();
        panelRightSide.EndInit();
        panelUpper.EndInit();
        panelUpper.ResumeLayout(false);
        panelRight.EndInit();
        panelRight.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)physicalSampleValidator).EndInit();
        ResumeLayout(false);
    }
}
