/*
 * Edits the recipe print settings held by UserSettings.Instance.PrintSettingsRecipe. On Load it
 * copies the settings into the editors and replaces a printer name that
 * ReportPrinter.PrinterExists rejects with the system default printer. It also appends any default
 * building blocks missing from the stored list, then fills the checked list box from that list.
 * Check changes and up/down moves edit that list in place. The font and printer dialogs write the
 * font and copy count into the settings right away, while printer name, logo path, orientation and
 * the three dialog flags reach the settings only when AcceptData is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Selratia.Framework;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using CC.Windows;
using Selratia.Images;
using Selratia.Biz.Interfaces.Windows;

namespace Selratia.Report
{
    public class ReportPrinterSettingsControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region form data
        /// <summary>
        /// Building-block names; the Load merge matches stored blocks against the defaults by these
        /// names alone.
        /// </summary>
        public const string BUILDING_BLOCK_RECIPE_PARAMETERS = "recipeParameters";
        public const string BUILDING_BLOCK_SOLID_RECIPE = "SolidRecipe";
        public const string BUILDING_BLOCK_COLORIMETRIC_DATA = "ColorimetricData";
        public const string BUILDING_BLOCK_SPECTRUM_CONDITIONS_DATA = "SpectrumConditions";
        public const string BUILDING_BLOCK_SPECTRA_DATA = "SpectraData";
        public const string BUILDING_BLOCK_DELTA_DATA = "DeltaData";
        public const string BUILDING_BLOCK_FORMULATION_PARAMETERS = "formulationParameters";
        public const string BUILDING_BLOCK_INSTRUMENT_SETTINGS = "instrumentSettings";
        public const string BUILDING_BLOCK_SPECTRAL_CURVES = "SpectralCurves";
        public const string BUILDING_BLOCK_CIELAB_CHART = "CIELabChart";
        public const string BUILDING_BLOCK_PREVIEW_CHART = "ShadePreview";
        public const string BUILDING_BLOCK_RECIPE_CUSTOM_PROPERTIES = "recipeCustomProperties";

        /// <summary>
        /// Defaults that Load appends, in this array order, whenever the stored list has no block
        /// with the same name.
        /// </summary>
        private static readonly PrintBuildingBlock[] DEFAULT_BUILDING_BLOCKS = {
            new PrintBuildingBlock(0, BUILDING_BLOCK_RECIPE_PARAMETERS, true),
            new PrintBuildingBlock(1, BUILDING_BLOCK_SOLID_RECIPE, true),
            new PrintBuildingBlock(2, BUILDING_BLOCK_COLORIMETRIC_DATA, true),
            new PrintBuildingBlock(3, BUILDING_BLOCK_SPECTRA_DATA, true),
            new PrintBuildingBlock(4, BUILDING_BLOCK_DELTA_DATA, true),
            new PrintBuildingBlock(5, BUILDING_BLOCK_FORMULATION_PARAMETERS, true),
            new PrintBuildingBlock(6, BUILDING_BLOCK_INSTRUMENT_SETTINGS, true),
            new PrintBuildingBlock(7, BUILDING_BLOCK_SPECTRAL_CURVES, true),
            new PrintBuildingBlock(8, BUILDING_BLOCK_CIELAB_CHART, true),
            new PrintBuildingBlock(9, BUILDING_BLOCK_RECIPE_CUSTOM_PROPERTIES, true),
            new PrintBuildingBlock(10, BUILDING_BLOCK_PREVIEW_CHART, true),
            new PrintBuildingBlock(11, BUILDING_BLOCK_SPECTRUM_CONDITIONS_DATA, true),
        };
        #endregion

        /// <summary>
        /// List shown in the checked list box, with item i of the box always at index i here;
        /// ItemCheck and the up/down handlers rely on that match.
        /// </summary>
        private IList<PrintBuildingBlock> buildingBlocks;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxBuildingBlocks;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.SimpleButton upButton;
        private DevExpress.XtraEditors.SimpleButton downButton;
        private DevExpress.XtraEditors.CheckEdit checkEditShowChoosePrinter;
        private DevExpress.XtraEditors.CheckEdit checkEditShowSettings;
        private DevExpress.XtraEditors.TextEdit textEditPrinter;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditShowPrintPreview;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEditReportLogo;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBrowseLogo;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChoosePrinter;
        private DevExpress.XtraEditors.CheckEdit checkEditLandscape;
        private DevExpress.XtraEditors.GroupControl groupControlMargins;
        private ReportMarginsControl reportMarginsControl;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEditFont;
        private DevExpress.XtraEditors.SimpleButton buttonSelectFont;

        public ReportPrinterSettingsControl()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
        }

        /// <summary>
        /// Fills every editor from the recipe print settings and completes the building-block list
        /// before the first fill of the list box.
        /// </summary>
        private void ReportPrinterSettingsControl_Load(object sender, System.EventArgs e)
        {
            PrintSettings ps = UserSettings.Instance.PrintSettingsRecipe;

            checkEditLandscape.Checked = ps.Landscape;
            checkEditShowChoosePrinter.Checked = ps.ShowPrinterDialog;
            checkEditShowSettings.Checked = ps.ShowSettingsDialog;
            checkEditShowPrintPreview.Checked = ps.ShowPrintPreview;

            // Print margins
            reportMarginsControl.PrintSettings = ps;

            textEditPrinter.Text = ps.PrinterName;
            // Only the text box changes here; the stored PrinterName keeps the missing name until
            // AcceptData writes the text back.
            if (!ReportPrinter.PrinterExists(textEditPrinter.Text))
            {
                // A new System.Drawing.Printing.PrinterSettings starts out pointing at the system
                // default printer, so its name serves as the fallback.
                System.Drawing.Printing.PrinterSettings prn = new System.Drawing.Printing.PrinterSettings();
                textEditPrinter.Text = prn.PrinterName;
            }
            textEditReportLogo.Text = ps.LogoPath;
            UpdateFontDisplay();

            // Blocks added by the loop below go into this same list object, so they stay part of
            // ps.PrintBuildingBlocks.
            this.buildingBlocks = ps.PrintBuildingBlocks;
            // Add missing default to the collection
            foreach (PrintBuildingBlock d in ReportPrinterSettingsControl.DEFAULT_BUILDING_BLOCKS)
            {
                // Linear search by name; duplicate names already in the stored list are left as
                // they are.
                bool found = false;
                foreach (PrintBuildingBlock b in buildingBlocks)
                {
                    if (d.name == b.name)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    buildingBlocks.Add(d);
                }
            }

            // The handler is attached here and not in InitializeComponent so that it cannot run
            // before buildingBlocks has been assigned, since it indexes into that list.
            BuildCheckedListBox(0);
            this.checkedListBoxBuildingBlocks.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.checkedListBoxBuildingBlocks_ItemCheck);
        }

        /// <summary>
        /// Writes back only the printer name, logo path, orientation and dialog flags; font and
        /// copies were already written by their dialogs, and the building-block list was edited in
        /// place.
        /// </summary>
        public void AcceptData()
        {
            PrintSettings ps = UserSettings.Instance.PrintSettingsRecipe;

            ps.PrinterName = textEditPrinter.Text;
            ps.LogoPath = this.textEditReportLogo.Text;
            ps.Landscape = this.checkEditLandscape.Checked;
            ps.ShowPrinterDialog = this.checkEditShowChoosePrinter.Checked;
            ps.ShowSettingsDialog = this.checkEditShowSettings.Checked;
            ps.ShowPrintPreview = this.checkEditShowPrintPreview.Checked;
        }

        private void checkedListBoxBuildingBlocks_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // e.Index can be used on buildingBlocks directly because BuildCheckedListBox adds
            // items in list order.
            buildingBlocks[e.Index].on = e.State == System.Windows.Forms.CheckState.Checked;
        }

        private void upButton_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and the check on i > 0 rejects that as
            // well as the top item.
            int i = this.checkedListBoxBuildingBlocks.SelectedIndex;
            if (i > 0 && i < buildingBlocks.Count)
            {
                PrintBuildingBlock p = buildingBlocks[i];
                buildingBlocks.RemoveAt(i);
                // The block moves up one place. For example, with i = 3 the block is removed and
                // reinserted at index 2, and the box is rebuilt with index 2 selected.
                buildingBlocks.Insert(--i, p);
                BuildCheckedListBox(i);
            }
        }

        private void downButton_Click(object sender, System.EventArgs e)
        {
            int i = this.checkedListBoxBuildingBlocks.SelectedIndex;
            // The check on i < Count - 1 rejects the last item. With the twelve defaults, i = 11
            // does nothing.
            if (i >= 0 && i < buildingBlocks.Count - 1)
            {
                PrintBuildingBlock p = buildingBlocks[i];
                buildingBlocks.RemoveAt(i);
                buildingBlocks.Insert(++i, p);
                BuildCheckedListBox(i);
            }
        }

        /// <summary>
        /// Rebuilds the whole box from buildingBlocks so that its order and check marks match the
        /// list. It then selects index i, so the moved block stays selected for repeated clicks.
        /// </summary>
        private void BuildCheckedListBox(int i)
        {
            // Fill out the checkedlist box
            checkedListBoxBuildingBlocks.Items.Clear();
            foreach (PrintBuildingBlock pbb in buildingBlocks)
            {
                checkedListBoxBuildingBlocks.Items.Add(pbb, pbb.on);
            }
            checkedListBoxBuildingBlocks.SelectedIndex = i;
        }
        private void simpleButtonBrowseLogo_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("GET_REPORT_LOGO");
            ofd.Filter = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("LOAD_IMAGE_FILEMASK");

            // Cancelling the dialog leaves the current logo path unchanged.
            if (System.Windows.Forms.DialogResult.OK != ofd.ShowDialog())
                return;

            if (ofd.FileName == null)
                return;

            this.textEditReportLogo.Text = ofd.FileName;
        }

        /// <summary>
        /// Shows the printer dialog, seeded from the remembered "Report" printer settings when a
        /// printer name is set. On OK it copies the chosen printer, orientation and copy count
        /// back, and it disposes the dialog in both cases.
        /// </summary>
        private void simpleButtonChoosePrinter_Click(object sender, System.EventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            PrintSettings ps = UserSettings.Instance.PrintSettingsRecipe;

            // Setup our print dialog
            string printer = textEditPrinter.Text.Trim();
            if (printer.Length > 0)
            {
                // Skipped for an empty name, so the dialog then opens with its own defaults.
                Selratia.Utils.PrinterSettingsRememberer.Instance.LoadPrinterSettings(printDialog, printer, "Report");

                printDialog.AllowPrintToFile = false;
                // Document can be null here, and then the orientation is neither set before the
                // dialog nor read back after it.
                if (printDialog.Document != null)
                    printDialog.Document.DefaultPageSettings.Landscape = checkEditLandscape.Checked;
                // The copy count is reset to 1 each time before showing, so a remembered count is
                // not kept.
                printDialog.PrinterSettings.Copies = 1;
            }

            DialogResult rslt = printDialog.ShowDialog();
            if (rslt == DialogResult.OK)
            {
                textEditPrinter.Text = printDialog.PrinterSettings.PrinterName;

                // Stores the chosen dialog settings under the "Report" key so that the next
                // LoadPrinterSettings call starts from them.
                Selratia.Utils.PrinterSettingsRememberer.Instance.SavePrinterSettings(printDialog, "Report");

                if (printDialog.Document != null)
                    checkEditLandscape.Checked = printDialog.Document.DefaultPageSettings.Landscape;

                // Written to the settings at once, not in AcceptData.
                ps.Copies = printDialog.PrinterSettings.Copies;
            }
            printDialog.Dispose();
        }
        #region Font
        /// <summary>
        /// Lets the user pick the default report font, limited to sizes 4 to 32 with no colour
        /// choice. The new font replaces ps.DefaultFontNew at once on OK, without waiting for
        /// AcceptData.
        /// </summary>
        private void buttonSelectFont_Click(object sender, System.EventArgs e)
        {
            PrintSettings ps = UserSettings.Instance.PrintSettingsRecipe;
            System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog();
            fd.Font = ((ColibriFont)ps.DefaultFontNew).Font;
            fd.FontMustExist = true;
            fd.AllowScriptChange = false;
            fd.MinSize = 4;
            fd.MaxSize = 32;
            fd.ShowColor = false;
            if (fd.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                ps.DefaultFontNew = new ColibriFont { Font = fd.Font };
                UpdateFontDisplay();
            }
            fd.Dispose();
        }
        private void UpdateFontDisplay()
        {
            PrintSettings p = UserSettings.Instance.PrintSettingsRecipe;
            Font f = ((ColibriFont)p.DefaultFontNew).Font;
            // Shows name, rounded size and style, for example "Arial, 10, Bold" for 9.75 pt.
            // Math.Round rounds halves to even, so 10.5 pt shows as 10.
            textEditFont.EditValue = (f.Name + ", " + Math.Round(f.Size) + ", " + f.Style);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportPrinterSettingsControl));
            checkedListBoxBuildingBlocks = new DevExpress.XtraEditors.CheckedListBoxControl();
            groupBox1 = new DevExpress.XtraEditors.GroupControl();
            downButton = new DevExpress.XtraEditors.SimpleButton();
            upButton = new DevExpress.XtraEditors.SimpleButton();
            checkEditShowChoosePrinter = new DevExpress.XtraEditors.CheckEdit();
            checkEditShowSettings = new DevExpress.XtraEditors.CheckEdit();
            textEditPrinter = new DevExpress.XtraEditors.TextEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            checkEditShowPrintPreview = new DevExpress.XtraEditors.CheckEdit();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            textEditReportLogo = new DevExpress.XtraEditors.TextEdit();
            simpleButtonBrowseLogo = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonChoosePrinter = new DevExpress.XtraEditors.SimpleButton();
            checkEditLandscape = new DevExpress.XtraEditors.CheckEdit();
            groupControlMargins = new DevExpress.XtraEditors.GroupControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            textEditFont = new DevExpress.XtraEditors.TextEdit();
            buttonSelectFont = new DevExpress.XtraEditors.SimpleButton();
            reportMarginsControl = new ReportMarginsControl();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkEditShowChoosePrinter.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditShowSettings.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditPrinter.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditShowPrintPreview.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditReportLogo.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditLandscape.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupControlMargins).BeginInit();
            groupControlMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)textEditFont.Properties).BeginInit();
            SuspendLayout();
            // 
            // checkedListBoxBuildingBlocks
            // 
            resources.ApplyResources(checkedListBoxBuildingBlocks, "checkedListBoxBuildingBlocks");
            checkedListBoxBuildingBlocks.Name = "checkedListBoxBuildingBlocks";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(downButton);
            groupBox1.Controls.Add(upButton);
            groupBox1.Controls.Add(checkedListBoxBuildingBlocks);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // downButton
            // 
            resources.ApplyResources(downButton, "downButton");
            downButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            downButton.LookAndFeel.UseDefaultLookAndFeel = true;
            downButton.Name = "downButton";
            downButton.Click += new System.EventHandler(downButton_Click);
            // 
            // upButton
            // 
            resources.ApplyResources(upButton, "upButton");
            upButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            upButton.LookAndFeel.UseDefaultLookAndFeel = true;
            upButton.Name = "upButton";
            upButton.Click += new System.EventHandler(upButton_Click);
            // 
            // checkEditShowChoosePrinter
            // 
            resources.ApplyResources(checkEditShowChoosePrinter, "checkEditShowChoosePrinter");
            checkEditShowChoosePrinter.Name = "checkEditShowChoosePrinter";
            checkEditShowChoosePrinter.Properties.Caption = resources.GetString("checkEditShowChoosePrinter.Properties.Caption");
            // 
            // checkEditShowSettings
            // 
            resources.ApplyResources(checkEditShowSettings, "checkEditShowSettings");
            checkEditShowSettings.Name = "checkEditShowSettings";
            checkEditShowSettings.Properties.Caption = resources.GetString("checkEditShowSettings.Properties.Caption");
            // 
            // textEditPrinter
            // 
            resources.ApplyResources(textEditPrinter, "textEditPrinter");
            textEditPrinter.Name = "textEditPrinter";
            textEditPrinter.Properties.AppearanceReadOnly.ForeColor = System.Drawing.SystemColors.ControlText;
            textEditPrinter.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            textEditPrinter.Properties.ReadOnly = true;
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // checkEditShowPrintPreview
            // 
            resources.ApplyResources(checkEditShowPrintPreview, "checkEditShowPrintPreview");
            checkEditShowPrintPreview.Name = "checkEditShowPrintPreview";
            checkEditShowPrintPreview.Properties.Caption = resources.GetString("checkEditShowPrintPreview.Properties.Caption");
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // textEditReportLogo
            // 
            resources.ApplyResources(textEditReportLogo, "textEditReportLogo");
            textEditReportLogo.Name = "textEditReportLogo";
            textEditReportLogo.Properties.AppearanceReadOnly.ForeColor = System.Drawing.SystemColors.ControlText;
            textEditReportLogo.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            // 
            // simpleButtonBrowseLogo
            // 
            resources.ApplyResources(simpleButtonBrowseLogo, "simpleButtonBrowseLogo");
            simpleButtonBrowseLogo.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            simpleButtonBrowseLogo.LookAndFeel.UseDefaultLookAndFeel = true;
            simpleButtonBrowseLogo.Name = "simpleButtonBrowseLogo";
            simpleButtonBrowseLogo.Click += new System.EventHandler(simpleButtonBrowseLogo_Click);
            // 
            // simpleButtonChoosePrinter
            // 
            resources.ApplyResources(simpleButtonChoosePrinter, "simpleButtonChoosePrinter");
            simpleButtonChoosePrinter.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            simpleButtonChoosePrinter.LookAndFeel.UseDefaultLookAndFeel = true;
            simpleButtonChoosePrinter.Name = "simpleButtonChoosePrinter";
            simpleButtonChoosePrinter.Click += new System.EventHandler(simpleButtonChoosePrinter_Click);
            // 
            // checkEditLandscape
            // 
            resources.ApplyResources(checkEditLandscape, "checkEditLandscape");
            checkEditLandscape.Name = "checkEditLandscape";
            checkEditLandscape.Properties.Caption = resources.GetString("checkEditLandscape.Properties.Caption");
            // 
            // groupControlMargins
            // 
            resources.ApplyResources(groupControlMargins, "groupControlMargins");
            groupControlMargins.Controls.Add(reportMarginsControl);
            groupControlMargins.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            groupControlMargins.LookAndFeel.UseDefaultLookAndFeel = true;
            groupControlMargins.Name = "groupControlMargins";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // textEditFont
            // 
            resources.ApplyResources(textEditFont, "textEditFont");
            textEditFont.Name = "textEditFont";
            textEditFont.Properties.AppearanceReadOnly.ForeColor = System.Drawing.SystemColors.ControlText;
            textEditFont.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            textEditFont.Properties.ReadOnly = true;
            // 
            // buttonSelectFont
            // 
            resources.ApplyResources(buttonSelectFont, "buttonSelectFont");
            buttonSelectFont.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            buttonSelectFont.LookAndFeel.UseDefaultLookAndFeel = true;
            buttonSelectFont.Name = "buttonSelectFont";
            buttonSelectFont.Click += new System.EventHandler(buttonSelectFont_Click);
            // 
            // reportMarginsControl
            // 
            resources.ApplyResources(reportMarginsControl, "reportMarginsControl");
            reportMarginsControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            reportMarginsControl.LookAndFeel.UseDefaultLookAndFeel = true;
            reportMarginsControl.Name = "reportMarginsControl";
            // 
            // ReportPrinterSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(buttonSelectFont);
            Controls.Add(textEditFont);
            Controls.Add(labelControl3);
            Controls.Add(groupControlMargins);
            Controls.Add(checkEditLandscape);
            Controls.Add(simpleButtonChoosePrinter);
            Controls.Add(simpleButtonBrowseLogo);
            Controls.Add(labelControl2);
            Controls.Add(textEditReportLogo);
            Controls.Add(checkEditShowPrintPreview);
            Controls.Add(labelControl1);
            Controls.Add(textEditPrinter);
            Controls.Add(checkEditShowSettings);
            Controls.Add(checkEditShowChoosePrinter);
            Controls.Add(groupBox1);
            LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            LookAndFeel.UseDefaultLookAndFeel = true;
            Name = "ReportPrinterSettingsControl";
            Load += new System.EventHandler(ReportPrinterSettingsControl_Load);
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkEditShowChoosePrinter.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditShowSettings.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditPrinter.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditShowPrintPreview.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditReportLogo.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditLandscape.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupControlMargins).EndInit();
            groupControlMargins.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)textEditFont.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
