/*
 * Converts spectral sample files between formats. The user picks a source/target pair from one
 * radio group and then chooses an input file. buttonFile_Click turns the checked button into
 * numeric source and target codes plus a file-dialog filter, checks the task id and starting
 * sample id when the target is 5, and then calls Convert. Convert reads the file into the shared
 * sample field with the reader for the source code, then passes it and the row count to the writer
 * for the target code. The click handler sets the sampleid field before Convert's target-5 branch
 * reads it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.Reflection;
using Selratia.Framework;
using Selratia.Framework.Exceptions;
using Selratia.Framework.SequentialGuids;
using Selratia.Biz.Datasets;
using Selratia.Biz.Datasets.SpectrumDSTableAdapters;
using Selratia.Biz.Datasets.SpectrumConditionsDSTableAdapters;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Constants;
using Selratia.DataImport.CxFConverter;
using Selratia.DataImport.QTXConverter;
using Selratia.DataImport.ColpacConverter;
using Selratia.DataImport.MosaicCSVConverter;
using Selratia.DataImport.HeliosConverter;
using Selratia.DataImport.eMeas1Converter;
using Colibri.CSVConverter;
using Colibri.CVizConverter;
using Selratia.Controls.UI;

namespace Selratia.DataImport.FileConversionUI
{
    /// <summary>
    /// File Conversion Form.
    /// </summary>
    public class FileConversionForm : RootForm2
	{
        /// <summary>
        /// Dataset from the latest Convert call, replaced on each call by whichever reader matches
        /// the source code; null means the reader could not read the file.
        /// </summary>
        private Selratia.Biz.Datasets.SampleDS sample;
		/// <summary>
		/// Starting sample id, parsed and range-checked in buttonFile_Click only when the target
		/// code is 5; only Convert's target-5 branch reads it.
		/// </summary>
		private int sampleid;

		private DevExpress.XtraEditors.SimpleButton buttonFile;
        /// <summary>
        /// Its Checked state becomes CVizReader.SkipOverBlack, and only for source code 4.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit checkBox1;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.GroupControl groupBoxFormat;
		private DevExpress.XtraEditors.GroupControl groupBoxHelios;
		private DevExpress.XtraEditors.LabelControl labelSampleId;
		private DevExpress.XtraEditors.LabelControl labelTaskId;
		/// <summary>
		/// InitializeComponent gives all fifteen format buttons RadioGroupIndex 7, so they act as
		/// one group, and each one picks a single source/target pair in buttonFile_Click.
		/// </summary>
		private DevExpress.XtraEditors.CheckEdit radioButton1;
		private DevExpress.XtraEditors.CheckEdit radioButton10;
		private DevExpress.XtraEditors.CheckEdit radioButton11;
		private DevExpress.XtraEditors.CheckEdit radioButton12;
		private DevExpress.XtraEditors.CheckEdit radioButton13;
		private DevExpress.XtraEditors.CheckEdit radioButton14;
		private DevExpress.XtraEditors.CheckEdit radioButton2;
		private DevExpress.XtraEditors.CheckEdit radioButton3;
		private DevExpress.XtraEditors.CheckEdit radioButton4;
		private DevExpress.XtraEditors.CheckEdit radioButton5;
		private DevExpress.XtraEditors.CheckEdit radioButton6;
		private DevExpress.XtraEditors.CheckEdit radioButton7;
		private DevExpress.XtraEditors.CheckEdit radioButton8;
		private DevExpress.XtraEditors.CheckEdit radioButton9;
		/// <summary>
		/// Starting sample id for target 5; it must parse as an integer from 1 to 32767.
		/// </summary>
		private DevExpress.XtraEditors.TextEdit textBoxSampleId;
		/// <summary>
		/// Task id for target 5; it must not be empty and is passed unchanged to HeliosWriter.
		/// </summary>
		private DevExpress.XtraEditors.TextEdit textBoxTaskId;
		private DevExpress.XtraEditors.SimpleButton buttonClose;
		private System.Windows.Forms.StatusStrip statusBar1;
		private DevExpress.XtraEditors.CheckEdit rbHeliosQTX;

		/// <summary>
		///  Creates the File Conversion form.
		/// </summary>
		public FileConversionForm()
		{
			InitializeComponent();
			
			// Load the program icon. 
			Assembly execAssembly = Assembly.GetExecutingAssembly();
			// GetManifestResourceStream returns null when no resource has this name, so the name
			// must match the embedded icon exactly.
			Stream iconStrm = execAssembly.GetManifestResourceStream("Colibri.DataImport.FileConversionUI.FileConversion.ico");
			this.Icon = new System.Drawing.Icon(iconStrm);
		}


		/// <summary>
		/// Source codes follow the filters: 1 qtx, 2 cxf, 3 dmp, 4 xml, 5 csv, 6 smp. If no button
		/// is checked, the defaults of source 1 and target 1 stay, and the dialog gets no filter.
		/// </summary>
		private void buttonFile_Click(object sender, System.EventArgs e)
		{
			// source is type of the selected button
			int source=1;
			// target is also type of the selected button
			int target=1;
			OpenFileDialog FileDialog = new OpenFileDialog();

			if (radioButton1.Checked)
			{
				source = 1;
				target = 2;
				FileDialog.Filter = "QTX Files|*.qtx|All Files|*.*";
			}
			else if (radioButton2.Checked)
			{
				source = 1;
				target = 3;
				FileDialog.Filter = "QTX Files|*.qtx|All Files|*.*";
			}
			else if (radioButton3.Checked)
			{
				source = 2;
				target = 3;
				FileDialog.Filter = "CxF Files|*.cxf|All Files|*.*";
			}
			else if (radioButton4.Checked)
			{
				source = 2;
				target = 1;
				FileDialog.Filter = "CxF Files|*.cxf|All Files|*.*";
			}
			else if (radioButton5.Checked)
			{
				source = 3;
				target = 1;
				FileDialog.Filter = "COLPAC Files|*.dmp|All Files|*.*";
			}
			else if (radioButton6.Checked)
			{
				source = 3;
				target = 2;
				FileDialog.Filter = "COLPAC Files|*.dmp|All Files|*.*";
			}
			else if (radioButton7.Checked)
			{
				source = 1;
				target = 4;
				FileDialog.Filter = "QTX Files|*.qtx|All Files|*.*";
			}
			else if (radioButton8.Checked)
			{
				source = 1;
				target = 5;
				FileDialog.Filter = "QTX Files|*.qtx|All Files|*.*";
			}
			else if (radioButton9.Checked)
			{
				source = 2;
				target = 5;
				FileDialog.Filter = "CxF Files|*.cxf|All Files|*.*";
			}
			else if (radioButton10.Checked)
			{
				source = 3;
				target = 5;
				FileDialog.Filter = "COLPAC Files|*.dmp|All Files|*.*";
			}
			else if (radioButton11.Checked)
			{
				source = 4;
				target = 5;
				FileDialog.Filter = "Colibri 2 Files|*.xml|All Files|*.*";
			}
			else if (radioButton12.Checked)
			{
				source = 4;
				target = 6;
				FileDialog.Filter = "Colibri 2 Files|*.xml|All Files|*.*";
			}
			else if (radioButton13.Checked)
			{
				source = 4;
				target = 2;
				FileDialog.Filter = "Colibri 2 Files|*.xml|All Files|*.*";
			}
			else if (radioButton14.Checked)
			{
				source = 5;
				target = 1;
				FileDialog.Filter = "Text Files|*.csv|All Files|*.*";
			}
			else if (rbHeliosQTX.Checked)
			{
				source = 6;
				target = 1;
				FileDialog.Filter = "HELIOS Files|*.smp|All Files|*.*";
			} 
			
			// Validation runs before the file dialog opens, so bad input is rejected before a file
			// is picked. Int32.Parse throws on empty, non-numeric or overflowing text, and the
			// catch resets the field to "1". For example, "0" or "40000" parses but fails the
			// range check and is also reset.
			if (target == 5)
			{
				if (textBoxTaskId.Text == "")
				{
					MessageBox.Show("This field cannot be empty","Task Id",MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				try
				{
					sampleid = Int32.Parse(textBoxSampleId.Text);
				}
				catch
				{
					MessageBox.Show("must be between 1 and 32767","Starting Sample Id",MessageBoxButtons.OK, MessageBoxIcon.Error);
					textBoxSampleId.Text = "1";
					return;
				}
				if (sampleid < 1 || sampleid > 32767)
				{
					MessageBox.Show("must be between 1 and 32767","Starting Sample Id",MessageBoxButtons.OK, MessageBoxIcon.Error);
					textBoxSampleId.Text = "1";
					return;
				}
			}
			statusBar1.Text = "  Select Conversion Type and Source File";

			if (FileDialog.ShowDialog() == DialogResult.OK)
			{
				string fn = FileDialog.FileName;

				statusBar1.Text  = "   Converting File  " + fn;
				// Forces a repaint so the "Converting File" text shows before Convert blocks the
				// UI thread.
				this.Update();
				this.Cursor = Cursors.WaitCursor;

				int rc = Convert(source,target,fn);
				
				this.Cursor = Cursors.Default;
				// Zero comes back when the file could not be read, and Convert has already cleared
				// the status bar in that case, so only a positive count is shown.
				if (rc > 0)
				{
					statusBar1.Text = "   " + rc.ToString() + "  Samples found";
				}
			}
		}

		//-------------------------------------------------------------------------------------
		// This is the function that performs the conversion between formats
		//
		//   Parameters:
		//     source   - Type (format) of source input file
		//     target   - Type (format) of output file
		//     FileName - Path to the inputfile
		//
		//    Returns - number of samples converted 
		//-------------------------------------------------------------------------------------
		private int Convert(int source, int target, string FileName)
		{
			// The output path is the input path with its extension changed, so C:\data\run.cxf
			// with target 1 becomes C:\data\run.qtx, and CreateText overwrites any existing file
			// of that name. Readers for codes 2, 4 and 5 fill rowcount by ref, while codes 1, 3
			// and 6 take it from Sample.Count.
			StreamWriter TargetFile;
            StreamReader SourceFile = System.IO.File.OpenText(FileName);
			int rowcount = 0;

            if (source == 1)
            {
                // The overblack calculator comes from the service locator. Warnings returned in s
                // are shown, but the conversion still goes on.
                var reader = new QTXReader(ObjectFactory.Create<IOverblackSpectrumCalculator>(), null, null);
                reader.ConvertSpectrum = false;
                sample = reader.ReadSamples(SourceFile, out string s);
                if(!String.IsNullOrWhiteSpace(s))
                    System.Windows.Forms.MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // A null result counts as zero rows; the null check after the file is closed
                // handles it.
                rowcount = sample?.Sample.Count ?? 0;
            } else if (source == 2)
            {
                CxFReader reader = new CxFReader();
                reader.ConvertSpectrum = false;
				sample = reader.ReadSamples(SourceFile, ref rowcount, SAMPLE_TYPE.FILTER);
            } else if (source == 3)
            {
                SpectrumConditionsDS conditions = new SpectrumConditionsDS();
                // The Colpac and Helios readers each get a new SpectrumConditionsDS holding one
                // conditions row. Its bandpass-corrected state is guessed from the row's
                // instrument type, or from UNKNOWN when that is null.
                SpectrumConditionsDS.SpectrumConditionsRow sc = conditions.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(), "Reflectance", "N/A", "Wildcard", 400, 10, 31, "nm", "", "", "", "", "", "", "", 0, 0);
                sc.BandpassCorrectedState = (int)Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedStateExtensions.GuessBandpassCorrectedState(sc.GetInstrumentType() ?? Selratia.Spectrometer.Abstractions.Constants.InstrumentType.UNKNOWN);
                sample = ColpacReader.ReadSamples(SourceFile, conditions);
				rowcount = sample?.Sample.Count ?? 0;
            }
            else if (source == 5)
            {
              CSVReader reader = new CSVReader();
              sample = reader.ReadSamples(SourceFile, ref rowcount);
            }
            else if (source == 4)
            {
                CVizReader reader = new CVizReader();
                reader.SkipOverBlack = this.checkBox1.Checked;
                sample = reader.ReadSamples(SourceFile, ref rowcount);
            }
            else if (source == 6)
            {
                SpectrumConditionsDS conditions = new SpectrumConditionsDS();
                SpectrumConditionsDS.SpectrumConditionsRow sc = conditions.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(), "Reflectance", "N/A", "Wildcard", 400, 10, 31, "nm", "", "", "", "", "", "", "", 0, 0);
                sc.BandpassCorrectedState = (int)Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedStateExtensions.GuessBandpassCorrectedState(sc.GetInstrumentType() ?? Selratia.Spectrometer.Abstractions.Constants.InstrumentType.UNKNOWN);
                sample = HeliosReader.ReadSamples(SourceFile, conditions);
				rowcount = sample?.Sample.Count ?? 0;
            }
            // The file is closed before the null check, so it is released on both the failure and
            // success paths.
            SourceFile.Close();
            // Returning 0 makes buttonFile_Click skip the sample count message.
            if(sample == null)
            {
                  System.Windows.Forms.MessageBox.Show("This is not a valid Sample File", "File Reading Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                  statusBar1.Text = "";
                  return 0;
            }

            if (target == 1)
            {
                TargetFile = System.IO.File.CreateText(Path.ChangeExtension(FileName, ".qtx"));
                QTXWriter QWriter = new QTXWriter();
                QWriter.WriteSamples(TargetFile, sample,rowcount);
                TargetFile.Close();
                return rowcount;
            }
			else if (target == 3)
			{
				TargetFile = System.IO.File.CreateText(Path.ChangeExtension(FileName, ".dmp"));
				ColpacWriter CWriter = new ColpacWriter();
				CWriter.WriteSamples(TargetFile, sample,rowcount);
				TargetFile.Close();
				return rowcount;
			}
			else if (target == 4)
						{
							TargetFile = System.IO.File.CreateText(Path.ChangeExtension(FileName, ".csv"));
							MosaicCSVWriter CWriter = new MosaicCSVWriter();
							CWriter.WriteSamples(TargetFile, sample,rowcount);
							TargetFile.Close();
							return rowcount;
						}
						else if (target == 5)
						{
							TargetFile = System.IO.File.CreateText(Path.ChangeExtension(FileName, ".smp"));
							// Example: starting id 32000 with 800 rows gives 32800, which is over
							// 32767. A message is shown, the file just created is closed with no
							// samples written, and the row count is still returned, so the status
							// bar reports it.
							if ((sampleid+rowcount) > 32767)
							{
								MessageBox.Show("Starting Sample Id is too high for this number of Samples","File Writing Error",MessageBoxButtons.OK, MessageBoxIcon.Error);
								TargetFile.Close();
								return rowcount;
							}
							HeliosWriter HWriter = new HeliosWriter();
							// Task id and starting sample id come from the fields checked in
							// buttonFile_Click.
							HWriter.WriteSamples(TargetFile, sample,rowcount,textBoxTaskId.Text,sampleid);
							TargetFile.Close();
							return rowcount;
						}
						else if (target == 6)
						{
							// Targets 5 and 6 both use the .smp extension; only the writer class
							// differs.
							TargetFile = System.IO.File.CreateText(Path.ChangeExtension(FileName, ".smp"));
							eMeas1Writer HWriter = new eMeas1Writer();
							HWriter.WriteSamples(TargetFile, sample,rowcount);
							TargetFile.Close();
						}

			// Reached after target 6 and for any target code that has no writer branch above; the
			// count is returned without writing a file.
			return rowcount;
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment for COM-based UI such as OpenFileDialog.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.Run(new FileConversionForm());
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// buttonClose is also the form's CancelButton, so Escape closes the form through the
			// same path.
			this.Close();
		}

		/// <summary>
		/// Captions and layout come from the form's resource file. BeginInit/EndInit and
		/// SuspendLayout/ResumeLayout wrap the setup so controls apply their settings in one batch.
		/// AcceptButton makes Enter start a conversion.
		/// </summary>
		private void InitializeComponent()
				{
					var resources = new System.ComponentModel.ComponentResourceManager(typeof(FileConversionForm));
					groupBoxFormat = new DevExpress.XtraEditors.GroupControl();
					rbHeliosQTX = new DevExpress.XtraEditors.CheckEdit();
					radioButton14 = new DevExpress.XtraEditors.CheckEdit();
					radioButton13 = new DevExpress.XtraEditors.CheckEdit();
					radioButton12 = new DevExpress.XtraEditors.CheckEdit();
					radioButton11 = new DevExpress.XtraEditors.CheckEdit();
					radioButton10 = new DevExpress.XtraEditors.CheckEdit();
					radioButton9 = new DevExpress.XtraEditors.CheckEdit();
					radioButton8 = new DevExpress.XtraEditors.CheckEdit();
					radioButton7 = new DevExpress.XtraEditors.CheckEdit();
					radioButton6 = new DevExpress.XtraEditors.CheckEdit();
					radioButton5 = new DevExpress.XtraEditors.CheckEdit();
					radioButton4 = new DevExpress.XtraEditors.CheckEdit();
					radioButton3 = new DevExpress.XtraEditors.CheckEdit();
					radioButton2 = new DevExpress.XtraEditors.CheckEdit();
					radioButton1 = new DevExpress.XtraEditors.CheckEdit();
					buttonFile = new DevExpress.XtraEditors.SimpleButton();
					groupBoxHelios = new DevExpress.XtraEditors.GroupControl();
					labelSampleId = new DevExpress.XtraEditors.LabelControl();
					labelTaskId = new DevExpress.XtraEditors.LabelControl();
					textBoxSampleId = new DevExpress.XtraEditors.TextEdit();
					textBoxTaskId = new DevExpress.XtraEditors.TextEdit();
					groupBox1 = new DevExpress.XtraEditors.GroupControl();
					checkBox1 = new DevExpress.XtraEditors.CheckEdit();
					buttonClose = new DevExpress.XtraEditors.SimpleButton();
					statusBar1 = new System.Windows.Forms.StatusStrip();
					((System.ComponentModel.ISupportInitialize)(groupBoxFormat)).BeginInit();
					groupBoxFormat.SuspendLayout();
					((System.ComponentModel.ISupportInitialize)(rbHeliosQTX.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton14.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton13.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton12.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton11.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton10.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton9.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton8.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton7.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton6.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton5.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton4.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton3.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton2.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(radioButton1.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(groupBoxHelios)).BeginInit();
					groupBoxHelios.SuspendLayout();
					((System.ComponentModel.ISupportInitialize)(textBoxSampleId.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(textBoxTaskId.Properties)).BeginInit();
					((System.ComponentModel.ISupportInitialize)(groupBox1)).BeginInit();
					groupBox1.SuspendLayout();
					((System.ComponentModel.ISupportInitialize)(checkBox1.Properties)).BeginInit();
					SuspendLayout();
					// 
					// groupBoxFormat
					// 
					groupBoxFormat.Controls.Add(rbHeliosQTX);
					groupBoxFormat.Controls.Add(radioButton14);
					groupBoxFormat.Controls.Add(radioButton13);
					groupBoxFormat.Controls.Add(radioButton12);
					groupBoxFormat.Controls.Add(radioButton11);
					groupBoxFormat.Controls.Add(radioButton10);
					groupBoxFormat.Controls.Add(radioButton9);
					groupBoxFormat.Controls.Add(radioButton8);
					groupBoxFormat.Controls.Add(radioButton7);
					groupBoxFormat.Controls.Add(radioButton6);
					groupBoxFormat.Controls.Add(radioButton5);
					groupBoxFormat.Controls.Add(radioButton4);
					groupBoxFormat.Controls.Add(radioButton3);
					groupBoxFormat.Controls.Add(radioButton2);
					groupBoxFormat.Controls.Add(radioButton1);
					resources.ApplyResources(groupBoxFormat, "groupBoxFormat");
					groupBoxFormat.Name = "groupBoxFormat";
					// 
					// rbHeliosQTX
					// 
					resources.ApplyResources(rbHeliosQTX, "rbHeliosQTX");
					rbHeliosQTX.Name = "rbHeliosQTX";
					rbHeliosQTX.Properties.Caption = resources.GetString("rbHeliosQTX.Properties.Caption");
					rbHeliosQTX.Properties.RadioGroupIndex = 7;
					// 
					// radioButton14
					// 
					resources.ApplyResources(radioButton14, "radioButton14");
					radioButton14.Name = "radioButton14";
					radioButton14.Properties.Caption = resources.GetString("radioButton14.Properties.Caption");
					radioButton14.Properties.RadioGroupIndex = 7;
					// 
					// radioButton13
					// 
					resources.ApplyResources(radioButton13, "radioButton13");
					radioButton13.Name = "radioButton13";
					radioButton13.Properties.Caption = resources.GetString("radioButton13.Properties.Caption");
					radioButton13.Properties.RadioGroupIndex = 7;
					// 
					// radioButton12
					// 
					resources.ApplyResources(radioButton12, "radioButton12");
					radioButton12.Name = "radioButton12";
					radioButton12.Properties.Caption = resources.GetString("radioButton12.Properties.Caption");
					radioButton12.Properties.RadioGroupIndex = 7;
					// 
					// radioButton11
					// 
					resources.ApplyResources(radioButton11, "radioButton11");
					radioButton11.Name = "radioButton11";
					radioButton11.Properties.Caption = resources.GetString("radioButton11.Properties.Caption");
					radioButton11.Properties.RadioGroupIndex = 7;
					// 
					// radioButton10
					// 
					resources.ApplyResources(radioButton10, "radioButton10");
					radioButton10.Name = "radioButton10";
					radioButton10.Properties.Caption = resources.GetString("radioButton10.Properties.Caption");
					radioButton10.Properties.RadioGroupIndex = 7;
					// 
					// radioButton9
					// 
					resources.ApplyResources(radioButton9, "radioButton9");
					radioButton9.Name = "radioButton9";
					radioButton9.Properties.Caption = resources.GetString("radioButton9.Properties.Caption");
					radioButton9.Properties.RadioGroupIndex = 7;
					// 
					// radioButton8
					// 
					resources.ApplyResources(radioButton8, "radioButton8");
					radioButton8.Name = "radioButton8";
					radioButton8.Properties.Caption = resources.GetString("radioButton8.Properties.Caption");
					radioButton8.Properties.RadioGroupIndex = 7;
					// 
					// radioButton7
					// 
					resources.ApplyResources(radioButton7, "radioButton7");
					radioButton7.Name = "radioButton7";
					radioButton7.Properties.Caption = resources.GetString("radioButton7.Properties.Caption");
					radioButton7.Properties.RadioGroupIndex = 7;
					// 
					// radioButton6
					// 
					resources.ApplyResources(radioButton6, "radioButton6");
					radioButton6.Name = "radioButton6";
					radioButton6.Properties.Caption = resources.GetString("radioButton6.Properties.Caption");
					radioButton6.Properties.RadioGroupIndex = 7;
					// 
					// radioButton5
					// 
					resources.ApplyResources(radioButton5, "radioButton5");
					radioButton5.Name = "radioButton5";
					radioButton5.Properties.Caption = resources.GetString("radioButton5.Properties.Caption");
					radioButton5.Properties.RadioGroupIndex = 7;
					// 
					// radioButton4
					// 
					resources.ApplyResources(radioButton4, "radioButton4");
					radioButton4.Name = "radioButton4";
					radioButton4.Properties.Caption = resources.GetString("radioButton4.Properties.Caption");
					radioButton4.Properties.RadioGroupIndex = 7;
					// 
					// radioButton3
					// 
					resources.ApplyResources(radioButton3, "radioButton3");
					radioButton3.Name = "radioButton3";
					radioButton3.Properties.Caption = resources.GetString("radioButton3.Properties.Caption");
					radioButton3.Properties.RadioGroupIndex = 7;
					// 
					// radioButton2
					// 
					resources.ApplyResources(radioButton2, "radioButton2");
					radioButton2.Name = "radioButton2";
					radioButton2.Properties.Caption = resources.GetString("radioButton2.Properties.Caption");
					radioButton2.Properties.RadioGroupIndex = 7;
					// 
					// radioButton1
					// 
					resources.ApplyResources(radioButton1, "radioButton1");
					radioButton1.Name = "radioButton1";
					radioButton1.Properties.Caption = resources.GetString("radioButton1.Properties.Caption");
					radioButton1.Properties.RadioGroupIndex = 7;
					// 
					// buttonFile
					// 
					resources.ApplyResources(buttonFile, "buttonFile");
					buttonFile.Name = "buttonFile";
					buttonFile.Click += new System.EventHandler(buttonFile_Click);
					// 
					// groupBoxHelios
					// 
					groupBoxHelios.Controls.Add(labelSampleId);
					groupBoxHelios.Controls.Add(labelTaskId);
					groupBoxHelios.Controls.Add(textBoxSampleId);
					groupBoxHelios.Controls.Add(textBoxTaskId);
					resources.ApplyResources(groupBoxHelios, "groupBoxHelios");
					groupBoxHelios.Name = "groupBoxHelios";
					// 
					// labelSampleId
					// 
					resources.ApplyResources(labelSampleId, "labelSampleId");
					labelSampleId.Name = "labelSampleId";
					// 
					// labelTaskId
					// 
					resources.ApplyResources(labelTaskId, "labelTaskId");
					labelTaskId.Name = "labelTaskId";
					// 
					// textBoxSampleId
					// 
					resources.ApplyResources(textBoxSampleId, "textBoxSampleId");
					textBoxSampleId.Name = "textBoxSampleId";
					// 
					// textBoxTaskId
					// 
					resources.ApplyResources(textBoxTaskId, "textBoxTaskId");
					textBoxTaskId.Name = "textBoxTaskId";
					// 
					// groupBox1
					// 
					groupBox1.Controls.Add(checkBox1);
					resources.ApplyResources(groupBox1, "groupBox1");
					groupBox1.Name = "groupBox1";
					// 
					// checkBox1
					// 
					resources.ApplyResources(checkBox1, "checkBox1");
					checkBox1.Name = "checkBox1";
					checkBox1.Properties.Caption = resources.GetString("checkBox1.Properties.Caption");
					// 
					// buttonClose
					// 
					buttonClose.DialogResult = DialogResult.Cancel;
					resources.ApplyResources(buttonClose, "buttonClose");
					buttonClose.Name = "buttonClose";
					buttonClose.Click += new System.EventHandler(buttonClose_Click);
					// 
					// statusBar1
					// 
					resources.ApplyResources(statusBar1, "statusBar1");
					statusBar1.Name = "statusBar1";
					statusBar1.SizingGrip = false;
					// 
					// FileConversionForm
					// 
					AcceptButton = buttonFile;
					Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
					Appearance.Options.UseFont = true;
					CancelButton = buttonClose;
					resources.ApplyResources(this, "$this");
					Controls.Add(statusBar1);
					Controls.Add(buttonClose);
					Controls.Add(groupBox1);
					Controls.Add(buttonFile);
					Controls.Add(groupBoxFormat);
					Controls.Add(groupBoxHelios);
					FormBorderStyle = FormBorderStyle.FixedSingle;
					MaximizeBox = false;
					MinimizeBox = false;
					Name = "FileConversionForm";
					((System.ComponentModel.ISupportInitialize)(groupBoxFormat)).EndInit();
					groupBoxFormat.ResumeLayout(false);
					((System.ComponentModel.ISupportInitialize)(rbHeliosQTX.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton14.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton13.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton12.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton11.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton10.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton9.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton8.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton7.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton6.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton5.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton4.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton3.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton2.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(radioButton1.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(groupBoxHelios)).EndInit();
					groupBoxHelios.ResumeLayout(false);
					groupBoxHelios.PerformLayout();
					((System.ComponentModel.ISupportInitialize)(textBoxSampleId.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(textBoxTaskId.Properties)).EndInit();
					((System.ComponentModel.ISupportInitialize)(groupBox1)).EndInit();
					groupBox1.ResumeLayout(false);
					groupBox1.PerformLayout();
					((System.ComponentModel.ISupportInitialize)(checkBox1.Properties)).EndInit();
					ResumeLayout(false);

				}
	}
}
