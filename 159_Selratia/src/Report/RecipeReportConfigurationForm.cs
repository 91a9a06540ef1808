/*
 * Configuration form for recipe reports. It holds one RecipeReportSettingsImpl and exposes it
 * through ReportImpl. On Load it hands that object, with its image and spectrum-chart settings, to
 * the image and spectrum-chart tab controls.
 */
using System;
using System.ComponentModel;
using Selratia.BusinessObject;

namespace Selratia.Report
{
    public partial class RecipeReportConfigurationForm : ReportConfigurationForm
    {
        private RecipeReportSettingsImpl recipeReportSettingsImpl;

        public RecipeReportConfigurationForm()
        {
            InitializeComponent();
            
            // Nothing assigns the field before this point, so each form starts with its own
            // default settings object.
            if (recipeReportSettingsImpl == null)
            {
                recipeReportSettingsImpl = new RecipeReportSettingsImpl();
            }
        }

        /// <summary>
        /// Runs this() first, so the default instance is built and then replaced by the caller's
        /// settings, unless those are null.
        /// </summary>
        public RecipeReportConfigurationForm(RecipeReportSettingsImpl recipeReportSettingsImpl) : this()
        {
            this.recipeReportSettingsImpl = recipeReportSettingsImpl ?? this.recipeReportSettingsImpl;
        }

        /// <summary>
        /// Returns the recipe settings typed as the base ReportImpl, so base-form code works on
        /// them. It is hidden from the designer and its serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportImpl ReportImpl
        {
            get
            {
                return recipeReportSettingsImpl;
            }
        }

        #region Form event handlers
        
        private void RecipeReportConfigurationForm_Load(object sender, EventArgs e)
        {
            // Load runs after either constructor has finished, so these controls get the caller's
            // settings when some were passed.
            imageSubreportConfigurationControl.ReportImpl = recipeReportSettingsImpl;
            imageSubreportConfigurationControl.ImageSettingsDs = recipeReportSettingsImpl.ImageSettings;

            spectrumChartSubreportConfigurationControl1.SpectrumChartSettingsDs = recipeReportSettingsImpl.SpectrumChartSettings;
        }

        #endregion
    }
}
