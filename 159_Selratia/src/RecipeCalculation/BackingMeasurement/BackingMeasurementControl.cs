using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Data.DataBrowser;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Message.Windows;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.BackingMeasurement
{
	/// <summary>
	/// Panel that takes the name of a new backing (substrate) and an over-white/over-black option,
	/// measures it and stores it as a new substrate of the given sample type in a folder. The
	/// backing counterpart of the shade measurement panel.
	/// </summary>
	public class BackingMeasurementControl : XtraUserControl
	{
		private Ui.Validators.RequiredFieldValidator requiredValidatorName;
		private GroupControl groupBoxNewBacking;
		private LabelControl lblBackingName;
		private CheckEdit chkMeasureWhiteBlack;
		public TextEdit textBackingName;
		private System.ComponentModel.Container components = null;

		private SAMPLE_TYPE sampleType = SAMPLE_TYPE.Backing;

		public BackingMeasurementControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The sample type the measured backing is saved with.
		/// </summary>
		[DefaultValue(SAMPLE_TYPE.Backing)]
		public SAMPLE_TYPE SampleType
		{
			get { return sampleType; }
			set { sampleType = value; }
		}

		/// <summary>
		/// Measures a backing and saves it as a new substrate in the folder; returns its OID, or
		/// Guid.Empty when the name is missing, nothing was measured or saving failed.
		/// </summary>
		public Guid MeasureAndSave(Guid folderOid)
		{
			try
			{
				// Validation runs before the instrument is used, so an empty name never starts a
				// measurement.
				this.requiredValidatorName.Validate();
				if (!this.requiredValidatorName.IsValid)
					return Guid.Empty;

				var folderBo = Folders.GetFolder(folderOid);
				if (folderBo.Folder.Count == 0)
					return Guid.Empty;
				var folderRow = folderBo.Folder[0];

				var mt = this.chkMeasureWhiteBlack.Checked ? MEASURE_TYPE.WHITE_BLACK : MEASURE_TYPE.WHITE;
				var measures = EMeasApi.MeasureSpectrum(mt);
				if (measures == null || measures.Count == 0 || measures[0].Spectrum.Count == 0)
					return Guid.Empty;

				ISample sampleBO = ColibriBusinessObjectFactory.CreateSubstrate();
				sampleBO.SpectrumMeasCollection.DeleteAll();
				ISpectrumMeas sm = sampleBO.SpectrumMeasCollection.AddMeasurement(measures[0]);
				// The second reading is the one taken over black.
				if (sm != null && measures.Count > 1)
					sm.AddOverBlackMeasurement(measures[1]);

				sampleBO.Name = this.textBackingName.Text.Trim();
				sampleBO.AddToFolder(new FolderWithTypeImpl(FolderType.GetFolderType(folderRow.FolderType), folderOid, CustomPropertiesType.NONE));
				sampleBO.SampleRow.SampleType = (int)sampleType;
				var sampleId = Task.Run(() => ObjectFactory.Create<ICounterIdRepository>().GetAndUpdateSampleIdAsync()).Result;
				sampleBO.SampleRow.ID = sampleId.ToString(CultureInfo.InvariantCulture);
				sampleBO.MakeNameUniqueInParentFolder();
				sampleBO.Save();

				return sampleBO.OID;
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BackingMeasurementControl));
			this.groupBoxNewBacking = new GroupControl();
			this.chkMeasureWhiteBlack = new CheckEdit();
			this.textBackingName = new TextEdit();
			this.lblBackingName = new LabelControl();
			this.requiredValidatorName = new Ui.Validators.RequiredFieldValidator();
			this.groupBoxNewBacking.SuspendLayout();
			((ISupportInitialize)this.chkMeasureWhiteBlack.Properties).BeginInit();
			((ISupportInitialize)this.textBackingName.Properties).BeginInit();
			((ISupportInitialize)this.requiredValidatorName).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxNewBacking
			// 
			resources.ApplyResources(this.groupBoxNewBacking, "groupBoxNewBacking");
			this.groupBoxNewBacking.Controls.Add(this.chkMeasureWhiteBlack);
			this.groupBoxNewBacking.Controls.Add(this.textBackingName);
			this.groupBoxNewBacking.Controls.Add(this.lblBackingName);
			this.groupBoxNewBacking.Name = "groupBoxNewBacking";
			this.groupBoxNewBacking.TabStop = false;
			// 
			// chkMeasureWhiteBlack
			// 
			resources.ApplyResources(this.chkMeasureWhiteBlack, "chkMeasureWhiteBlack");
			this.chkMeasureWhiteBlack.Name = "chkMeasureWhiteBlack";
			this.chkMeasureWhiteBlack.Properties.Caption = resources.GetString("chkMeasureWhiteBlack.Properties.Caption");
			// 
			// textBackingName
			// 
			resources.ApplyResources(this.textBackingName, "textBackingName");
			this.textBackingName.Name = "textBackingName";
			// 
			// lblBackingName
			// 
			resources.ApplyResources(this.lblBackingName, "lblBackingName");
			this.lblBackingName.Name = "lblBackingName";
			// 
			// requiredValidatorName
			// 
			this.requiredValidatorName.ControlToValidate = this.textBackingName;
			resources.ApplyResources(this.requiredValidatorName, "requiredValidatorName");
			this.requiredValidatorName.Icon = (Icon)resources.GetObject("requiredValidatorName.Icon");
			// 
			// BackingMeasurementControl
			// 
			this.Controls.Add(this.groupBoxNewBacking);
			this.Name = "BackingMeasurementControl";
			resources.ApplyResources(this, "$this");
			this.groupBoxNewBacking.ResumeLayout(false);
			((ISupportInitialize)this.chkMeasureWhiteBlack.Properties).EndInit();
			((ISupportInitialize)this.textBackingName.Properties).EndInit();
			((ISupportInitialize)this.requiredValidatorName).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
