/*
 * Lets the user choose which fields, table columns and chart settings go into the standard report,
 * with one tab per subreport. The constructors settle on a StandardReportSettingsImpl, and the
 * Load handler then binds each tab's control to the items it can offer and to the matching section
 * of that settings object, which ReportImpl returns. InitializeComponent only builds the pages and
 * leaves their data properties null, so nothing is bound until Load runs.
 */
using Selratia.BusinessObject;
using Selratia.Framework.Collections;
using Selratia.Print;
using Selratia.Reporting.Subreports;
using Selratia.Services.Enumerations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;

namespace Selratia.Report
{
	/// <summary>
	/// Configuration form for the standard report.
	/// </summary>
	public class StandardReportConfigurationForm : ReportConfigurationForm
	{
		#region constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public StandardReportConfigurationForm()
			: base()
		{
			InitializeComponent();

			// The field is private and has no initializer, so on this path it is still null and a
			// new settings object is created; ReportImpl therefore never returns null, even when
			// the other constructor receives null.
			if (standardReportSettingsImpl is null)
			{
				standardReportSettingsImpl = new StandardReportSettingsImpl();
			}
		} /* StandardReportConfigurationForm */

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="standardReportSettingsImpl">Standard report settings object.</param>
		public StandardReportConfigurationForm(StandardReportSettingsImpl standardReportSettingsImpl)
			: this()
		{
			// Runs after the default constructor, so the caller's object replaces the one created
			// there. A null argument keeps that default object.
			this.standardReportSettingsImpl = standardReportSettingsImpl ?? this.standardReportSettingsImpl;
		} /* StandardReportConfigurationForm */

		#endregion constructor

		#region form handlers

		private void StandardReportConfigurationForm_Load(object sender, EventArgs e)
		{
			// The default standard supplies the keys offered on the first two tabs; the cast
			// throws InvalidCastException if the factory returns another type.
			SampleImpl standard = (SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard();
			KeyValuePairs customProperties = new KeyValuePairs();

			keyValuePairsSubreportConfigurationControlStandardAttributes.KeyValuePairs = standard.GetAttributes();
			// Each control gets two inputs, the keys it may show and the settings section that
			// keeps the selection; since Load runs after either constructor, that section belongs
			// to whichever settings object the constructor kept.
			keyValuePairsSubreportConfigurationControlStandardAttributes.KeyValuePairsSettingsDs = standardReportSettingsImpl.StandardAttributesSettings;

			keyValuePairsSubreportConfigurationControlCustomProperties.KeyValuePairs = standard.GetCustomProperties(customProperties, true, true);
			keyValuePairsSubreportConfigurationControlCustomProperties.KeyValuePairsSettingsDs = standardReportSettingsImpl.CustomPropertiesSettings;

			// Measurement info and texture keys come from SpectrumMeasImpl rather than from the
			// standard.
			keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.KeyValuePairs = SpectrumMeasImpl.GetEmptyAttributes();
			keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.KeyValuePairsSettingsDs = standardReportSettingsImpl.StandardMeasurementInfo;

			keyValuePairsSubreportConfigurationControlTexture.KeyValuePairs = SpectrumMeasImpl.EmptyTexture;
			keyValuePairsSubreportConfigurationControlTexture.KeyValuePairsSettingsDs = standardReportSettingsImpl.StandardTexture;

			// The static arrays are copied into new lists, so changes the control makes to its
			// column lists leave the shared arrays as they were.
			tableSubreportConfigurationControlColorCoordinates.Columns = new List<IPrintGridColumn>(ColorCoordinatesSubreport.COLOR_COORDINATES_ATTRIBUTES);
			tableSubreportConfigurationControlColorCoordinates.DefaultColumns = new List<IPrintGridColumn>(ColorCoordinatesSubreport.COLOR_COORDINATES_DEFAULT_ATTRIBUTES);
			tableSubreportConfigurationControlColorCoordinates.BuildingBlock = BuildingBlock.COLOR_COORDINATES;
			tableSubreportConfigurationControlColorCoordinates.TableSettingsDS = standardReportSettingsImpl.ColorCoordinates;

			// The chart tab takes no key list, only its settings section.
			spectrumChartSubreportConfigurationControl1.SpectrumChartSettingsDs = standardReportSettingsImpl.SpectrumChartSettings;
		} /* StandardReportConfigurationForm_Load */

		#endregion form handlers

		#region properties

		/// <summary>
		/// Returns the standard report settings object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ReportImpl ReportImpl
		{
			get
			{
				return standardReportSettingsImpl;
			}
		} /* ReportImpl */

		#endregion properties

		#region members

		/// <summary>
		/// Set only by the constructors; Load reads it but never replaces it.
		/// </summary>
		private StandardReportSettingsImpl standardReportSettingsImpl;

		#endregion members

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The six tab pages and their controls; the tab control holding them is inherited from
		/// ReportConfigurationForm.
		/// </summary>
		private XtraTabPage xtraTabPageStandardAttributes;
		private KeyValuePairsSubreportConfigurationControl keyValuePairsSubreportConfigurationControlStandardAttributes;
		private XtraTabPage xtraTabPageCustomProperties;
		private KeyValuePairsSubreportConfigurationControl keyValuePairsSubreportConfigurationControlCustomProperties;
		private XtraTabPage xtraTabPageMeasurementInfo;
		private KeyValuePairsSubreportConfigurationControl keyValuePairsSubreportConfigurationControlStandardMeasurementInfo;
		private XtraTabPage xtraTabPageColorCoordinates;
		private TableSubreportConfigurationControl tableSubreportConfigurationControlColorCoordinates;
		private XtraTabPage xtraTabPageTexture;
		private KeyValuePairsSubreportConfigurationControl keyValuePairsSubreportConfigurationControlTexture;
		private XtraTabPage xtraTabPageSpectrumChartConfig;
		private SpectrumChartSubreportConfigurationControl spectrumChartSubreportConfigurationControl1;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		} /* Dispose */

		/// <summary>
		/// Adds the six pages to the inherited tab control in display order and hooks up the Load
		/// handler that later fills the data properties set to null here.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Report.StandardReportConfigurationForm));
            this.xtraTabPageStandardAttributes = new DevExpress.XtraTab.XtraTabPage();
            this.keyValuePairsSubreportConfigurationControlStandardAttributes = new Selratia.Report.KeyValuePairsSubreportConfigurationControl();
            this.xtraTabPageCustomProperties = new DevExpress.XtraTab.XtraTabPage();
            this.keyValuePairsSubreportConfigurationControlCustomProperties = new Selratia.Report.KeyValuePairsSubreportConfigurationControl();
            this.xtraTabPageMeasurementInfo = new DevExpress.XtraTab.XtraTabPage();
            this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo = new Selratia.Report.KeyValuePairsSubreportConfigurationControl();
            this.xtraTabPageColorCoordinates = new DevExpress.XtraTab.XtraTabPage();
            this.tableSubreportConfigurationControlColorCoordinates = new Selratia.Report.TableSubreportConfigurationControl();
            this.xtraTabPageTexture = new DevExpress.XtraTab.XtraTabPage();
            this.keyValuePairsSubreportConfigurationControlTexture = new Selratia.Report.KeyValuePairsSubreportConfigurationControl();
            this.xtraTabPageSpectrumChartConfig = new DevExpress.XtraTab.XtraTabPage();
            this.spectrumChartSubreportConfigurationControl1 = new Selratia.Report.SpectrumChartSubreportConfigurationControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).BeginInit();
            this.xtraTabControlReportConfiguration.SuspendLayout();
            this.xtraTabPageStandardAttributes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardAttributes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardAttributes.ScrollableArea)).BeginInit();
            this.xtraTabPageCustomProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlCustomProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlCustomProperties.ScrollableArea)).BeginInit();
            this.xtraTabPageMeasurementInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.ScrollableArea)).BeginInit();
            this.xtraTabPageColorCoordinates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlColorCoordinates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlColorCoordinates.ScrollableArea)).BeginInit();
            this.xtraTabPageTexture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlTexture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlTexture.ScrollableArea)).BeginInit();
            this.xtraTabPageSpectrumChartConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1.ScrollableArea)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControlReportConfiguration
            // 
            this.xtraTabControlReportConfiguration.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageStandardAttributes,
            this.xtraTabPageCustomProperties,
            this.xtraTabPageMeasurementInfo,
            this.xtraTabPageColorCoordinates,
            this.xtraTabPageTexture,
            this.xtraTabPageSpectrumChartConfig});
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageSpectrumChartConfig, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageTexture, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageColorCoordinates, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageMeasurementInfo, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageCustomProperties, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageStandardAttributes, 0);
            // 
            // xtraTabPageStandardAttributes
            // 
            this.xtraTabPageStandardAttributes.Controls.Add(this.keyValuePairsSubreportConfigurationControlStandardAttributes);
            this.xtraTabPageStandardAttributes.Name = "xtraTabPageStandardAttributes";
            resources.ApplyResources(this.xtraTabPageStandardAttributes, "xtraTabPageStandardAttributes");
            // 
            // keyValuePairsSubreportConfigurationControlStandardAttributes
            // 
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlStandardAttributes, "keyValuePairsSubreportConfigurationControlStandardAttributes");
            this.keyValuePairsSubreportConfigurationControlStandardAttributes.KeyValuePairs = null;
            this.keyValuePairsSubreportConfigurationControlStandardAttributes.KeyValuePairsSettingsDs = null;
            this.keyValuePairsSubreportConfigurationControlStandardAttributes.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.keyValuePairsSubreportConfigurationControlStandardAttributes.Name = "keyValuePairsSubreportConfigurationControlStandardAttributes";
            this.keyValuePairsSubreportConfigurationControlStandardAttributes.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlStandardAttributes.ScrollableArea, "keyValuePairsSubreportConfigurationControlStandardAttributes.ScrollableArea");
            this.keyValuePairsSubreportConfigurationControlStandardAttributes.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageCustomProperties
            // 
            this.xtraTabPageCustomProperties.Controls.Add(this.keyValuePairsSubreportConfigurationControlCustomProperties);
            this.xtraTabPageCustomProperties.Name = "xtraTabPageCustomProperties";
            resources.ApplyResources(this.xtraTabPageCustomProperties, "xtraTabPageCustomProperties");
            // 
            // keyValuePairsSubreportConfigurationControlCustomProperties
            // 
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlCustomProperties, "keyValuePairsSubreportConfigurationControlCustomProperties");
            this.keyValuePairsSubreportConfigurationControlCustomProperties.KeyValuePairs = null;
            this.keyValuePairsSubreportConfigurationControlCustomProperties.KeyValuePairsSettingsDs = null;
            this.keyValuePairsSubreportConfigurationControlCustomProperties.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.keyValuePairsSubreportConfigurationControlCustomProperties.Name = "keyValuePairsSubreportConfigurationControlCustomProperties";
            this.keyValuePairsSubreportConfigurationControlCustomProperties.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlCustomProperties.ScrollableArea, "keyValuePairsSubreportConfigurationControlCustomProperties.ScrollableArea");
            this.keyValuePairsSubreportConfigurationControlCustomProperties.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageMeasurementInfo
            // 
            this.xtraTabPageMeasurementInfo.Controls.Add(this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo);
            this.xtraTabPageMeasurementInfo.Name = "xtraTabPageMeasurementInfo";
            resources.ApplyResources(this.xtraTabPageMeasurementInfo, "xtraTabPageMeasurementInfo");
            // 
            // keyValuePairsSubreportConfigurationControlStandardMeasurementInfo
            // 
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo, "keyValuePairsSubreportConfigurationControlStandardMeasurementInfo");
            this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.KeyValuePairs = null;
            this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.KeyValuePairsSettingsDs = null;
            this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.Name = "keyValuePairsSubreportConfigurationControlStandardMeasurementInfo";
            this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.ScrollableArea, "keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.ScrollableArea");
            this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageColorCoordinates
            // 
            this.xtraTabPageColorCoordinates.Controls.Add(this.tableSubreportConfigurationControlColorCoordinates);
            this.xtraTabPageColorCoordinates.Name = "xtraTabPageColorCoordinates";
            resources.ApplyResources(this.xtraTabPageColorCoordinates, "xtraTabPageColorCoordinates");
            // 
            // tableSubreportConfigurationControlColorCoordinates
            // 
            resources.ApplyResources(this.tableSubreportConfigurationControlColorCoordinates, "tableSubreportConfigurationControlColorCoordinates");
            this.tableSubreportConfigurationControlColorCoordinates.Columns = null;
            this.tableSubreportConfigurationControlColorCoordinates.DefaultColumns = null;
            this.tableSubreportConfigurationControlColorCoordinates.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.tableSubreportConfigurationControlColorCoordinates.Name = "tableSubreportConfigurationControlColorCoordinates";
            this.tableSubreportConfigurationControlColorCoordinates.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.tableSubreportConfigurationControlColorCoordinates.ScrollableArea, "tableSubreportConfigurationControlColorCoordinates.ScrollableArea");
            this.tableSubreportConfigurationControlColorCoordinates.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageTexture
            // 
            this.xtraTabPageTexture.Controls.Add(this.keyValuePairsSubreportConfigurationControlTexture);
            this.xtraTabPageTexture.Name = "xtraTabPageTexture";
            resources.ApplyResources(this.xtraTabPageTexture, "xtraTabPageTexture");
            // 
            // keyValuePairsSubreportConfigurationControlTexture
            // 
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlTexture, "keyValuePairsSubreportConfigurationControlTexture");
            this.keyValuePairsSubreportConfigurationControlTexture.KeyValuePairs = null;
            this.keyValuePairsSubreportConfigurationControlTexture.KeyValuePairsSettingsDs = null;
            this.keyValuePairsSubreportConfigurationControlTexture.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.keyValuePairsSubreportConfigurationControlTexture.Name = "keyValuePairsSubreportConfigurationControlTexture";
            this.keyValuePairsSubreportConfigurationControlTexture.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.keyValuePairsSubreportConfigurationControlTexture.ScrollableArea, "keyValuePairsSubreportConfigurationControlTexture.ScrollableArea");
            this.keyValuePairsSubreportConfigurationControlTexture.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageSpectrumChartConfig
            // 
            this.xtraTabPageSpectrumChartConfig.Controls.Add(this.spectrumChartSubreportConfigurationControl1);
            this.xtraTabPageSpectrumChartConfig.Name = "xtraTabPageSpectrumChartConfig";
            resources.ApplyResources(this.xtraTabPageSpectrumChartConfig, "xtraTabPageSpectrumChartConfig");
            // 
            // spectrumChartSubreportConfigurationControl1
            // 
            resources.ApplyResources(this.spectrumChartSubreportConfigurationControl1, "spectrumChartSubreportConfigurationControl1");
            this.spectrumChartSubreportConfigurationControl1.MinimumScrollSize = new System.Drawing.Size(254, 30);
            this.spectrumChartSubreportConfigurationControl1.Name = "spectrumChartSubreportConfigurationControl1";
            this.spectrumChartSubreportConfigurationControl1.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.spectrumChartSubreportConfigurationControl1.ScrollableArea, "spectrumChartSubreportConfigurationControl1.ScrollableArea");
            this.spectrumChartSubreportConfigurationControl1.ScrollableArea.Name = "ScrollableArea";
            // 
            // StandardReportConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StandardReportConfigurationForm";
            this.Load += new System.EventHandler(this.StandardReportConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).EndInit();
            this.xtraTabControlReportConfiguration.ResumeLayout(false);
            this.xtraTabPageStandardAttributes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardAttributes.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardAttributes)).EndInit();
            this.xtraTabPageCustomProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlCustomProperties.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlCustomProperties)).EndInit();
            this.xtraTabPageMeasurementInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlStandardMeasurementInfo)).EndInit();
            this.xtraTabPageColorCoordinates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlColorCoordinates.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlColorCoordinates)).EndInit();
            this.xtraTabPageTexture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlTexture.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyValuePairsSubreportConfigurationControlTexture)).EndInit();
            this.xtraTabPageSpectrumChartConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1)).EndInit();
            this.ResumeLayout(false);

		} /* InitializeComponent */
		#endregion

	} /* StandardReportConfigurationForm */
} /* Colibri.Report */
