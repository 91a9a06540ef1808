/*
 * Shows one set of spectra on two tabs: a shade preview and a spectrum chart. Most setters are
 * write-only and pass the same spectrum to both child views, so the two tabs show the same
 * standard, physical sample and predicted data. Backing spectra go only to the preview, and
 * reflectance mode goes only to the chart. UpdateView and the ISupportInitialize members forward
 * to the preview first and then the chart, letting a host refresh both views or group property
 * changes between BeginInit and EndInit.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Selratia.Domain.Interfaces.Computation;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using NPlot.Windows;

namespace Selratia.Controls.UI
{
    public class CombiShadeView : XtraUserControl, ISupportInitialize
    {
        private DevExpress.XtraTab.XtraTabControl tabControlCombiShade;
        private DevExpress.XtraTab.XtraTabPage tabPageShadePreview;
        private ShadePreview shadePreview;
        private SpectrumChart spectrumChart;
        private DevExpress.XtraTab.XtraTabPage tabPageSpectra;

        public CombiShadeView()
        {
            InitializeComponent();
            
            // Runs once after the children exist. The chart is configured to draw even without
            // spectra, so both tabs render before any data is assigned.
            UpdateView();
        }

        /// <summary>
        /// The image comes only from the spectrum chart; the shade preview tab is not captured.
        /// </summary>
        public Bitmap GetSpectrumImage()
        {
            return spectrumChart.GetImage();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReflectance
        {
            // Only the chart uses this flag; the shade preview gets no reflectance setting.
            set { spectrumChart.IsReflectance = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverWhiteSpectrum BackingWhite
        {
            // The backing spectra go only to the shade preview; the chart never receives them.
            set { shadePreview.BackingWhite = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverBlackSpectrum BackingBlack
        {
            set { shadePreview.BackingBlack = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverWhiteSpectrum OverWhiteSpectraStandard
        {
            // The same instance is handed to both views. The four setters below follow the same
            // pattern.
            set { spectrumChart.OverWhiteSpectraStandard = value; shadePreview.OverWhiteSpectraStandard = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverBlackSpectrum OverBlackSpectraStandard
        {
            set { spectrumChart.OverBlackSpectraStandard = value; shadePreview.OverBlackSpectraStandard = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverWhiteSpectrum OverWhiteSpectraPhysicalSample
        {
            set { spectrumChart.OverWhiteSpectraPhysicalSample = value; shadePreview.OverWhiteSpectraPhysicalSample = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverBlackSpectrum OverBlackSpectraPhysicalSample
        {
            set { spectrumChart.OverBlackSpectraPhysicalSample = value; shadePreview.OverBlackSpectraPhysicalSample = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverWhiteSpectrum OverWhiteSpectraPredicted
        {
            set { spectrumChart.OverWhiteSpectraPredicted = value; shadePreview.OverWhiteSpectraPredicted = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOverBlackSpectrum OverBlackSpectraPredicted
        {
            set { spectrumChart.OverBlackSpectraPredicted = value; shadePreview.OverBlackSpectraPredicted = value; }
        }

        /// <summary>
        /// The preview refreshes before the chart. Call this after assigning spectra so both tabs
        /// reflect the new data.
        /// </summary>
        public void UpdateView()
        {
            shadePreview.UpdateView();
            spectrumChart.UpdateView();
        }

        #region Initialization

        /// <summary>
        /// Forwarded so that a host's batch initialisation reaches both child views, which
        /// implement ISupportInitialize themselves.
        /// </summary>
        public void BeginInit()
        {
            shadePreview.BeginInit();
            spectrumChart.BeginInit();
        }

        public void EndInit()
        {
            shadePreview.EndInit();
            spectrumChart.EndInit();
        }

        #endregion

        /// <summary>
        /// The chart's x range is fixed at 400 to 700. All four y limits start at zero, and the
        /// legend, title and coordinate display are off.
        /// </summary>
        private void InitializeComponent()
        {
            var resources =
                new System.ComponentModel.ComponentResourceManager(typeof (Selratia.Controls.UI.CombiShadeView));
            this.tabControlCombiShade = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageShadePreview = new DevExpress.XtraTab.XtraTabPage();
            this.shadePreview = new Selratia.Controls.UI.ShadePreview();
            this.tabPageSpectra = new DevExpress.XtraTab.XtraTabPage();
            this.spectrumChart = new Selratia.Controls.UI.SpectrumChart();
            ((System.ComponentModel.ISupportInitialize) (this.tabControlCombiShade)).BeginInit();
            this.tabControlCombiShade.SuspendLayout();
            this.tabPageShadePreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.shadePreview)).BeginInit();
            this.tabPageSpectra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.spectrumChart)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlCombiShade
            // 
            resources.ApplyResources(this.tabControlCombiShade, "tabControlCombiShade");
            this.tabControlCombiShade.Name = "tabControlCombiShade";
            this.tabControlCombiShade.SelectedTabPage = this.tabPageShadePreview;
            this.tabControlCombiShade.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageShadePreview,
            this.tabPageSpectra});
            // 
            // tabPageShadePreview
            // 
            this.tabPageShadePreview.Appearance.PageClient.BackColor = System.Drawing.Color.Silver;
            this.tabPageShadePreview.Appearance.PageClient.Options.UseBackColor = true;
            this.tabPageShadePreview.Controls.Add(this.shadePreview);
            this.tabPageShadePreview.Name = "tabPageShadePreview";
            resources.ApplyResources(this.tabPageShadePreview, "tabPageShadePreview");
            // 
            // shadePreview
            // 
            this.shadePreview.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.shadePreview.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.shadePreview, "shadePreview");
            this.shadePreview.Name = "shadePreview";
            // 
            // tabPageSpectra
            // 
            this.tabPageSpectra.Controls.Add(this.spectrumChart);
            this.tabPageSpectra.Name = "tabPageSpectra";
            resources.ApplyResources(this.tabPageSpectra, "tabPageSpectra");
            // 
            // spectrumChart
            // 
            this.spectrumChart.AutoScaleAutoGeneratedAxes = false;
            this.spectrumChart.AutoScaleTitle = false;
            this.spectrumChart.BackColor = System.Drawing.Color.Transparent;
            this.spectrumChart.DateTimeToolTip = false;
            resources.ApplyResources(this.spectrumChart, "spectrumChart");
            this.spectrumChart.Legend = null;
            this.spectrumChart.LegendZOrder = -1;
            this.spectrumChart.Name = "spectrumChart";
            this.spectrumChart.PaddingBottom = 2;
            this.spectrumChart.PaddingLeft = 2;
            this.spectrumChart.PaddingRight = 2;
            this.spectrumChart.PaddingTop = 2;
            this.spectrumChart.RightMenu = null;
            this.spectrumChart.ShowChartEvenWithoutSpectra = true;
            this.spectrumChart.ShowCoordinates = false;
            this.spectrumChart.ShowLegend = false;
            this.spectrumChart.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            this.spectrumChart.Title = "";
            this.spectrumChart.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.spectrumChart.XAxis1 = null;
            this.spectrumChart.XAxis2 = null;
            this.spectrumChart.XData = null;
            this.spectrumChart.XMax = 700D;
            this.spectrumChart.XMin = 400D;
            this.spectrumChart.YAxis1 = null;
            this.spectrumChart.YAxis2 = null;
            this.spectrumChart.YMaxLeft = 0D;
            this.spectrumChart.YMaxRight = 0D;
            this.spectrumChart.YMinLeft = 0D;
            this.spectrumChart.YMinRight = 0D;
            // 
            // CombiShadeView
            // 
            this.Controls.Add(this.tabControlCombiShade);
            this.Name = "CombiShadeView";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize) (this.tabControlCombiShade)).EndInit();
            this.tabControlCombiShade.ResumeLayout(false);
            this.tabPageShadePreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.shadePreview)).EndInit();
            this.tabPageSpectra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.spectrumChart)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
