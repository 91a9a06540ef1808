/*
 * A tabbed composite view that shows one colour-match job (target, standard, physical, substrate,
 * predicted and result sequence) across eight child views: shade preview, spectrum chart, spectra
 * table, CIELab chart, light booth, colorimetric data, deltas and spectrum conditions. Each
 * write-only data property fans its value out to a subset of the children and then calls
 * UpdateWarnings. UpdateWarnings shows or removes a warning icon on the spectrum-conditions tab
 * and raises HeaderChangedEvent only when that icon actually changes. The Hide flags take effect
 * on the first Load or on an explicit UpdateTabVisibility call. The selected tab index is saved to
 * UserSettings and restored in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Selratia.Controls
{
  public class ColormatchCombiShadeView : XtraUserControl, ISupportInitialize
  {
		/// <summary>
		/// These flags are read only by UpdateTabVisibility, so setting a Hide property alone does
		/// not change which tabs are shown.
		/// </summary>
		bool hideShadeView;
		bool hideSpectraView;
		bool hideSpectraTable;
		bool hideSpectrumConditions;
		bool hideLabView;
		bool hideLightbox;
		bool hideColorimetryData;
		bool hideDeltaData;

		private IContainer components;

		#region UI Events
		private XtraTabControl tabControlCombiShadeView;
		private XtraTabPage tabPageShade;
		private XtraTabPage tabPageSpectra;
		private XtraTabPage tabPageLab;
		private CIELabChartStatic cmCIELabChart;
		private ColormatchShadePreview cmShadePreview;
		private ColormatchSpectrumChart cmSpectrumChart;
		private XtraTabPage tabPageLightBooth;
		private MultiLightBoothControl cmMultiLightBoxControl;
		private XtraTabPage tabPageColorimetry;
		private ColorimetricDataControl panelColorimetricData;
		private XtraTabPage tabPageDeltas;
		private MultiDeltaGridControl multiDeltaGridControl;
		private SpectraTableControl spectraTableControl;
		private XtraTabPage tabPageSpectraTable;
		private XtraTabPage tabPageSpecCond;
		private SpectrumConditionsControl spectrumConditionsControl;
		#endregion

		/// <summary>
		/// Raised with the tab control as sender and event args whose old and new page are both the
		/// page whose header (its icon) changed.
		/// </summary>
		public event TabPageChangedEventHandler HeaderChangedEvent;

		public ColormatchCombiShadeView()
    {
      // This call must come first because every following line dereferences child controls that
      // InitializeComponent creates.
      InitializeComponent();

			spectraTableControl.SamplesAsRows = false;
			cmCIELabChart.E_Limit = 1.5;
			cmCIELabChart.Autoupdate = true;
			cmCIELabChart.E200_k = new double[] { 1, 1, 1 };
			// This delta type is later copied to the delta grid and the light booth by the Target
			// setter, so changing it here changes all three views.
			cmCIELabChart.DeltaType = DELTA_TYPE.E2000;
			cmCIELabChart.E_BorderLine = 0.9;
			cmCIELabChart.HighlightSelected = false;

			if ( DesignMode ) return;
			// Assigning the index can raise SelectedPageChanged, which writes the same index back
			// to UserSettings.
			tabControlCombiShadeView.SelectedTabPageIndex = UserSettings.Instance.TabPageIndexLeft;
		}

		/// <summary>
		/// Static, so the bitmap is created on first access and then shared by every instance of
		/// this control.
		/// </summary>
		static Bitmap warningImage;
		static Bitmap WarningImage {
			get {
				if ( warningImage == null ) { // lazy resource loading
					// The stream image is copied into a new Bitmap so that MakeTransparent can act
					// on an editable bitmap.
					warningImage = new Bitmap( Image.FromStream( Assembly.GetExecutingAssembly().GetManifestResourceStream( "Selratia.Controls.warning.png" ) ) );
					warningImage.MakeTransparent();
				}
				return warningImage;
			}
		}

		public bool WarningLevelTooHigh => spectrumConditionsControl.WarningLevelTooHigh;

		/// <summary>
		/// Load unsubscribes itself, so the Hide flags are applied only on the first Load; later
		/// flag changes need an explicit UpdateTabVisibility call.
		/// </summary>
		private void ColormatchCombiShadeView_Load( object sender, EventArgs e )
		{
			UpdateTabVisibility();
			Load -= ColormatchCombiShadeView_Load;
		}

		/// <summary>
		/// Each page is visible exactly when its matching Hide flag is false.
		/// </summary>
		public void UpdateTabVisibility()
		{
			tabPageShade.PageVisible = !hideShadeView;
			tabPageSpectra.PageVisible = !hideSpectraView;
			tabPageSpectraTable.PageVisible = !hideSpectraTable;
			tabPageSpecCond.PageVisible = !hideSpectrumConditions;
			tabPageLab.PageVisible = !hideLabView;
			tabPageLightBooth.PageVisible = !hideLightbox;
			tabPageColorimetry.PageVisible = !hideColorimetryData;
			tabPageDeltas.PageVisible = !hideDeltaData;
		}

		protected override void Dispose( bool disposing )
		{
			// Removing the handler with a new delegate works because delegate equality compares
			// the target and the method, and these match the handler attached in
			// InitializeComponent.
			if ( tabControlCombiShadeView != null )
				tabControlCombiShadeView.SelectedPageChanged -= new TabPageChangedEventHandler( this.tabControlCombiShadeView_SelectedPageChanged );

			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Public Helper

		/// <summary>
		/// Gets the colorimetric data control.
		/// </summary>
		/// <value>The colorimetric data control.</value>
		[Browsable(false)]
		public ColorimetricDataControl ColorimetricDataControl => this.panelColorimetricData;


		/// <summary>
		/// Gets the multi light booth control.
		/// </summary>
		/// <value>The multi light booth control.</value>
		[Browsable(false)]
		public MultiLightBoothControl MultiLightBoothControl => this.cmMultiLightBoxControl;

		/// <summary>
		/// Gets the multi delta grid control.
		/// </summary>
		/// <value>The multi delta grid control.</value>
		[Browsable(false)]
		public MultiDeltaGridControl MultiDeltaGridControl => this.multiDeltaGridControl;

		/// <summary>
		/// Gets the spectra table control.
		/// </summary>
		/// <value>The spectra table control.</value>
		[Browsable(false)]
		public SpectraTableControl SpectraTableControl => this.spectraTableControl;


		/// <summary>
		/// Gets the spectrum conditions control.
		/// </summary>
		/// <value>The spectrum conditions control.</value>
		[Browsable(false)]
		public SpectrumConditionsControl SpectrumConditionsControl => this.spectrumConditionsControl;


		/// <summary>
		/// Returns the Xtra tab control (CMCombiShadeView)
		/// </summary>
		/// <value>The tab control.</value>
		[Browsable(false)]
		public XtraTabControl TabControl => tabControlCombiShadeView;

		/// <summary>
		/// Gets the spectrum image.
		/// </summary>
		/// <returns>Spectrum as image</returns>
		[Browsable(false)]
		public Image GetSpectrumImage()
		{
			return cmSpectrumChart.GetImage();
		}

    /// <summary>
    /// Gets the spectrum image.
    /// </summary>
    /// <returns>Spectrum as image</returns>
    [Browsable(false)]
    public Image GetSpectrumImage(int width, int height)
    {
      return cmSpectrumChart.GetImage(width, height);
    }

    /// <summary>
    /// Returns the live chart instead of a snapshot image, so whatever the chart holds at repaint
    /// time is drawn.
    /// </summary>
    [Browsable(false)]
    public Selratia.Print.IRepaintable GetSpectrumRepaintable()
    {
      return cmSpectrumChart;
    }



    /// <summary>
    /// Gets the CIELab image.
    /// </summary>
    /// <returns>CIELab as image</returns>
    [Browsable(false)]
    public Image GetCIELabImage(int width, int height)
    {
      return cmCIELabChart.GetImage(width, height);
    }

    [Browsable(false)]
    public Selratia.Print.IRepaintable GetCIELabRepaintable()
    {
      return cmCIELabChart;
    }

    /// <summary>
    /// Gets the preview image.
    /// </summary>
    /// <returns>Preview as image</returns>
    [Browsable(false)]
    public Image GetPreviewImage(int width, int height)
    {
      return cmShadePreview.GetImage(width, height);
    }

    [Browsable(false)]
    public Selratia.Print.IRepaintable GetPreviewRepaintable()
    {
      return cmShadePreview;
    }



    /// <summary>
    /// Setting this only stores the flag; see UpdateTabVisibility.
    /// </summary>
    [DefaultValue(false)]
		public bool HideShadeView {
			get => hideShadeView;
			set => hideShadeView = value;
		}

		[DefaultValue(false)]
		public bool HideSpectraView {
			get => hideSpectraView;
			set => hideSpectraView = value;
		}

		[DefaultValue(false)]
		public bool HideSpectraTable {
			get => hideSpectraTable;
			set => hideSpectraTable = value;
		}

		[DefaultValue(false)]
		public bool HideSpectrumConditions {
			get => hideSpectrumConditions;
			set => hideSpectrumConditions = value;
		}

		[DefaultValue(false)]
		public bool HideLabView {
			get => hideLabView;
			set => hideLabView = value;
		}

		[DefaultValue(false)]
		public bool HideLightbox {
			get => hideLightbox;
			set => hideLightbox = value;
		}

		[DefaultValue(false)]
		public bool HideColorimetryData {
			get => hideColorimetryData;
			set => hideColorimetryData = value;
		}

		[DefaultValue(false)]
		public bool HideDeltaData {
			get => hideDeltaData;
			set => hideDeltaData = value;
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			cmSpectrumChart.Clear();
			cmCIELabChart.Clear();
			cmSpectrumChart.Clear();

			cmMultiLightBoxControl.Clear();
			multiDeltaGridControl.Clear();
			spectraTableControl.Clear();
			spectrumConditionsControl.Clear();

			UpdateWarnings();
		}


		/// <summary>
		/// The same collection instance is given to both the light booth and the delta grid.
		/// </summary>
		public void SetCoordCalcConditions( System.Collections.Generic.ICollection<ICoordCalcCondition> coordCalcConditions )
		{
			cmMultiLightBoxControl.SetCoordCalcConditions( coordCalcConditions );
			multiDeltaGridControl.SetCoordCalcConditions( coordCalcConditions );
		}


		[DefaultValue(2)]
		public int PrecisionColorimetry {
			// The getter reads only the light booth value, while the setter writes both controls.
			// A value set directly on the delta grid is therefore not reported here.
			get => cmMultiLightBoxControl.PrecisionColorimetry;
			set
			{
				cmMultiLightBoxControl.PrecisionColorimetry = value;
				multiDeltaGridControl.PrecisionColorimetry = value;
			}
		}


		[DefaultValue(1)]
		public int PrecisionSpectra {
			get => spectraTableControl.PrecisionSpectra;
			set
			{
				spectraTableControl.PrecisionSpectra = value;
			}
		}

    /// <summary>
    /// Write-only; it pushes the target to every child view except the colorimetric panel.
    /// </summary>
    [DefaultValue( null )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public IDependentStandard Target
    {
			set
			{
				cmSpectrumChart.Target = value;
				// The CIELab chart limit is cleared before the target is assigned as the chart's
				// Standard.
				cmCIELabChart.Limit = null;
				cmCIELabChart.Standard = value;
				cmShadePreview.Target = value;
				cmMultiLightBoxControl.Target = value;
				multiDeltaGridControl.Target = value;
				spectraTableControl.Target = value;

				spectrumConditionsControl.Target = value;

				// The CIELab chart's delta type is copied after the targets are set, so the delta
				// grid and light booth compute the same delta type as the chart.
				multiDeltaGridControl.DeltaType = cmCIELabChart.DeltaType;
				cmMultiLightBoxControl.DeltaType = cmCIELabChart.DeltaType;

				UpdateWarnings();
			}//set
		}//Target


		[DefaultValue( null )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public IDependentStandard Standard {
			set
			{
				// Unlike Target, the standard reaches only the spectrum conditions control.
				spectrumConditionsControl.Standard = value;
				UpdateWarnings();
			}
		}//Standard



		[DefaultValue( null )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public ISample Physical
    {
      set
      {
				cmSpectrumChart.Physical = value;
				cmCIELabChart.Physical = value;
				cmShadePreview.Physical = value;
				cmMultiLightBoxControl.Physical = value;
				multiDeltaGridControl.Physical = value;
				spectraTableControl.Physical = value;
				spectrumConditionsControl.Physical = value;

				UpdateWarnings();
			}//set
		}//Physical

		/// <summary>
		/// Example: when the warning flag turns true while the tab has no image, the cached bitmap
		/// is set and the event fires. On a second call with the flag still true, the same cached
		/// instance matches, so nothing fires. The reference comparison depends on WarningImage
		/// returning one shared bitmap.
		/// </summary>
		void UpdateWarnings()
		{
			Image image = null;
			if ( spectrumConditionsControl.WarningLevelTooHigh )
				image = WarningImage;
			if ( tabPageSpecCond.Image != image ) {
				tabPageSpecCond.Image = image;
				FireHeaderChangedEvent( tabPageSpecCond );
			}
		}

		void FireHeaderChangedEvent( XtraTabPage xtraTabPage )
		{
			// With no subscribers, nothing is raised.
			if ( HeaderChangedEvent != null )
				HeaderChangedEvent( tabControlCombiShadeView, new TabPageChangingEventArgs( xtraTabPage, xtraTabPage ));
		}

    [DefaultValue( null )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public ISample Substrate
    {
      set
      {
				// The substrate is not passed to the CIELab chart or the spectra table.
				cmSpectrumChart.Substrate = value;
				cmShadePreview.Substrate = value;
				cmMultiLightBoxControl.Substrate = value;
				multiDeltaGridControl.Substrate = value;
				spectrumConditionsControl.Substrate = value;

				UpdateWarnings();
			}//set
		}//Substrate

    [DefaultValue( null )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public ISample Predicted
    {
			set
			{
				cmSpectrumChart.Predicted = value;
				cmCIELabChart.Predicted = value;
				cmShadePreview.Predicted = value;
				cmMultiLightBoxControl.Predicted = value;
				multiDeltaGridControl.Predicted = value;
				spectraTableControl.Predicted = value;
				spectrumConditionsControl.Predicted = value;
				UpdateWarnings();
			}//set
    }//Predicted

    [DefaultValue( null )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public IResultSequence ResultSequence
    {
      set
      {
				// Only the spectrum chart and the shade preview receive the result sequence.
				cmSpectrumChart.ResultSequence = value;
				cmShadePreview.ResultSequence = value;
				UpdateWarnings();
			}
		}//ResultSequence
		#endregion

		private void tabControlCombiShadeView_SelectedPageChanged( object sender, TabPageChangedEventArgs e )
		{
			// Persists the chosen tab so the next instance's constructor reopens it.
			UserSettings.Instance.TabPageIndexLeft = tabControlCombiShadeView.SelectedTabPageIndex;
		}

		public void SetKValues( double k1, double k2, double k3 )
		{
			// The K factors reach only the delta grid; the CIELab chart keeps the E200_k values
			// set in the constructor.
			multiDeltaGridControl.K1 = k1;
			multiDeltaGridControl.K2 = k2;
			multiDeltaGridControl.K3 = k3;
		}


		/// <summary>
		/// Hidden from designer serialization, so the value is never written into a form's
		/// generated code.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool ShowSpecialLchValues {
			get => multiDeltaGridControl.ShowSpecialLchValues;
			set => multiDeltaGridControl.ShowSpecialLchValues = value;
		}


		/// <summary>
		/// Every child is put into BeginInit or SuspendLayout before it is configured and is
		/// released in the closing block. The AddRange call fixes the tab order that the saved
		/// TabPageIndexLeft refers to.
		/// </summary>
		void InitializeComponent() {
			var resources = new System.ComponentModel.ComponentResourceManager(typeof (ColormatchCombiShadeView));
			tabControlCombiShadeView = new XtraTabControl();
			tabPageShade = new XtraTabPage();
			cmShadePreview = new ColormatchShadePreview();
			tabPageSpectra = new XtraTabPage();
			cmSpectrumChart = new ColormatchSpectrumChart();
			tabPageSpectraTable = new XtraTabPage();
			spectraTableControl = new SpectraTableControl();
			tabPageLab = new XtraTabPage();
			cmCIELabChart = new CIELabChartStatic();
			tabPageLightBooth = new XtraTabPage();
			cmMultiLightBoxControl = new MultiLightBoothControl();
			tabPageColorimetry = new XtraTabPage();
			panelColorimetricData = new ColorimetricDataControl();
			tabPageDeltas = new XtraTabPage();
			multiDeltaGridControl = new MultiDeltaGridControl();
			tabPageSpecCond = new XtraTabPage();
			spectrumConditionsControl = new SpectrumConditionsControl();

			((ISupportInitialize)tabControlCombiShadeView).BeginInit();
			tabControlCombiShadeView.SuspendLayout();
			tabPageShade.SuspendLayout();
			((ISupportInitialize)cmShadePreview).BeginInit();
			tabPageSpectra.SuspendLayout();
			((ISupportInitialize)cmSpectrumChart).BeginInit();
			tabPageSpectraTable.SuspendLayout();
			((ISupportInitialize)spectraTableControl).BeginInit();
			tabPageLab.SuspendLayout();
			((ISupportInitialize)cmCIELabChart).BeginInit();
			tabPageLightBooth.SuspendLayout();
			((ISupportInitialize)cmMultiLightBoxControl).BeginInit();
			tabPageColorimetry.SuspendLayout();
			((ISupportInitialize)panelColorimetricData).BeginInit();
			tabPageDeltas.SuspendLayout();
			((ISupportInitialize)multiDeltaGridControl).BeginInit();
			tabPageSpecCond.SuspendLayout();
			((ISupportInitialize)spectrumConditionsControl).BeginInit();
			SuspendLayout();
			// 
			// tabControlCombiShadeView
			// 
			resources.ApplyResources(tabControlCombiShadeView, "tabControlCombiShadeView");
			tabControlCombiShadeView.Name = "tabControlCombiShadeView";
			tabControlCombiShadeView.SelectedTabPage = tabPageShade;
			tabControlCombiShadeView.TabPages.AddRange(new XtraTabPage[] { tabPageShade, tabPageSpectra, tabPageSpectraTable, tabPageLab, tabPageLightBooth, tabPageColorimetry, tabPageDeltas, tabPageSpecCond });
			tabControlCombiShadeView.SelectedPageChanged += tabControlCombiShadeView_SelectedPageChanged;
			// 
			// tabPageShade
			// 
			tabPageShade.Controls.Add(cmShadePreview);
			tabPageShade.Name = "tabPageShade";
			resources.ApplyResources(tabPageShade, "tabPageShade");
			// 
			// cmShadePreview
			// 
			resources.ApplyResources(cmShadePreview, "cmShadePreview");
			cmShadePreview.Name = "cmShadePreview";
			// 
			// tabPageSpectra
			// 
			tabPageSpectra.Controls.Add(cmSpectrumChart);
			tabPageSpectra.Name = "tabPageSpectra";
			resources.ApplyResources(tabPageSpectra, "tabPageSpectra");
			// 
			// cmSpectrumChart
			// 
			resources.ApplyResources(cmSpectrumChart, "cmSpectrumChart");
			cmSpectrumChart.Name = "cmSpectrumChart";
			// 
			// tabPageSpectraTable
			// 
			tabPageSpectraTable.Controls.Add(spectraTableControl);
			tabPageSpectraTable.Name = "tabPageSpectraTable";
			resources.ApplyResources(tabPageSpectraTable, "tabPageSpectraTable");
			// 
			// spectraTableControl
			// 
			resources.ApplyResources(spectraTableControl, "spectraTableControl");
			spectraTableControl.Name = "spectraTableControl";
			spectraTableControl.PrecisionSpectra = 1;
			// 
			// tabPageLab
			// 
			tabPageLab.Controls.Add(cmCIELabChart);
			tabPageLab.Name = "tabPageLab";
			resources.ApplyResources(tabPageLab, "tabPageLab");
			// 
			// cmCIELabChart
			// 
			resources.ApplyResources(cmCIELabChart, "cmCIELabChart");
			cmCIELabChart.Name = "cmCIELabChart";
			cmCIELabChart.ShowMultiColor = true;
			// 
			// tabPageLightBooth
			// 
			tabPageLightBooth.Controls.Add(cmMultiLightBoxControl);
			tabPageLightBooth.Name = "tabPageLightBooth";
			resources.ApplyResources(tabPageLightBooth, "tabPageLightBooth");
			cmMultiLightBoxControl.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(cmMultiLightBoxControl, "cmMultiLightBoxControl");
			cmMultiLightBoxControl.Name = "cmMultiLightBoxControl";
			cmMultiLightBoxControl.NumberOfLightBoots = 3;
			// 
			// tabPageColorimetry
			// 
			tabPageColorimetry.Controls.Add(panelColorimetricData);
			tabPageColorimetry.Name = "tabPageColorimetry";
			resources.ApplyResources(tabPageColorimetry, "tabPageColorimetry");
			// 
			// panelColorimetricData
			// 
			resources.ApplyResources(panelColorimetricData, "panelColorimetricData");
			panelColorimetricData.Name = "panelColorimetricData";
			// 
			// tabPageDeltas
			// 
			tabPageDeltas.Controls.Add(multiDeltaGridControl);
			tabPageDeltas.Name = "tabPageDeltas";
			resources.ApplyResources(tabPageDeltas, "tabPageDeltas");
			// 
			// multiDeltaGridControl
			// 
			multiDeltaGridControl.DeltaType = DELTA_TYPE.E2000;
			resources.ApplyResources(multiDeltaGridControl, "multiDeltaGridControl");
			multiDeltaGridControl.Name = "multiDeltaGridControl";
			multiDeltaGridControl.PrecisionColorimetry = 0;
			// 
			// tabPageSpecCond
			// 
			tabPageSpecCond.Controls.Add(spectrumConditionsControl);
			tabPageSpecCond.Name = "tabPageSpecCond";
			resources.ApplyResources(tabPageSpecCond, "tabPageSpecCond");
			// 
			// spectrumConditionsControl
			// 
			resources.ApplyResources(spectrumConditionsControl, "spectrumConditionsControl");
			spectrumConditionsControl.Name = "spectrumConditionsControl";
			spectrumConditionsControl.PhysicalCaption = null;
			spectrumConditionsControl.PredictedCaption = null;
			spectrumConditionsControl.StandardCaption = null;
			spectrumConditionsControl.TargetCaption = null;
			// 
			// ColormatchCombiShadeView
			// 
			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(tabControlCombiShadeView);
			Name = "ColormatchCombiShadeView";
			resources.ApplyResources(this, "$this");
			Load += ColormatchCombiShadeView_Load;
			((ISupportInitialize)tabControlCombiShadeView).EndInit();
			tabControlCombiShadeView.ResumeLayout(false);
			tabPageShade.ResumeLayout(false);
			((ISupportInitialize)cmShadePreview).EndInit();
			tabPageSpectra.ResumeLayout(false);
			((ISupportInitialize)cmSpectrumChart).EndInit();
			tabPageSpectraTable.ResumeLayout(false);
			((ISupportInitialize)spectraTableControl).EndInit();
			tabPageLab.ResumeLayout(false);
			((ISupportInitialize)cmCIELabChart).EndInit();
			tabPageLightBooth.ResumeLayout(false);
			((ISupportInitialize)cmMultiLightBoxControl).EndInit();
			tabPageColorimetry.ResumeLayout(false);
			((ISupportInitialize)panelColorimetricData).EndInit();
			tabPageDeltas.ResumeLayout(false);
			((ISupportInitialize)multiDeltaGridControl).EndInit();
			tabPageSpecCond.ResumeLayout(false);
			((ISupportInitialize)spectrumConditionsControl).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Forwards to seven child views; the tab control and the spectrum conditions control are
		/// not included.
		/// </summary>
		public void BeginInit()
    {
			cmCIELabChart.BeginInit();
			cmShadePreview.BeginInit();
			cmSpectrumChart.BeginInit();
			spectraTableControl.BeginInit();
			cmMultiLightBoxControl.BeginInit();
			multiDeltaGridControl.BeginInit();
			panelColorimetricData.BeginInit();
		}

		/// <summary>
		/// Ends initialization of the same seven children, in the same order as BeginInit.
		/// </summary>
		public void EndInit()
    {
			cmCIELabChart.EndInit();
			cmShadePreview.EndInit();
			cmSpectrumChart.EndInit();
			spectraTableControl.EndInit();
			cmMultiLightBoxControl.EndInit();
			multiDeltaGridControl.EndInit();
			panelColorimetricData.EndInit();
		}
  }//ColormatchCombiShadeView
}
