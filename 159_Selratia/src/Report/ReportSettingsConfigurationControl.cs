/*
 * Loads a ReportImpl into grouped editors for page size, fonts, header and footer blocks, colours
 * and layout flags, and copies them back on Apply. Assigning ReportImpl calls ShowReport under the
 * loading flag, so filling the unit box does not trigger the unit-change handler. A unit change
 * converts the page size into the report at once and shows it again. Each header and footer block
 * is matched to its editor through a dictionary keyed by REPORT_TEXT_POSITION, which
 * InitializeComponent fills with one editor per enum value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C5.Windows.Utils;
using DevExpress.XtraEditors;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Utils;

namespace Selratia.Report
{
    /// <summary>
    /// The "report settings" page of the report configuration forms: page unit and size, margins,
    /// the default and title fonts, the six header and footer blocks, header/footer and title
    /// colours, and the layout options (separation lines, block frames, grouping by building block,
    /// inactive samples). Margins and fonts are edited in the report directly; Apply writes the rest.
    /// </summary>
    public class ReportSettingsConfigurationControl : ReportConfigurationControl
    {
        /// <summary>
        /// Starts as an empty report, so handlers and Apply have a report before one is assigned;
        /// assigning null makes them return early.
        /// </summary>
        private ReportImpl reportImpl = new ReportImpl();
        /// <summary>
        /// True while editors are filled from the report; the unit handler returns while it is set.
        /// </summary>
        private bool loading;

        private GroupControl groupControlPage;
        private LabelControl labelControlUnit;
        private ComboBoxEdit comboBoxEditUnit;
        private LabelControl labelControlWidth;
        private SpinEdit spinEditWidth;
        private LabelControl labelControlHeight;
        private SpinEdit spinEditHeight;
        private ReportMarginsControlDecimal reportMarginsControl;

        private GroupControl groupControlFonts;
        private ButtonEdit buttonEditDefaultFont;
        private ButtonEdit buttonEditMajorTitleFont;
        private ButtonEdit buttonEditMinorTitleFont;

        private GroupControl groupControlHeaderFooter;
        /// <summary>
        /// Holds one editor per REPORT_TEXT_POSITION value, created in InitializeComponent, so a
        /// lookup by a block's position always finds an entry.
        /// </summary>
        private readonly Dictionary<REPORT_TEXT_POSITION, HeaderFooterBlockControl> headerFooterBlockControls = new Dictionary<REPORT_TEXT_POSITION, HeaderFooterBlockControl>();

        private GroupControl groupControlColors;
        private ColorEdit colorEditHeaderForeground;
        private ColorEdit colorEditHeaderBackground;
        private ColorEdit colorEditFooterForeground;
        private ColorEdit colorEditFooterBackground;
        private ColorEdit colorEditMajorTitleForeground;
        private ColorEdit colorEditMajorTitleBackground;
        private ColorEdit colorEditMinorTitleForeground;
        private ColorEdit colorEditMinorTitleBackground;

        private GroupControl groupControlOptions;
        private CheckEdit checkEditHeaderSeparationLine;
        private CheckEdit checkEditFooterSeparationLine;
        private CheckEdit checkEditBlockFrames;
        private CheckEdit checkEditGroupByBuildingBlock;
        private CheckEdit checkEditShowInactiveSamples;

        public ReportSettingsConfigurationControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the combo box.
            comboBoxEditUnit.Properties.Items.AddRange(MeasuringUnit.MeasuringUnits);
        }

        /// <summary>
        /// The report edited. Setting it shows its settings.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportImpl ReportImpl
        {
            get { return reportImpl; }
            set
            {
                reportImpl = value;
                // A null report is stored but not shown, so the editors keep the previous report's
                // values.
                if (reportImpl != null)
                {
                    ShowReport();
                }
            }
        }

        private void ShowReport()
        {
            loading = true;
            try
            {
                // Setting the selection raises SelectedIndexChanged. Because loading is set, the
                // handler returns; otherwise it would convert the previous report's page size,
                // still shown, into this report.
                comboBoxEditUnit.SelectedItem = reportImpl.MeasuringUnit;
                ShowPageSize();
                // Apply writes no margins; they are left to reportMarginsControl.
                reportMarginsControl.ReportImpl = reportImpl;

                buttonEditDefaultFont.Text = ReportHelper.GetFontSummary(reportImpl.DefaultFontRow);
                buttonEditMajorTitleFont.Text = ReportHelper.GetFontSummary(reportImpl.MajorTitleFontRow);
                buttonEditMinorTitleFont.Text = ReportHelper.GetFontSummary(reportImpl.MinorTitleFontRow);

                // Only blocks present in the report are shown; editors for positions the report
                // lacks keep their previous content.
                foreach (HeaderFooterBlockImpl blockImpl in reportImpl.HeaderFooterBlocks)
                {
                    HeaderFooterBlockControl blockControl = headerFooterBlockControls[blockImpl.ReportTextPosition];
                    blockControl.MeasuringUnit = reportImpl.MeasuringUnit;
                    blockControl.FontRow = blockImpl.FontRow;
                    blockControl.Text = blockImpl.Text;
                }

                colorEditHeaderForeground.Color = reportImpl.HeaderForeground;
                colorEditHeaderBackground.Color = reportImpl.HeaderBackground;
                colorEditFooterForeground.Color = reportImpl.FooterForeground;
                colorEditFooterBackground.Color = reportImpl.FooterBackground;
                colorEditMajorTitleForeground.Color = reportImpl.MajorTitleForeground;
                colorEditMajorTitleBackground.Color = reportImpl.MajorTitleBackground;
                colorEditMinorTitleForeground.Color = reportImpl.MinorTitleForeground;
                colorEditMinorTitleBackground.Color = reportImpl.MinorTitleBackground;

                checkEditHeaderSeparationLine.Checked = reportImpl.HeaderSeparationLine;
                checkEditFooterSeparationLine.Checked = reportImpl.FooterSeparationLine;
                checkEditBlockFrames.Checked = reportImpl.BlockFrames;
                checkEditGroupByBuildingBlock.Checked = reportImpl.GroupByBuildingBlock;
                checkEditShowInactiveSamples.Checked = reportImpl.ShowInactiveSamples;
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Width and height are stored in hundredths of an inch and shown in the report's unit.
        /// </summary>
        private void ShowPageSize()
        {
            MeasuringUnit unit = reportImpl.MeasuringUnit;
            labelControlWidth.Text = Literals.Instance.GetLiteral("WIDTH") + " [" + unit + "]";
            labelControlHeight.Text = Literals.Instance.GetLiteral("HEIGHT") + " [" + unit + "]";
            spinEditWidth.Value = unit.HundrethInchToMeasuringUnit(reportImpl.Width);
            spinEditHeight.Value = unit.HundrethInchToMeasuringUnit(reportImpl.Height);
        }

        public override void Apply()
        {
            base.Apply();
            // Checked after base.Apply, so the base step runs even without a report.
            if (reportImpl == null)
            {
                return;
            }

            MeasuringUnit unit = reportImpl.MeasuringUnit;
            // Converted with the report's stored unit, which the unit handler has already switched
            // to the combo's choice.
            reportImpl.Width = unit.MeasuringUnitToHundrethInch(spinEditWidth.Value);
            reportImpl.Height = unit.MeasuringUnitToHundrethInch(spinEditHeight.Value);

            foreach (HeaderFooterBlockImpl blockImpl in reportImpl.HeaderFooterBlocks)
            {
                HeaderFooterBlockControl blockControl = headerFooterBlockControls[blockImpl.ReportTextPosition];
                // A picture chosen in the block editor becomes a report image; the block's text
                // then holds its image tag, whose width the editor's width replaces.
                if (blockControl.Image != null)
                {
                    ColibriImageImpl image = new ColibriImageImpl(blockControl.Image);
                    reportImpl.AddImage(image);
                    blockImpl.Text = image.ImageTag;
                }
                else
                {
                    blockImpl.Text = blockControl.Text;
                }
                // The width is copied in both branches, so a block without a picture also takes
                // the editor's width.
                blockImpl.ImageWidth = blockControl.ImageWidth;
            }

            reportImpl.HeaderForeground = colorEditHeaderForeground.Color;
            reportImpl.HeaderBackground = colorEditHeaderBackground.Color;
            reportImpl.FooterForeground = colorEditFooterForeground.Color;
            reportImpl.FooterBackground = colorEditFooterBackground.Color;
            reportImpl.MajorTitleForeground = colorEditMajorTitleForeground.Color;
            reportImpl.MajorTitleBackground = colorEditMajorTitleBackground.Color;
            reportImpl.MinorTitleForeground = colorEditMinorTitleForeground.Color;
            reportImpl.MinorTitleBackground = colorEditMinorTitleBackground.Color;

            reportImpl.HeaderSeparationLine = checkEditHeaderSeparationLine.Checked;
            reportImpl.FooterSeparationLine = checkEditFooterSeparationLine.Checked;
            reportImpl.BlockFrames = checkEditBlockFrames.Checked;
            reportImpl.GroupByBuildingBlock = checkEditGroupByBuildingBlock.Checked;
            reportImpl.ShowInactiveSamples = checkEditShowInactiveSamples.Checked;
        }

        #region Event handlers

        private void comboBoxEditUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The pattern check also rejects a null selection, so clearing the combo changes
            // nothing.
            if (loading || reportImpl == null || !(comboBoxEditUnit.SelectedItem is MeasuringUnit unit))
            {
                return;
            }

            // Page size in the old unit is kept before the unit changes, then shown in the new one.
            reportImpl.Width = reportImpl.MeasuringUnit.MeasuringUnitToHundrethInch(spinEditWidth.Value);
            reportImpl.Height = reportImpl.MeasuringUnit.MeasuringUnitToHundrethInch(spinEditHeight.Value);
            reportImpl.MeasuringUnit = unit;
            // The refresh runs under the loading flag, as ShowReport does.
            loading = true;
            try
            {
                ShowPageSize();
                reportMarginsControl.ReportImpl = reportImpl;
                foreach (HeaderFooterBlockControl blockControl in headerFooterBlockControls.Values)
                {
                    // Only the unit is pushed to the blocks; their text and font stay as edited.
                    blockControl.MeasuringUnit = unit;
                }
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Opens the font dialog for whichever of the three font editors was clicked.
        /// </summary>
        private void buttonEditFont_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (reportImpl == null)
            {
                return;
            }

            ButtonEdit buttonEdit = (ButtonEdit)sender;
            // Any editor other than the default and major title ones is treated as the minor title
            // font.
            ReportDS.FontRow fontRow = buttonEdit == buttonEditDefaultFont
                ? reportImpl.DefaultFontRow
                : buttonEdit == buttonEditMajorTitleFont ? reportImpl.MajorTitleFontRow : reportImpl.MinorTitleFontRow;

            using (FontConfigurationForm fontConfigurationForm = new FontConfigurationForm())
            {
                fontConfigurationForm.Title = (string)buttonEdit.Tag;
                fontConfigurationForm.FontRow = fontRow;
                if (fontConfigurationForm.ShowDialog(this) == DialogResult.OK)
                {
                    // The summary is refreshed only on OK; the dialog was given the report's own
                    // font row.
                    buttonEdit.Text = ReportHelper.GetFontSummary(fontRow);
                }
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// The font, option and colour groups are created before their Create helpers run, because
        /// those helpers add controls to them. Block editors are laid out three per row by enum
        /// value: a value of 4 gives column 4 % 3 = 1 and row 4 / 3 = 1, so the position is (205,
        /// 125).
        /// </summary>
        private void InitializeComponent()
        {
            Literals lit = Literals.Instance;
            ((ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            this.SuspendLayout();

            // Page
            this.groupControlPage = CreateGroup("groupControlPage", lit.GetLiteral("PAGE"), new Point(5, 5), new Size(300, 190));
            this.labelControlUnit = CreateLabel("labelControlUnit", lit.GetLiteral("UNIT"), new Point(10, 30));
            this.comboBoxEditUnit = new ComboBoxEdit { Name = "comboBoxEditUnit", Location = new Point(120, 27), Width = 120 };
            this.comboBoxEditUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditUnit.SelectedIndexChanged += new EventHandler(this.comboBoxEditUnit_SelectedIndexChanged);
            this.labelControlWidth = CreateLabel("labelControlWidth", lit.GetLiteral("WIDTH"), new Point(10, 56));
            this.spinEditWidth = new SpinEdit { Name = "spinEditWidth", Location = new Point(120, 53), Width = 120 };
            this.spinEditWidth.Properties.MaxValue = 100000;
            this.labelControlHeight = CreateLabel("labelControlHeight", lit.GetLiteral("HEIGHT"), new Point(10, 82));
            this.spinEditHeight = new SpinEdit { Name = "spinEditHeight", Location = new Point(120, 79), Width = 120 };
            this.spinEditHeight.Properties.MaxValue = 100000;
            this.reportMarginsControl = new ReportMarginsControlDecimal { Name = "reportMarginsControl", Location = new Point(10, 108) };
            this.groupControlPage.Controls.AddRange(new Control[]
            {
                this.labelControlUnit, this.comboBoxEditUnit, this.labelControlWidth, this.spinEditWidth,
                this.labelControlHeight, this.spinEditHeight, this.reportMarginsControl
            });

            // Fonts
            this.groupControlFonts = CreateGroup("groupControlFonts", lit.GetLiteral("FONTS"), new Point(310, 5), new Size(300, 110));
            this.buttonEditDefaultFont = CreateFontEdit("buttonEditDefaultFont", lit.GetLiteral("DEFAULT_FONT"), 27);
            this.buttonEditMajorTitleFont = CreateFontEdit("buttonEditMajorTitleFont", lit.GetLiteral("MAJOR_TITLE_FONT"), 53);
            this.buttonEditMinorTitleFont = CreateFontEdit("buttonEditMinorTitleFont", lit.GetLiteral("MINOR_TITLE_FONT"), 79);

            // Options
            this.groupControlOptions = CreateGroup("groupControlOptions", lit.GetLiteral("OPTIONS"), new Point(310, 120), new Size(300, 150));
            this.checkEditHeaderSeparationLine = CreateCheck("checkEditHeaderSeparationLine", lit.GetLiteral("HEADER_SEPARATION_LINE"), 27);
            this.checkEditFooterSeparationLine = CreateCheck("checkEditFooterSeparationLine", lit.GetLiteral("FOOTER_SEPARATION_LINE"), 51);
            this.checkEditBlockFrames = CreateCheck("checkEditBlockFrames", lit.GetLiteral("BLOCK_FRAMES"), 75);
            this.checkEditGroupByBuildingBlock = CreateCheck("checkEditGroupByBuildingBlock", lit.GetLiteral("GROUP_BY_BUILDING_BLOCK"), 99);
            this.checkEditShowInactiveSamples = CreateCheck("checkEditShowInactiveSamples", lit.GetLiteral("SHOW_INACTIVE_SAMPLES"), 123);

            // Header and footer blocks: headers in the first row, footers in the second.
            this.groupControlHeaderFooter = CreateGroup("groupControlHeaderFooter", lit.GetLiteral("HEADER_FOOTER"), new Point(5, 275), new Size(605, 230));
            foreach (REPORT_TEXT_POSITION position in Enum.GetValues(typeof(REPORT_TEXT_POSITION)))
            {
                int index = (int)position;
                HeaderFooterBlockControl blockControl = new HeaderFooterBlockControl();
                blockControl.Name = "headerFooterBlockControl" + position;
                blockControl.Title = lit.GetLiteral(position.ToString());
                blockControl.ReportTextPosition = position;
                blockControl.Location = new Point(5 + (index % 3) * 200, 25 + (index / 3) * 100);
                blockControl.Size = new Size(195, 95);
                headerFooterBlockControls[position] = blockControl;
                this.groupControlHeaderFooter.Controls.Add(blockControl);
            }

            // Colours
            this.groupControlColors = CreateGroup("groupControlColors", lit.GetLiteral("COLORS"), new Point(5, 510), new Size(605, 135));
            this.colorEditHeaderForeground = CreateColorEdit("colorEditHeaderForeground", lit.GetLiteral("HEADER_FOREGROUND"), 0, 0);
            this.colorEditHeaderBackground = CreateColorEdit("colorEditHeaderBackground", lit.GetLiteral("HEADER_BACKGROUND"), 1, 0);
            this.colorEditFooterForeground = CreateColorEdit("colorEditFooterForeground", lit.GetLiteral("FOOTER_FOREGROUND"), 0, 1);
            this.colorEditFooterBackground = CreateColorEdit("colorEditFooterBackground", lit.GetLiteral("FOOTER_BACKGROUND"), 1, 1);
            this.colorEditMajorTitleForeground = CreateColorEdit("colorEditMajorTitleForeground", lit.GetLiteral("MAJOR_TITLE_FOREGROUND"), 0, 2);
            this.colorEditMajorTitleBackground = CreateColorEdit("colorEditMajorTitleBackground", lit.GetLiteral("MAJOR_TITLE_BACKGROUND"), 1, 2);
            this.colorEditMinorTitleForeground = CreateColorEdit("colorEditMinorTitleForeground", lit.GetLiteral("MINOR_TITLE_FOREGROUND"), 0, 3);
            this.colorEditMinorTitleBackground = CreateColorEdit("colorEditMinorTitleBackground", lit.GetLiteral("MINOR_TITLE_BACKGROUND"), 1, 3);

            this.scrollableArea.Controls.AddRange(new Control[]
            {
                this.groupControlPage, this.groupControlFonts, this.groupControlOptions,
                this.groupControlHeaderFooter, this.groupControlColors
            });
            this.scrollableArea.MinimumSize = new Size(615, 650);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ReportSettingsConfigurationControl";
            ((ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private static GroupControl CreateGroup(string name, string text, Point location, Size size)
        {
            return new GroupControl { Name = name, Text = text, Location = location, Size = size };
        }

        private static LabelControl CreateLabel(string name, string text, Point location)
        {
            return new LabelControl { Name = name, Text = text, Location = location };
        }

        /// <summary>
        /// The caption is also stored in Tag, and the click handler reads it as the font dialog
        /// title. The text box is read-only, so a font changes only through the button.
        /// </summary>
        private ButtonEdit CreateFontEdit(string name, string caption, int y)
        {
            // The label's name comes from the editor's: buttonEditDefaultFont gives
            // labelControlDefaultFont. It sits 3 pixels lower to line up with the editor text.
            this.groupControlFonts.Controls.Add(CreateLabel(name.Replace("buttonEdit", "labelControl"), caption, new Point(10, y + 3)));
            ButtonEdit buttonEdit = new ButtonEdit { Name = name, Location = new Point(130, y), Width = 160, Tag = caption };
            buttonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            buttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditFont_ButtonClick);
            this.groupControlFonts.Controls.Add(buttonEdit);
            return buttonEdit;
        }

        private CheckEdit CreateCheck(string name, string caption, int y)
        {
            // Stacked by the y passed in, which InitializeComponent spaces 24 pixels apart for the
            // five options.
            CheckEdit checkEdit = new CheckEdit { Name = name, Location = new Point(10, y), Width = 280 };
            checkEdit.Properties.Caption = caption;
            this.groupControlOptions.Controls.Add(checkEdit);
            return checkEdit;
        }

        private ColorEdit CreateColorEdit(string name, string caption, int column, int row)
        {
            // Two columns 300 pixels apart and rows 26 apart: column 1, row 3 puts the label at
            // (310, 108) and the editor at (470, 105).
            int x = 10 + column * 300;
            int y = 27 + row * 26;
            this.groupControlColors.Controls.Add(CreateLabel(name.Replace("colorEdit", "labelControl"), caption, new Point(x, y + 3)));
            ColorEdit colorEdit = new ColorEdit { Name = name, Location = new Point(x + 160, y), Width = 120 };
            this.groupControlColors.Controls.Add(colorEdit);
            return colorEdit;
        }

        #endregion
    }
}
