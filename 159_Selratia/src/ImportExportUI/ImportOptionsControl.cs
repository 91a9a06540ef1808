/*
 * Edits the options of one kind of import through a column of labelled editors built by small
 * layout helpers that stack rows downward. Each public property reads or writes one editor
 * directly, so the control holds no state of its own. The constructor fills both combos with every
 * enum member, and changing the format runs checkEditImportFormat_CheckedChanged, which enables
 * only the fields that format uses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.ImportExportUI
{
    /// <summary>
    /// The options of one kind of import (standards, recipes, QC jobs) on the import/export settings
    /// form: the file format, what to do with items that exist already, and for text formats how
    /// the file is split (line and element separators, main elements, lines to skip, lines per item,
    /// whether the first line holds the column names). The recipe import can also delete the file
    /// after importing it.
    /// </summary>
    public class ImportOptionsControl : XtraUserControl
    {
        /// <summary>
        /// All editor and label fields are assigned in InitializeComponent through the helpers'
        /// return values and out parameters.
        /// </summary>
        private LabelControl labelControlImportFormat;
        private ComboBoxEdit comboBoxEditImportFormat;
        private LabelControl labelControlImportOptions;
        private ComboBoxEdit comboBoxEditImportOptions;
        private LabelControl labelControlLineSeparator;
        private TextEdit textEditLineSeparator;
        private LabelControl labelControlElementSeparator;
        private TextEdit textEditElementSeparator;
        private LabelControl labelControlMainElements;
        private TextEdit textEditMainElements;
        private LabelControl labelControlIgnoreLines;
        private SpinEdit spinEditIgnoreLines;
        private LabelControl labelControlNumberOfLines;
        private SpinEdit spinEditNumberOfLines;
        private CheckEdit checkEditUseFirstLine;
        private CheckEdit checkEditDeleteFileAfterImport;

        public ImportOptionsControl()
        {
            InitializeComponent();
            // The enum values themselves are the items, so EditValue holds the enum, and the
            // pattern match in the getters can succeed.
            foreach (IMPORT_FORMATS format in Enum.GetValues(typeof(IMPORT_FORMATS)))
            {
                comboBoxEditImportFormat.Properties.Items.Add(format);
            }
            foreach (IMPORT_OPTIONS option in Enum.GetValues(typeof(IMPORT_OPTIONS)))
            {
                comboBoxEditImportOptions.Properties.Items.Add(option);
            }
        }

        [Category("ImportOptionsControl")]
        public IMPORT_FORMATS ImportFormat
        {
            // When nothing is selected or EditValue is not the enum type, the getter returns the
            // enum's zero value.
            get { return comboBoxEditImportFormat.EditValue is IMPORT_FORMATS format ? format : default; }
            set { comboBoxEditImportFormat.EditValue = value; }
        }

        [Category("ImportOptionsControl")]
        public IMPORT_OPTIONS ImportOptions
        {
            get { return comboBoxEditImportOptions.EditValue is IMPORT_OPTIONS option ? option : default; }
            set { comboBoxEditImportOptions.EditValue = value; }
        }

        [Category("ImportOptionsControl")]
        public string LineSeparator
        {
            get { return textEditLineSeparator.Text; }
            set { textEditLineSeparator.Text = value; }
        }

        [Category("ImportOptionsControl")]
        public string ElementSeparator
        {
            get { return textEditElementSeparator.Text; }
            set { textEditElementSeparator.Text = value; }
        }

        [Category("ImportOptionsControl")]
        public string MainElements
        {
            get { return textEditMainElements.Text; }
            set { textEditMainElements.Text = value; }
        }

        [Category("ImportOptionsControl")]
        public int IgnoreLines
        {
            // The spin editor's decimal value is cast to int; AddSpin limits it to whole numbers
            // from 0 to 10000, so the cast loses nothing for values entered in the editor.
            get { return (int)spinEditIgnoreLines.Value; }
            set { spinEditIgnoreLines.Value = value; }
        }

        [Category("ImportOptionsControl")]
        public int NumberOfLines
        {
            get { return (int)spinEditNumberOfLines.Value; }
            set { spinEditNumberOfLines.Value = value; }
        }

        [Category("ImportOptionsControl")]
        public bool UseFirstLine
        {
            get { return checkEditUseFirstLine.Checked; }
            set { checkEditUseFirstLine.Checked = value; }
        }

        [Category("ImportOptionsControl")]
        public bool DeleteFileAfterImport
        {
            get { return checkEditDeleteFileAfterImport.Checked; }
            set { checkEditDeleteFileAfterImport.Checked = value; }
        }

        /// <summary>
        /// Enables the fields the chosen format uses: separators and main elements for the text
        /// formats, lines to skip for those too, lines per item only for the fixed-lines format and
        /// the first line as header only for CSV. The settings form calls it after loading the values.
        /// </summary>
        public void checkEditImportFormat_CheckedChanged(object sender, EventArgs e)
        {
            // For example, TAGGED enables the separators, main elements and lines to skip, and
            // disables lines per item and the first-line option. A format outside the three text
            // formats disables all of these fields.
            IMPORT_FORMATS format = ImportFormat;
            bool isText = format == IMPORT_FORMATS.CSV || format == IMPORT_FORMATS.TAGGED ||
                          format == IMPORT_FORMATS.FIX_NUMBER_OF_LINES;

            // Disabling a field keeps its value, so the properties still return what was loaded.
            // The delete-after-import check box is never touched here.
            textEditLineSeparator.Enabled = isText;
            textEditElementSeparator.Enabled = isText;
            textEditMainElements.Enabled = isText;
            spinEditIgnoreLines.Enabled = isText;
            spinEditNumberOfLines.Enabled = format == IMPORT_FORMATS.FIX_NUMBER_OF_LINES;
            checkEditUseFirstLine.Enabled = format == IMPORT_FORMATS.CSV;
        }

        private void InitializeComponent()
        {
            Literals lit = Literals.Instance;
            this.SuspendLayout();
            int y = 3;
            this.comboBoxEditImportFormat = AddCombo("comboBoxEditImportFormat", lit.GetLiteral("IMPORT_FORMAT"), ref y, out this.labelControlImportFormat);
            this.comboBoxEditImportFormat.SelectedIndexChanged += new EventHandler(this.checkEditImportFormat_CheckedChanged);
            this.comboBoxEditImportOptions = AddCombo("comboBoxEditImportOptions", lit.GetLiteral("IMPORT_OPTIONS"), ref y, out this.labelControlImportOptions);
            this.textEditLineSeparator = AddText("textEditLineSeparator", lit.GetLiteral("LINE_SEPARATOR"), ref y, out this.labelControlLineSeparator);
            this.textEditElementSeparator = AddText("textEditElementSeparator", lit.GetLiteral("ELEMENT_SEPARATOR"), ref y, out this.labelControlElementSeparator);
            this.textEditMainElements = AddText("textEditMainElements", lit.GetLiteral("MAIN_ELEMENTS"), ref y, out this.labelControlMainElements);
            this.spinEditIgnoreLines = AddSpin("spinEditIgnoreLines", lit.GetLiteral("IGNORE_LINES"), ref y, out this.labelControlIgnoreLines);
            this.spinEditNumberOfLines = AddSpin("spinEditNumberOfLines", lit.GetLiteral("NUMBER_OF_LINES"), ref y, out this.labelControlNumberOfLines);
            this.checkEditUseFirstLine = AddCheck("checkEditUseFirstLine", lit.GetLiteral("USE_FIRST_LINE"), ref y);
            this.checkEditDeleteFileAfterImport = AddCheck("checkEditDeleteFileAfterImport", lit.GetLiteral("DELETE_FILE_AFTER_IMPORT"), ref y);
            this.Name = "ImportOptionsControl";
            this.Size = new Size(330, y + 3);
            this.ResumeLayout(false);
        }

        private ComboBoxEdit AddCombo(string name, string caption, ref int y, out LabelControl label)
        {
            ComboBoxEdit comboBoxEdit = new ComboBoxEdit { Name = name, Location = new Point(150, y), Width = 170 };
            // Text entry is disabled, so the user can only pick a listed item and EditValue stays
            // one of the enum values.
            comboBoxEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            AddRow(comboBoxEdit, caption, ref y, out label);
            return comboBoxEdit;
        }

        private TextEdit AddText(string name, string caption, ref int y, out LabelControl label)
        {
            TextEdit textEdit = new TextEdit { Name = name, Location = new Point(150, y), Width = 170 };
            AddRow(textEdit, caption, ref y, out label);
            return textEdit;
        }

        private SpinEdit AddSpin(string name, string caption, ref int y, out LabelControl label)
        {
            SpinEdit spinEdit = new SpinEdit { Name = name, Location = new Point(150, y), Width = 80 };
            // Whole numbers only, limited to the range 0 to 10000.
            spinEdit.Properties.IsFloatValue = false;
            spinEdit.Properties.MinValue = 0;
            spinEdit.Properties.MaxValue = 10000;
            AddRow(spinEdit, caption, ref y, out label);
            return spinEdit;
        }

        private CheckEdit AddCheck(string name, string caption, ref int y)
        {
            CheckEdit checkEdit = new CheckEdit { Name = name, Location = new Point(3, y), Width = 317 };
            checkEdit.Properties.Caption = caption;
            this.Controls.Add(checkEdit);
            y += 24;
            return checkEdit;
        }

        private void AddRow(Control editor, string caption, ref int y, out LabelControl label)
        {
            // The label's name is derived from the editor's name, and the label is placed 3 pixels
            // below the row's top, at the left margin.
            label = new LabelControl { Name = editor.Name + "Label", Text = caption, Location = new Point(3, y + 3) };
            this.Controls.Add(label);
            this.Controls.Add(editor);
            // Advances y past this row so the next row starts below it.
            y += 26;
        }
    }
}
