using Selratia.Biz.Interfaces;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using System;
using System.Windows.Forms;

namespace Selratia.Reporting.Reports
{
    public static class AdvancedReportExtensions
    {
        /// <summary>
        /// Showing designer for Colibri reports
        /// </summary>
        /// <param name="advancedReport">advanced colibri report (object that we want to show in designer)</param>
        /// <param name="saveReportTemplateForm">save report template form</param>
        public static void ShowCustomDesigner(this AdvancedReport advancedReport, ISaveReportTemplateForm saveReportTemplateForm)
        {
            // The handler factory is registered before OpenReport so that it is in place when the
            // design panel for this report loads.
            XRDesignForm designForm = new XRDesignForm();
            designForm.AddCommandHandlerToAllPanels(panel => new SaveCommandHandler(panel, advancedReport.ReportSettingsImpl, saveReportTemplateForm));

            designForm.OpenReport(advancedReport);
            var panel = designForm.ActiveDesignPanel;
            // ShowDialog blocks until the designer closes. Afterwards the report is closed on the
            // panel and the save form is disposed, so the form cannot be reused after this call.
            designForm.ShowDialog();
            panel.CloseReport();
            saveReportTemplateForm.Dispose();
        }

        /// <summary>
        /// Adding custom command handler to design panel
        /// </summary>
        /// <param name="form">design form (it's used to link form loading event with adding command handler)</param>
        /// <param name="createHandler">function that is called to create an appropriate command handler for a panel</param>
        public static void AddCommandHandlerToAllPanels(this XRDesignForm form, Func<XRDesignPanel, ICommandHandler> createHandler)
        {
            // Subscribing to DesignPanelLoaded gives each panel that loads in this form its own
            // handler from createHandler.
            form.DesignMdiController.DesignPanelLoaded += (sender, _) =>
            {
                XRDesignPanel panel = (XRDesignPanel)sender;
                panel.AddCommandHandler(createHandler(panel));
            };
        }
    }
}
