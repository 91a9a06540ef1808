using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.RecipeCalculation.PopupDialogs
{
	/// <summary>
	/// Lets the user type a spectrum by hand: one reflectance value per wavelength over white
	/// and/or over black. The wavelengths and starting values come from the sample's spectra when
	/// it has some, else from the given spectrum conditions, else 400-700 nm in 10 nm steps. OK
	/// writes the spectra into SampleBO (over white as a new measurement of its first sample, over
	/// black under it).
	/// </summary>
	public class ManualSpectrumInputForm : RootForm2
	{
		private const int ColumnWavelength = 0;
		private const int ColumnOverWhite = 1;
		private const int ColumnOverBlack = 2;

		private DataGridView gridSpectrum;
		private DevExpress.XtraEditors.PanelControl panelButtons;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private System.ComponentModel.IContainer components = null;

		public ManualSpectrumInputForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The sample the spectra are read from and written to.
		/// </summary>
		public SampleBO SampleBO { get; set; }

		/// <summary>
		/// An over-white spectrum is asked for.
		/// </summary>
		public bool NeedOverWhite { get; set; } = true;

		/// <summary>
		/// An over-black spectrum is asked for.
		/// </summary>
		public bool NeedOverBlack { get; set; }

		/// <summary>
		/// The conditions of the spectra to enter (wavelength range, geometry, instrument); optional.
		/// </summary>
		public ISpectrumConditions SpectrumConditions { get; set; }

		/// <summary>
		/// After OK: the spectrum entered last (over black when asked for, else over white).
		/// </summary>
		public SpectrumDS SpectrumDS { get; private set; }

		/// <summary>
		/// False: spectra typed for a sample that already has spectra keep that sample's conditions
		/// (unless SpectrumConditions is given).
		/// </summary>
		public bool AllowSpecCondChange { get; set; } = true;

		private void ManualSpectrumInputForm_Load(object sender, EventArgs e)
		{
			gridSpectrum.Columns[ColumnOverWhite].Visible = NeedOverWhite;
			gridSpectrum.Columns[ColumnOverBlack].Visible = NeedOverBlack;

			double[] wavelengths = null;
			double[] overWhite = null;
			double[] overBlack = null;
			if (SampleBO != null && SampleBO.OverWhiteSpectrum.Spectrum.Count > 0)
			{
				wavelengths = SampleBO.OverWhiteSpectrum.GetOverWhiteSpectrumX(0);
				overWhite = SampleBO.OverWhiteSpectrum.GetOverWhiteSpectrumY(0);
				if (SampleBO.HasOverBlackSpectra && SampleBO.OverBlackSpectrum.Spectrum.Count > 0)
				{
					overBlack = SampleBO.OverBlackSpectrum.GetOverBlackSpectrumY(0);
				}
			}
			else if (SpectrumConditions != null)
			{
				var conditions = SpectrumConditions.SpectrumConditionsRow;
				wavelengths = Enumerable.Range(0, conditions.ValuesCount).Select(i => (double)(conditions.FirstValue + i * conditions.Step)).ToArray();
			}
			if (wavelengths == null)
			{
				wavelengths = Enumerable.Range(0, 31).Select(i => 400.0 + 10 * i).ToArray();
			}

			gridSpectrum.Rows.Clear();
			for (int i = 0; i < wavelengths.Length; i++)
			{
				gridSpectrum.Rows.Add(
					wavelengths[i].ToString(CultureInfo.CurrentCulture),
					overWhite != null && i < overWhite.Length ? overWhite[i].ToString(CultureInfo.CurrentCulture) : string.Empty,
					overBlack != null && i < overBlack.Length ? overBlack[i].ToString(CultureInfo.CurrentCulture) : string.Empty);
			}
		}

		/// <summary>
		/// The values of a column; null when a needed cell is empty or no number.
		/// </summary>
		private double[] ReadColumn(int column)
		{
			var values = new double[gridSpectrum.Rows.Count];
			for (int i = 0; i < values.Length; i++)
			{
				var text = Convert.ToString(gridSpectrum.Rows[i].Cells[column].Value, CultureInfo.CurrentCulture);
				if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out values[i]))
				{
					gridSpectrum.CurrentCell = gridSpectrum.Rows[i].Cells[column];
					return null;
				}
			}
			return values;
		}

		private SpectrumBO CreateSpectrum(double[] values)
		{
			if (SpectrumConditions != null)
			{
				return ColibriBusinessObjectFactory.CreateSpectrum(values, SpectrumConditions);
			}
			if (!AllowSpecCondChange && SampleBO != null && SampleBO.OverWhiteSpectrum.Spectrum.Count > 0)
			{
				return ColibriBusinessObjectFactory.CreateSpectrum(values, new SpectrumConditionsImpl(BusinessLayerHelper.GetSpectrumConditions(SampleBO)));
			}
			// Manual spectra without conditions: reflectance, D8 geometry, no instrument.
			return ColibriBusinessObjectFactory.CreateSpectrum(values, "D8", "NA");
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			gridSpectrum.EndEdit();
			double[] overWhite = NeedOverWhite ? ReadColumn(ColumnOverWhite) : null;
			double[] overBlack = NeedOverBlack ? ReadColumn(ColumnOverBlack) : null;
			if ((NeedOverWhite && overWhite == null) || (NeedOverBlack && overBlack == null))
			{
				var literals = Literals.Instance;
				MessageBox.Show(this, literals.GetLiteral("PLEASE_ENTER_VALID_VALUES"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				DialogResult = DialogResult.None;
				return;
			}

			if (SampleBO == null)
			{
				SampleBO = new SampleBO();
			}
			if (SampleBO.Sample.Count == 0)
			{
				SampleBO.AddEmptyStandardSampleRow();
			}

			SampleDS.Sample_SpectrumRow measurement = null;
			if (NeedOverWhite)
			{
				var white = CreateSpectrum(overWhite);
				measurement = SampleBO.SetOverWhiteSpectrum(white);
				SpectrumDS = white;
			}
			if (NeedOverBlack)
			{
				var black = CreateSpectrum(overBlack);
				if (measurement != null)
				{
					SampleBO.SetOverBlackSpectrum(black, measurement);
				}
				else
				{
					SampleBO.SetOverBlackSpectrum(black);
				}
				SpectrumDS = black;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.gridSpectrum = new DataGridView();
			this.panelButtons = new DevExpress.XtraEditors.PanelControl();
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridSpectrum)).BeginInit();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridSpectrum
			// 
			this.gridSpectrum.Name = "gridSpectrum";
			this.gridSpectrum.Dock = DockStyle.Fill;
			this.gridSpectrum.AllowUserToAddRows = false;
			this.gridSpectrum.AllowUserToDeleteRows = false;
			this.gridSpectrum.RowHeadersVisible = false;
			this.gridSpectrum.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.gridSpectrum.Columns.Add("Wavelength", "Wavelength [nm]");
			this.gridSpectrum.Columns.Add("OverWhite", "Over white");
			this.gridSpectrum.Columns.Add("OverBlack", "Over black");
			this.gridSpectrum.Columns[ColumnWavelength].ReadOnly = true;
			// 
			// panelButtons
			// 
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Height = 40;
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonCancel);
			// 
			// buttonOK
			// 
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Text = "OK";
			this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(150, 8);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonCancel.Location = new System.Drawing.Point(231, 8);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			// 
			// ManualSpectrumInputForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(314, 480);
			this.Controls.Add(this.gridSpectrum);
			this.Controls.Add(this.panelButtons);
			this.Name = "ManualSpectrumInputForm";
			this.Text = "Manual spectrum input";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.ManualSpectrumInputForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridSpectrum)).EndInit();
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
