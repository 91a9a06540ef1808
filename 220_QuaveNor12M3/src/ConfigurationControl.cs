/*
 * Edits the first row of a typed configuration DataSet through a two-tab control: a COM port and a
 * calibration interval on one tab, and three white-tile spectra (25, 45 and 75 degree) on the
 * other. On load, the row's values fill the editors, and the combo handlers write the port and
 * interval straight back into the row. Spectrum text that is typed, or loaded from a plain file or
 * a .cw3 file, goes through ValidateSpectrum. It parses the text, requires zero or 16 numbers,
 * stores a normalized comma list in the matching field and row column, and sets a validity flag.
 * UpdateTrafficLights shows that flag as a green or red panel. Load and the value handlers read
 * Configuration[0], so the DataSet must be of the typed kind and hold a row before the control
 * loads.
 */
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace QuaveNor12M3
{
    /// <summary>
    /// Configuration UI control for the Minolta CM512M3 spectrophotometer driver.
    /// </summary>
    public class ConfigurationControl : ConfigurationControlBase
    {
        #region Private Fields

        private readonly QuaveNor12M3ConfigDS configuration;

        /// <summary>
        /// Normalized comma-separated tile spectra, as last accepted by ValidateSpectrum or read
        /// from the row on load; ShowWhiteTileData copies them into the text boxes.
        /// </summary>
        private string whiteTileSpectrum25Degree;
        private string whiteTileSpectrum45Degree;
        private string whiteTileSpectrum75Degree;
        /// <summary>
        /// Cleared at the start of every ValidateSpectrum call for that tile and set only when its
        /// text yields zero or 16 numbers; read only by UpdateTrafficLights.
        /// </summary>
        private bool tile25DegreeDataValid;
        private bool tile45DegreeDataValid;
        private bool tile75DegreeDataValid;

        private IContainer components;

        #endregion

        #region Constructors

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            // If the DataSet is not a QuaveNor12M3ConfigDS, the field becomes null, and the
            // handlers that read Configuration[0] need it.
            this.configuration = configuration as QuaveNor12M3ConfigDS;
        }

        /// <summary>
        /// Passes null, so the configuration field is null and ConfigurationDS returns null.
        /// </summary>
        public ConfigurationControl() : this(null) { }

        #endregion

        #region ConfigurationControlBase Overrides

        /// <summary>
        /// Returns the same typed instance the handlers edit, so the host sees every change made
        /// through the control without a separate save step.
        /// </summary>
        public override DataSet ConfigurationDS
        {
            get
            {
                return configuration;
            }
        }

        #endregion

        #region Event Handlers

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            // The port list is rebuilt on every load, so ports that appeared since the last load
            // are offered.
            string[] comPorts = ComPortService.GetComPortsAsStrings(false);
            comboComPort.Properties.Items.Clear();
            comboComPort.Properties.Items.AddRange(comPorts.ToArray());

            // Only the first row is used; an empty table throws here.
            var config = configuration.Configuration[0];

            comboComPort.Text = config.ComPort;
            // Invariant culture keeps the interval as plain digits, matching the int.TryParse in
            // the edit handler.
            comboBoxCalibrationInterval.EditValue =
                config.CalibrationInterval.ToString(CultureInfo.InvariantCulture);

            whiteTileSpectrum25Degree = config.TileValues25Degree;
            whiteTileSpectrum45Degree = config.TileValues45Degree;
            whiteTileSpectrum75Degree = config.TileValues75Degree;
            // Runs after the three fields are set so the boxes show the stored strings; each box's
            // TextChanged handler then validates its tile and colors its panel.
            ShowWhiteTileData();

            UpdateGuiCalibrationRequired();
        }

        private void comboComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the chosen port name into the row as soon as the selection changes.
            configuration.Configuration[0].ComPort = comboComPort.Text;
        }

        /// <summary>
        /// LastCalibrationDate is treated as UTC: it is shown after ToLocalTime in the culture's
        /// short date and time pattern "g" and compared against DateTime.UtcNow. The warning shows
        /// once the last calibration plus CalibrationInterval hours lies in the past; e.g.
        /// calibrated at 06:00 UTC with interval 24, it appears after 06:00 UTC the next day.
        /// </summary>
        private void UpdateGuiCalibrationRequired()
        {
            var config = configuration.Configuration[0];
            labelLastCalibration.Text = config.LastCalibrationDate.ToLocalTime().ToString("g");
            double calibrationIntervalHours = config.CalibrationInterval;
            labelCalibrationNeeded.Visible =
                config.LastCalibrationDate.AddHours(calibrationIntervalHours) < DateTime.UtcNow;
        }

        /// <summary>
        /// The success flag is not read; this only refreshes the calibration labels so a
        /// LastCalibrationDate changed in the row shows up.
        /// </summary>
        internal void PostCheckConnection(bool success)
        {
            UpdateGuiCalibrationRequired();
        }

        private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
        {
            int calibrationInterval;
            // Convert.ToString covers EditValue holding either a string or a number; text that is
            // not a whole number, such as 12.5 or empty, leaves the stored interval unchanged.
            if (int.TryParse(Convert.ToString(comboBoxCalibrationInterval.EditValue), out calibrationInterval))
            {
                configuration.Configuration[0].CalibrationInterval = calibrationInterval;
            }
        }

        #endregion

        #region Tile Data Management

        private void buttonLoad25Degree_Click(object sender, EventArgs e)
        {
            // An empty result means the dialog was cancelled or a .cw3 file already filled the
            // boxes, so this box keeps its text.
            string spectrumString = ReadSpectrumFromFile("25 Degree");
            if (!string.IsNullOrEmpty(spectrumString))
            {
                textBoxSpectrum25Degree.Text = spectrumString;
            }
        }

        private void buttonLoad45Degree_Click(object sender, EventArgs e)
        {
            string spectrumString = ReadSpectrumFromFile("45 Degree");
            if (!string.IsNullOrEmpty(spectrumString))
            {
                textBoxSpectrum45Degree.Text = spectrumString;
            }
        }

        private void buttonLoad75Degree_Click(object sender, EventArgs e)
        {
            string spectrumString = ReadSpectrumFromFile("75 Degree");
            if (!string.IsNullOrEmpty(spectrumString))
            {
                textBoxSpectrum75Degree.Text = spectrumString;
            }
        }

        /// <summary>
        /// Unlike the TextChanged path, the button also rewrites the box with the stored normalized
        /// string, or empties it when validation failed.
        /// </summary>
        private void buttonValidate25Degree_Click(object sender, EventArgs e)
        {
            ValidateSpectrum(textBoxSpectrum25Degree.Text, "25");
            UpdateTrafficLights();
            ShowWhiteTileData();
        }

        private void buttonValidate45Degree_Click(object sender, EventArgs e)
        {
            ValidateSpectrum(textBoxSpectrum45Degree.Text, "45");
            UpdateTrafficLights();
            ShowWhiteTileData();
        }

        private void buttonValidate75Degree_Click(object sender, EventArgs e)
        {
            ValidateSpectrum(textBoxSpectrum75Degree.Text, "75");
            UpdateTrafficLights();
            ShowWhiteTileData();
        }

        /// <summary>
        /// Validates on every edit so the panel color follows typing; ShowWhiteTileData is not
        /// called here, so the user's text stays as typed.
        /// </summary>
        private void textBoxSpectrum25Degree_TextChanged(object sender, EventArgs e)
        {
            ValidateSpectrum(textBoxSpectrum25Degree.Text, "25");
            UpdateTrafficLights();
        }

        private void textBoxSpectrum45Degree_TextChanged(object sender, EventArgs e)
        {
            ValidateSpectrum(textBoxSpectrum45Degree.Text, "45");
            UpdateTrafficLights();
        }

        private void textBoxSpectrum75Degree_TextChanged(object sender, EventArgs e)
        {
            ValidateSpectrum(textBoxSpectrum75Degree.Text, "75");
            UpdateTrafficLights();
        }

        /// <summary>
        /// degree selects one of the three tiles; any other value skips both the reset and the
        /// store but still parses the text.
        /// </summary>
        private void ValidateSpectrum(string spectrumString, string degree)
        {
            // Reset data validity
            if (degree.Equals("25"))
            {
                // Clearing first means an early return or a wrong count leaves the tile invalid;
                // the row column keeps its previous value, because only success writes it.
                whiteTileSpectrum25Degree = "";
                tile25DegreeDataValid = false;
            }
            else if (degree.Equals("45"))
            {
                whiteTileSpectrum45Degree = "";
                tile45DegreeDataValid = false;
            }
            else if (degree.Equals("75"))
            {
                whiteTileSpectrum75Degree = "";
                tile75DegreeDataValid = false;
            }

            // Split into rows and filter to only lines starting with a number
            string[] lines = spectrumString.Split(new[] { '\n', '\r' });
            // Keeps only lines whose first non-blank character is a digit, so header text is
            // skipped; a key=value line keeps the part after the first '=', e.g. "400=98.1 97.5"
            // becomes "98.1 97.5".
            IList<string> dataLines = new List<string>();

            foreach (string line in lines)
            {
                string trimmedLine = line.Trim();
                if (trimmedLine.Length > 0 && char.IsDigit(trimmedLine[0]))
                {
                    int indexOfEqualSign = trimmedLine.IndexOf('=');
                    if (indexOfEqualSign > 0)
                    {
                        trimmedLine = trimmedLine.Substring(indexOfEqualSign + 1);
                    }
                    dataLines.Add(trimmedLine);
                }
            }

            // Parse values separated by space, semicolon, comma or tab
            IList<double> parsedValues = new List<double>();
            foreach (string dataLine in dataLines)
            {
                // '\0' is a separator because ReadSpectrumFromFile decodes a zero-filled 1024-byte
                // buffer, leaving NUL characters after short file content that Trim does not
                // remove.
                string[] tokens = dataLine.Split(new[] { ' ', ';', ',', '\t', '\0' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string token in tokens)
                {
                    float parsedValue;
                    // Because ',' already splits tokens, a decimal comma never reaches
                    // float.Parse; the current-culture retry covers only other culture-specific
                    // forms.
                    try
                    {
                        parsedValue = float.Parse(token, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        try
                        {
                            parsedValue = float.Parse(token);
                        }
                        catch
                        {
                            // A token that parses in neither culture makes the data invalid; the
                            // tile stays cleared and marked invalid.
                            return;
                        }
                    }
                    parsedValues.Add(parsedValue);
                }
            }

            // Exactly 16 values are accepted, and also none: blank text validates as an empty
            // spectrum and stores an empty string, while 15 or 17 values leave the tile cleared
            // and invalid.
            if (parsedValues.Count == 0 || parsedValues.Count == 16)
            {
                // Example: 98.456 and 97.5 become "98.46,97.50," and the length cut below drops
                // the trailing comma.
                StringBuilder newValue = new StringBuilder(parsedValues.Count * 8);
                foreach (double parsedValue in parsedValues)
                {
                    // "0.00" uses the invariant culture, so the decimal mark is always a point
                    // and never mixes with the separator commas.
                    newValue.Append(parsedValue.ToString("0.00", CultureInfo.InvariantCulture));
                    newValue.Append(",");
                }
                if (newValue.Length > 0)
                {
                    newValue.Length -= 1;
                }

                string trimmedTileResult = newValue.ToString().Trim().TrimEnd(',');
                if (degree.Equals("25"))
                {
                    whiteTileSpectrum25Degree = trimmedTileResult;
                    tile25DegreeDataValid = true;
                    // Only this success path writes the row, so the DataSet receives tile strings
                    // of 0 or 16 values only from this method.
                    configuration.Configuration[0].TileValues25Degree = whiteTileSpectrum25Degree;
                }
                else if (degree.Equals("45"))
                {
                    whiteTileSpectrum45Degree = trimmedTileResult;
                    tile45DegreeDataValid = true;
                    configuration.Configuration[0].TileValues45Degree = whiteTileSpectrum45Degree;
                }
                else if (degree.Equals("75"))
                {
                    whiteTileSpectrum75Degree = trimmedTileResult;
                    tile75DegreeDataValid = true;
                    configuration.Configuration[0].TileValues75Degree = whiteTileSpectrum75Degree;
                }
            }
        }

        /// <summary>
        /// Overwrites whatever the user typed with the stored strings, which are empty for a tile
        /// that failed validation.
        /// </summary>
        private void ShowWhiteTileData()
        {
            textBoxSpectrum25Degree.Text = whiteTileSpectrum25Degree;
            textBoxSpectrum45Degree.Text = whiteTileSpectrum45Degree;
            textBoxSpectrum75Degree.Text = whiteTileSpectrum75Degree;
        }

        /// <summary>
        /// Recolors all three panels from the flags, whichever tile changed.
        /// </summary>
        private void UpdateTrafficLights()
        {
            panel25DegreeOK.BackColor = tile25DegreeDataValid ? Color.Green : Color.Red;
            panel45DegreeOK.BackColor = tile45DegreeDataValid ? Color.Green : Color.Red;
            panel75DegreeOK.BackColor = tile75DegreeDataValid ? Color.Green : Color.Red;
        }

        /// <summary>
        /// Returns the decoded text of the chosen file, or an empty string when the dialog is
        /// cancelled or the file ends in .cw3. In the .cw3 case ReadCw3File has already written the
        /// boxes, possibly all three, whichever button was used.
        /// </summary>
        private string ReadSpectrumFromFile(string dialogHeader)
        {
            string spectrumString = "";
            using (OpenFileDialog theDialog = new OpenFileDialog())
            {
                theDialog.Filter = "All files (*.*)|*.*";
                theDialog.Title = dialogHeader;
                if (DialogResult.OK == theDialog.ShowDialog())
                {
                    string fileName = theDialog.FileName;
                    // The check is case-sensitive, so a file ending in .CW3 is read as plain text.
                    if (fileName.EndsWith(".cw3"))
                    {
                        ReadCw3File(fileName);
                        return "";
                    }

                    FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    // At most the first 1024 bytes are read; unused bytes stay zero and decode as
                    // NUL characters, and bytes above 127 decode as '?' under ASCIIEncoding.
                    byte[] streamContent = new byte[1024];
                    stream.Read(streamContent, 0, 1024);
                    stream.Close();
                    spectrumString = new ASCIIEncoding().GetString(streamContent);
                }
            }
            return spectrumString;
        }

        #endregion

        #region CW3 File Loading

        private void buttonLoadFromCW3_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog theDialog = new OpenFileDialog())
            {
                theDialog.Filter = "CW3 Files (*.cw3)|*.cw3";
                if (DialogResult.OK == theDialog.ShowDialog())
                {
                    ReadCw3File(theDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Line index 1 must hold start, end and step as comma-separated integers. The count of
        /// values per tile is (end - start) / step + 1 with integer division; e.g. 400,700,20 gives
        /// 300 / 20 + 1 = 16, the count ValidateSpectrum accepts.
        /// </summary>
        private void ReadCw3File(string filename)
        {
            string[] allLines = File.ReadAllLines(filename);
            string wavelengths = allLines[1];
            string[] lengths = wavelengths.Split(',');
            int wavelengthCount = (int.Parse(lengths[1]) - int.Parse(lengths[0])) / int.Parse(lengths[2]) + 1;

            string tile25DegreeValue = "";
            string tile45DegreeValue = "";
            string tile75DegreeValue = "";

            for (int i = 0; i < allLines.Length; i++)
            {
                string line = allLines[i];
                if (line.Trim().Equals("25degree"))
                {
                    for (int index = i + 1; index < i + 1 + wavelengthCount; index++)
                    {
                        tile25DegreeValue = tile25DegreeValue + " " + allLines[index];
                    }
                }
                else if (line.Trim().Equals("45degree"))
                {
                    for (int index = i + 1; index < i + 1 + wavelengthCount; index++)
                    {
                        tile45DegreeValue = tile45DegreeValue + " " + allLines[index];
                    }
                }
                else if (line.Trim().Equals("75degree"))
                {
                    for (int index = i + 1; index < i + 1 + wavelengthCount; index++)
                    {
                        tile75DegreeValue = tile75DegreeValue + " " + allLines[index];
                    }
                }
            }

            // Only tiles found in the file replace their box; setting the text runs that box's
            // TextChanged validation.
            if (!string.IsNullOrEmpty(tile25DegreeValue))
            {
                textBoxSpectrum25Degree.Text = tile25DegreeValue.Trim();
            }
            if (!string.IsNullOrEmpty(tile45DegreeValue))
            {
                textBoxSpectrum45Degree.Text = tile45DegreeValue.Trim();
            }
            if (!string.IsNullOrEmpty(tile75DegreeValue))
            {
                textBoxSpectrum75Degree.Text = tile75DegreeValue.Trim();
            }
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// components is disposed only on the disposing path; the base call then releases the
        /// control and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies layout and texts from the resource file, and subscribes
        /// every event handler in this class, including Load, so the constructor calls it before
        /// anything touches a control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            comboComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            groupBoxCOMPort = new DevExpress.XtraEditors.GroupControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelLastCalibration = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            labelCalibrationNeeded = new DevExpress.XtraEditors.LabelControl();
            groupControlCalibration = new DevExpress.XtraEditors.GroupControl();
            xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            panelControl75Degree = new DevExpress.XtraEditors.PanelControl();
            panel75DegreeOK = new DevExpress.XtraEditors.PanelControl();
            label75Degree = new DevExpress.XtraEditors.LabelControl();
            textBoxSpectrum75Degree = new DevExpress.XtraEditors.MemoEdit();
            buttonLoad75Degree = new DevExpress.XtraEditors.SimpleButton();
            buttonValidate75Degree = new DevExpress.XtraEditors.SimpleButton();
            panelControl45Degree = new DevExpress.XtraEditors.PanelControl();
            panel45DegreeOK = new DevExpress.XtraEditors.PanelControl();
            label45Degree = new DevExpress.XtraEditors.LabelControl();
            textBoxSpectrum45Degree = new DevExpress.XtraEditors.MemoEdit();
            buttonLoad45Degree = new DevExpress.XtraEditors.SimpleButton();
            buttonValidate45Degree = new DevExpress.XtraEditors.SimpleButton();
            panelControl25Degree = new DevExpress.XtraEditors.PanelControl();
            panel25DegreeOK = new DevExpress.XtraEditors.PanelControl();
            label25Degree = new DevExpress.XtraEditors.LabelControl();
            textBoxSpectrum25Degree = new DevExpress.XtraEditors.MemoEdit();
            buttonLoad25Degree = new DevExpress.XtraEditors.SimpleButton();
            buttonValidate25Degree = new DevExpress.XtraEditors.SimpleButton();
            buttonLoadFromCW3 = new DevExpress.XtraEditors.SimpleButton();
            labelLoadFromCW3 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl3 = new DevExpress.XtraEditors.LabelControl();
            ((ISupportInitialize)comboComPort.Properties).BeginInit();
            ((ISupportInitialize)groupBoxCOMPort).BeginInit();
            groupBoxCOMPort.SuspendLayout();
            ((ISupportInitialize)comboBoxCalibrationInterval.Properties).BeginInit();
            ((ISupportInitialize)groupControlCalibration).BeginInit();
            groupControlCalibration.SuspendLayout();
            ((ISupportInitialize)xtraTabControl1).BeginInit();
            xtraTabControl1.SuspendLayout();
            xtraTabPage1.SuspendLayout();
            xtraTabPage2.SuspendLayout();
            ((ISupportInitialize)panelControl75Degree).BeginInit();
            panelControl75Degree.SuspendLayout();
            ((ISupportInitialize)panel75DegreeOK).BeginInit();
            ((ISupportInitialize)textBoxSpectrum75Degree.Properties).BeginInit();
            ((ISupportInitialize)panelControl45Degree).BeginInit();
            panelControl45Degree.SuspendLayout();
            ((ISupportInitialize)panel45DegreeOK).BeginInit();
            ((ISupportInitialize)textBoxSpectrum45Degree.Properties).BeginInit();
            ((ISupportInitialize)panelControl25Degree).BeginInit();
            panelControl25Degree.SuspendLayout();
            ((ISupportInitialize)panel25DegreeOK).BeginInit();
            ((ISupportInitialize)textBoxSpectrum25Degree.Properties).BeginInit();
            SuspendLayout();
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // comboComPort
            // 
            resources.ApplyResources(comboComPort, "comboComPort");
            comboComPort.Name = "comboComPort";
            comboComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboComPort.Properties.Buttons")) });
            comboComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            comboComPort.SelectedIndexChanged += comboComPort_SelectedIndexChanged;
            // 
            // groupBoxCOMPort
            // 
            resources.ApplyResources(groupBoxCOMPort, "groupBoxCOMPort");
            groupBoxCOMPort.Controls.Add(comboComPort);
            groupBoxCOMPort.Name = "groupBoxCOMPort";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelLastCalibration
            // 
            resources.ApplyResources(labelLastCalibration, "labelLastCalibration");
            labelLastCalibration.Name = "labelLastCalibration";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // comboBoxCalibrationInterval
            // 
            resources.ApplyResources(comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            comboBoxCalibrationInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons")) });
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            comboBoxCalibrationInterval.Properties.Items.AddRange(new object[] { resources.GetString("comboBoxCalibrationInterval.Properties.Items"), resources.GetString("comboBoxCalibrationInterval.Properties.Items1"), resources.GetString("comboBoxCalibrationInterval.Properties.Items2"), resources.GetString("comboBoxCalibrationInterval.Properties.Items3") });
            comboBoxCalibrationInterval.EditValueChanged += comboBoxCalibrationInterval_EditValueChanged;
            // 
            // labelCalibrationNeeded
            // 
            labelCalibrationNeeded.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelCalibrationNeeded.Appearance.Font");
            labelCalibrationNeeded.Appearance.ForeColor = (System.Drawing.Color)resources.GetObject("labelCalibrationNeeded.Appearance.ForeColor");
            resources.ApplyResources(labelCalibrationNeeded, "labelCalibrationNeeded");
            labelCalibrationNeeded.Name = "labelCalibrationNeeded";
            // 
            // groupControlCalibration
            // 
            resources.ApplyResources(groupControlCalibration, "groupControlCalibration");
            groupControlCalibration.Controls.Add(labelCalibrationNeeded);
            groupControlCalibration.Controls.Add(labelControl3);
            groupControlCalibration.Controls.Add(comboBoxCalibrationInterval);
            groupControlCalibration.Controls.Add(labelControl2);
            groupControlCalibration.Controls.Add(labelLastCalibration);
            groupControlCalibration.Controls.Add(labelControl1);
            groupControlCalibration.Name = "groupControlCalibration";
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(xtraTabControl1, "xtraTabControl1");
            xtraTabControl1.Name = "xtraTabControl1";
            xtraTabControl1.SelectedTabPage = xtraTabPage1;
            xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { xtraTabPage1, xtraTabPage2 });
            // 
            // xtraTabPage1
            // 
            xtraTabPage1.Controls.Add(groupControlCalibration);
            xtraTabPage1.Controls.Add(groupBoxCOMPort);
            xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(xtraTabPage1, "xtraTabPage1");
            // 
            // xtraTabPage2
            // 
            xtraTabPage2.Controls.Add(labelLoadFromCW3);
            xtraTabPage2.Controls.Add(buttonLoadFromCW3);
            xtraTabPage2.Controls.Add(panelControl75Degree);
            xtraTabPage2.Controls.Add(panelControl45Degree);
            xtraTabPage2.Controls.Add(panelControl25Degree);
            xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(xtraTabPage2, "xtraTabPage2");
            // 
            // panelControl75Degree
            // 
            resources.ApplyResources(panelControl75Degree, "panelControl75Degree");
            panelControl75Degree.Controls.Add(panel75DegreeOK);
            panelControl75Degree.Controls.Add(label75Degree);
            panelControl75Degree.Controls.Add(textBoxSpectrum75Degree);
            panelControl75Degree.Controls.Add(buttonLoad75Degree);
            panelControl75Degree.Controls.Add(buttonValidate75Degree);
            panelControl75Degree.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            panelControl75Degree.LookAndFeel.UseDefaultLookAndFeel = false;
            panelControl75Degree.Name = "panelControl75Degree";
            // 
            // panel75DegreeOK
            // 
            resources.ApplyResources(panel75DegreeOK, "panel75DegreeOK");
            panel75DegreeOK.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("panel75DegreeOK.Appearance.BackColor");
            panel75DegreeOK.Appearance.Options.UseBackColor = true;
            panel75DegreeOK.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            panel75DegreeOK.LookAndFeel.UseDefaultLookAndFeel = false;
            panel75DegreeOK.Name = "panel75DegreeOK";
            // 
            // label75Degree
            // 
            label75Degree.Appearance.Font = (System.Drawing.Font)resources.GetObject("label75Degree.Appearance.Font");
            resources.ApplyResources(label75Degree, "label75Degree");
            label75Degree.Name = "label75Degree";
            // 
            // textBoxSpectrum75Degree
            // 
            resources.ApplyResources(textBoxSpectrum75Degree, "textBoxSpectrum75Degree");
            textBoxSpectrum75Degree.Name = "textBoxSpectrum75Degree";
            textBoxSpectrum75Degree.Properties.Appearance.Options.UseTextOptions = true;
            textBoxSpectrum75Degree.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            textBoxSpectrum75Degree.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            textBoxSpectrum75Degree.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            textBoxSpectrum75Degree.UseOptimizedRendering = true;
            textBoxSpectrum75Degree.TextChanged += textBoxSpectrum75Degree_TextChanged;
            // 
            // buttonLoad75Degree
            // 
            resources.ApplyResources(buttonLoad75Degree, "buttonLoad75Degree");
            buttonLoad75Degree.Name = "buttonLoad75Degree";
            buttonLoad75Degree.Click += buttonLoad75Degree_Click;
            // 
            // buttonValidate75Degree
            // 
            resources.ApplyResources(buttonValidate75Degree, "buttonValidate75Degree");
            buttonValidate75Degree.Name = "buttonValidate75Degree";
            buttonValidate75Degree.Click += buttonValidate75Degree_Click;
            // 
            // panelControl45Degree
            // 
            resources.ApplyResources(panelControl45Degree, "panelControl45Degree");
            panelControl45Degree.Controls.Add(panel45DegreeOK);
            panelControl45Degree.Controls.Add(label45Degree);
            panelControl45Degree.Controls.Add(textBoxSpectrum45Degree);
            panelControl45Degree.Controls.Add(buttonLoad45Degree);
            panelControl45Degree.Controls.Add(buttonValidate45Degree);
            panelControl45Degree.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            panelControl45Degree.LookAndFeel.UseDefaultLookAndFeel = false;
            panelControl45Degree.Name = "panelControl45Degree";
            // 
            // panel45DegreeOK
            // 
            resources.ApplyResources(panel45DegreeOK, "panel45DegreeOK");
            panel45DegreeOK.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("panel45DegreeOK.Appearance.BackColor");
            panel45DegreeOK.Appearance.Options.UseBackColor = true;
            panel45DegreeOK.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            panel45DegreeOK.LookAndFeel.UseDefaultLookAndFeel = false;
            panel45DegreeOK.Name = "panel45DegreeOK";
            // 
            // label45Degree
            // 
            label45Degree.Appearance.Font = (System.Drawing.Font)resources.GetObject("label45Degree.Appearance.Font");
            resources.ApplyResources(label45Degree, "label45Degree");
            label45Degree.Name = "label45Degree";
            // 
            // textBoxSpectrum45Degree
            // 
            resources.ApplyResources(textBoxSpectrum45Degree, "textBoxSpectrum45Degree");
            textBoxSpectrum45Degree.Name = "textBoxSpectrum45Degree";
            textBoxSpectrum45Degree.Properties.Appearance.Options.UseTextOptions = true;
            textBoxSpectrum45Degree.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            textBoxSpectrum45Degree.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            textBoxSpectrum45Degree.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            textBoxSpectrum45Degree.UseOptimizedRendering = true;
            textBoxSpectrum45Degree.TextChanged += textBoxSpectrum45Degree_TextChanged;
            // 
            // buttonLoad45Degree
            // 
            resources.ApplyResources(buttonLoad45Degree, "buttonLoad45Degree");
            buttonLoad45Degree.Name = "buttonLoad45Degree";
            buttonLoad45Degree.Click += buttonLoad45Degree_Click;
            // 
            // buttonValidate45Degree
            // 
            resources.ApplyResources(buttonValidate45Degree, "buttonValidate45Degree");
            buttonValidate45Degree.Name = "buttonValidate45Degree";
            buttonValidate45Degree.Click += buttonValidate45Degree_Click;
            // 
            // panelControl25Degree
            // 
            resources.ApplyResources(panelControl25Degree, "panelControl25Degree");
            panelControl25Degree.Controls.Add(panel25DegreeOK);
            panelControl25Degree.Controls.Add(label25Degree);
            panelControl25Degree.Controls.Add(textBoxSpectrum25Degree);
            panelControl25Degree.Controls.Add(buttonLoad25Degree);
            panelControl25Degree.Controls.Add(buttonValidate25Degree);
            panelControl25Degree.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            panelControl25Degree.LookAndFeel.UseDefaultLookAndFeel = false;
            panelControl25Degree.Name = "panelControl25Degree";
            // 
            // panel25DegreeOK
            // 
            resources.ApplyResources(panel25DegreeOK, "panel25DegreeOK");
            panel25DegreeOK.Appearance.BackColor = (System.Drawing.Color)resources.GetObject("panel25DegreeOK.Appearance.BackColor");
            panel25DegreeOK.Appearance.Options.UseBackColor = true;
            panel25DegreeOK.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            panel25DegreeOK.LookAndFeel.UseDefaultLookAndFeel = false;
            panel25DegreeOK.Name = "panel25DegreeOK";
            // 
            // label25Degree
            // 
            label25Degree.Appearance.Font = (System.Drawing.Font)resources.GetObject("label25Degree.Appearance.Font");
            resources.ApplyResources(label25Degree, "label25Degree");
            label25Degree.Name = "label25Degree";
            // 
            // textBoxSpectrum25Degree
            // 
            resources.ApplyResources(textBoxSpectrum25Degree, "textBoxSpectrum25Degree");
            textBoxSpectrum25Degree.Name = "textBoxSpectrum25Degree";
            textBoxSpectrum25Degree.Properties.Appearance.Options.UseTextOptions = true;
            textBoxSpectrum25Degree.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            textBoxSpectrum25Degree.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            textBoxSpectrum25Degree.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            textBoxSpectrum25Degree.UseOptimizedRendering = true;
            textBoxSpectrum25Degree.TextChanged += textBoxSpectrum25Degree_TextChanged;
            // 
            // buttonLoad25Degree
            // 
            resources.ApplyResources(buttonLoad25Degree, "buttonLoad25Degree");
            buttonLoad25Degree.Name = "buttonLoad25Degree";
            buttonLoad25Degree.Click += buttonLoad25Degree_Click;
            // 
            // buttonValidate25Degree
            // 
            resources.ApplyResources(buttonValidate25Degree, "buttonValidate25Degree");
            buttonValidate25Degree.Name = "buttonValidate25Degree";
            buttonValidate25Degree.Click += buttonValidate25Degree_Click;
            // 
            // buttonLoadFromCW3
            // 
            resources.ApplyResources(buttonLoadFromCW3, "buttonLoadFromCW3");
            buttonLoadFromCW3.Name = "buttonLoadFromCW3";
            buttonLoadFromCW3.Click += buttonLoadFromCW3_Click;
            // 
            // labelLoadFromCW3
            // 
            labelLoadFromCW3.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControl4.Appearance.Font");
            resources.ApplyResources(labelLoadFromCW3, "labelLoadFromCW3");
            labelLoadFromCW3.Name = "labelLoadFromCW3";
            // 
            // ConfigurationControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(xtraTabControl1);
            Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            Load += ConfigurationControl_Load;
            ((ISupportInitialize)comboComPort.Properties).EndInit();
            ((ISupportInitialize)groupBoxCOMPort).EndInit();
            groupBoxCOMPort.ResumeLayout(false);
            ((ISupportInitialize)comboBoxCalibrationInterval.Properties).EndInit();
            ((ISupportInitialize)groupControlCalibration).EndInit();
            groupControlCalibration.ResumeLayout(false);
            groupControlCalibration.PerformLayout();
            ((ISupportInitialize)xtraTabControl1).EndInit();
            xtraTabControl1.ResumeLayout(false);
            xtraTabPage1.ResumeLayout(false);
            xtraTabPage2.ResumeLayout(false);
            xtraTabPage2.PerformLayout();
            ((ISupportInitialize)panelControl75Degree).EndInit();
            panelControl75Degree.ResumeLayout(false);
            panelControl75Degree.PerformLayout();
            ((ISupportInitialize)panel75DegreeOK).EndInit();
            ((ISupportInitialize)textBoxSpectrum75Degree.Properties).EndInit();
            ((ISupportInitialize)panelControl45Degree).EndInit();
            panelControl45Degree.ResumeLayout(false);
            panelControl45Degree.PerformLayout();
            ((ISupportInitialize)panel45DegreeOK).EndInit();
            ((ISupportInitialize)textBoxSpectrum45Degree.Properties).EndInit();
            ((ISupportInitialize)panelControl25Degree).EndInit();
            panelControl25Degree.ResumeLayout(false);
            panelControl25Degree.PerformLayout();
            ((ISupportInitialize)panel25DegreeOK).EndInit();
            ((ISupportInitialize)textBoxSpectrum25Degree.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Private Controls

        /// <summary>
        /// Assigned only in InitializeComponent; the three MemoEdits hold raw spectrum text, and
        /// the three panels ending in OK are the traffic lights recolored by UpdateTrafficLights.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit comboComPort;
        private DevExpress.XtraEditors.GroupControl groupBoxCOMPort;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelLastCalibration;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelCalibrationNeeded;
        private DevExpress.XtraEditors.GroupControl groupControlCalibration;
        private DevExpress.XtraEditors.PanelControl panelControl25Degree;
        private DevExpress.XtraEditors.PanelControl panelControl75Degree;
        private DevExpress.XtraEditors.PanelControl panelControl45Degree;
        private DevExpress.XtraEditors.PanelControl panel75DegreeOK;
        private DevExpress.XtraEditors.LabelControl label75Degree;
        private DevExpress.XtraEditors.MemoEdit textBoxSpectrum75Degree;
        private DevExpress.XtraEditors.SimpleButton buttonLoad75Degree;
        private DevExpress.XtraEditors.SimpleButton buttonValidate75Degree;
        private DevExpress.XtraEditors.PanelControl panel45DegreeOK;
        private DevExpress.XtraEditors.LabelControl label45Degree;
        private DevExpress.XtraEditors.MemoEdit textBoxSpectrum45Degree;
        private DevExpress.XtraEditors.SimpleButton buttonLoad45Degree;
        private DevExpress.XtraEditors.SimpleButton buttonValidate45Degree;
        private DevExpress.XtraEditors.PanelControl panel25DegreeOK;
        private DevExpress.XtraEditors.LabelControl label25Degree;
        private DevExpress.XtraEditors.MemoEdit textBoxSpectrum25Degree;
        private DevExpress.XtraEditors.SimpleButton buttonLoad25Degree;
        private DevExpress.XtraEditors.SimpleButton buttonValidate25Degree;
        private DevExpress.XtraEditors.LabelControl labelLoadFromCW3;
        private DevExpress.XtraEditors.SimpleButton buttonLoadFromCW3;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;

        #endregion
    }
}
