/*
 * Takes a new shade reading from the spectrometer and saves it as a sample in a given folder,
 * after checking that a shade name was entered. MeasureAndSave validates the name, picks white or
 * white-plus-black mode from the checkbox, measures, then builds a sample object (a standard or a
 * substrate), attaches the readings, names it, files it in the folder, gives it a new counter ID
 * and saves it. It returns the new sample's OID, or Guid.Empty on every failure path.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Biz;
using Microsoft.ApplicationBlocks.UIProcess;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Selratia.Ui.Message.Windows;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;

namespace Selratia.Spectrometer.Legacy.UI;

public class ShadeMeasurementControl : XtraUserControl
    {
        /// <summary>
        /// Bound to textShadeName in InitializeComponent, so an empty shade name blocks the
        /// measurement.
        /// </summary>
        private Ui.Validators.RequiredFieldValidator requiredValidatorName;
        private GroupControl groupBoxNewShade;
        private LabelControl lblCatalogShadeName;
        private CheckEdit chkMeasureWhiteBlack;
        /// <summary>
        /// Public, so hosting code can read or prefill the shade name directly.
        /// </summary>
        public TextEdit textShadeName;
        private CheckEdit chkMetallic;
        private System.ComponentModel.Container components = null;

        public ShadeMeasurementControl()
        {
            this.InitializeComponent();
        }

        //This method performs a measurement and saves it as a new sample in a folder
        public Guid MeasureAndSave(FolderDS.FolderRow folderRow, SAMPLE_TYPE sampleType)
        {
            // This holds the target folder's OID for AddToFolder below; the success path returns
            // the sample's OID, not this value.
            var retVal = folderRow.Folder_OID;
            try
            {
                // Validate must run before IsValid is read. A missing name returns before the
                // instrument is touched.
                this.requiredValidatorName.Validate();
                if (!this.requiredValidatorName.IsValid)
                    return Guid.Empty;
                // WHITE_BLACK is expected to return a second, over-black reading, which is
                // attached at the over-black step below.
                var mt = MEASURE_TYPE.WHITE;
                if (this.chkMeasureWhiteBlack.Checked)
                    mt = MEASURE_TYPE.WHITE_BLACK;

                var measures = EMeasApi.MeasureSpectrum(mt);
                // A null list, an empty list, or a first reading without spectrum rows saves
                // nothing and returns Guid.Empty.
                if (measures == null || measures.Count == 0 || measures[0].Spectrum.Count == 0)
                    return Guid.Empty;

                ISpectrumMeas sm;
                ISample sampleBO;
                if (sampleType != SAMPLE_TYPE.SUBSTRATE)
                {
                    sampleBO = ColibriBusinessObjectFactory.GetDefaultStandard().Clone(true, true, false, true);
                }
                else
                {
                    var substrateBO = ColibriBusinessObjectFactory.CreateSubstrate();
                    sampleBO = substrateBO;
                }

                // Clears any measurements the starting object carries, so the saved sample holds
                // only this reading.
                sampleBO.SpectrumMeasCollection.DeleteAll();
                sm = sampleBO.SpectrumMeasCollection.AddMeasurement(measures[0]);
                // The second reading is attached only when the first one was added and the
                // instrument returned more than one measurement.
                if (sm != null && measures.Count > 1)
                    sm.AddOverBlackMeasurement(measures[1]);

                sampleBO.Name = this.textShadeName.Text.Trim();
                sampleBO.AddToFolder(new FolderWithTypeImpl(FolderType.GetFolderType(folderRow.FolderType), retVal, CustomPropertiesType.NONE));
                // An EditValue that is not a bool throws here and ends in the catch block.
                sampleBO.Metallic = (bool)this.chkMetallic.EditValue;
                sampleBO.SampleRow.SampleType = (int)sampleType;
                // The async counter call runs on the thread pool and is blocked on with Result, so
                // its continuations do not need the UI thread's context. A failure arrives as an
                // AggregateException and is caught below.
                var sampleId = Task.Run(() => ObjectFactory.Create<ICounterIdRepository>().GetAndUpdateSampleIdAsync()).Result;
                sampleBO.SampleRow.ID = sampleId.ToString(CultureInfo.InvariantCulture);
                // Runs after AddToFolder, because uniqueness is judged within the parent folder
                // just assigned.
                sampleBO.MakeNameUniqueInParentFolder();
                sampleBO.Save();

                return sampleBO.OID;
            }
            catch (Exception ex)
            {
                // Any failure is reported and returns Guid.Empty, the same value as a validation
                // failure.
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
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ShadeMeasurementControl));
            this.groupBoxNewShade = new GroupControl();
            this.chkMetallic = new CheckEdit();
            this.chkMeasureWhiteBlack = new CheckEdit();
            this.textShadeName = new TextEdit();
            this.lblCatalogShadeName = new LabelControl();
            this.requiredValidatorName = new Ui.Validators.RequiredFieldValidator();
            this.groupBoxNewShade.SuspendLayout();
            ((ISupportInitialize)this.chkMetallic.Properties).BeginInit();
            ((ISupportInitialize)this.chkMeasureWhiteBlack.Properties).BeginInit();
            ((ISupportInitialize)this.textShadeName.Properties).BeginInit();
            ((ISupportInitialize)this.requiredValidatorName).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxNewShade
            // 
            resources.ApplyResources(this.groupBoxNewShade, "groupBoxNewShade");
            this.groupBoxNewShade.Controls.Add(this.chkMetallic);
            this.groupBoxNewShade.Controls.Add(this.chkMeasureWhiteBlack);
            this.groupBoxNewShade.Controls.Add(this.textShadeName);
            this.groupBoxNewShade.Controls.Add(this.lblCatalogShadeName);
            this.groupBoxNewShade.Name = "groupBoxNewShade";
            this.groupBoxNewShade.TabStop = false;
            // 
            // chkMetallic
            // 
            resources.ApplyResources(this.chkMetallic, "chkMetallic");
            this.chkMetallic.Name = "chkMetallic";
            this.chkMetallic.Properties.Caption = resources.GetString("chkMetallic.Properties.Caption");
            // 
            // chkMeasureWhiteBlack
            // 
            resources.ApplyResources(this.chkMeasureWhiteBlack, "chkMeasureWhiteBlack");
            this.chkMeasureWhiteBlack.Name = "chkMeasureWhiteBlack";
            this.chkMeasureWhiteBlack.Properties.Caption = resources.GetString("chkMeasureWhiteBlack.Properties.Caption");
            // 
            // textShadeName
            // 
            resources.ApplyResources(this.textShadeName, "textShadeName");
            this.textShadeName.Name = "textShadeName";
            this.textShadeName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            // 
            // lblCatalogShadeName
            // 
            resources.ApplyResources(this.lblCatalogShadeName, "lblCatalogShadeName");
            this.lblCatalogShadeName.Name = "lblCatalogShadeName";
            // 
            // requiredValidatorName
            // 
            this.requiredValidatorName.ControlToValidate = this.textShadeName;
            resources.ApplyResources(this.requiredValidatorName, "requiredValidatorName");
            this.requiredValidatorName.Icon = (Icon)resources.GetObject("requiredValidatorName.Icon");
            // 
            // ShadeMeasurementControl
            // 
            this.Controls.Add(this.groupBoxNewShade);
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.LookAndFeel.UseDefaultLookAndFeel = true;
            this.Name = "ShadeMeasurementControl";
            resources.ApplyResources(this, "$this");
            this.groupBoxNewShade.ResumeLayout(false);
            ((ISupportInitialize)this.chkMetallic.Properties).EndInit();
            ((ISupportInitialize)this.chkMeasureWhiteBlack.Properties).EndInit();
            ((ISupportInitialize)this.textShadeName.Properties).EndInit();
            ((ISupportInitialize)this.requiredValidatorName).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
