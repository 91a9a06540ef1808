/*
 * Opens the report designer for the dispenser label and dispenser recipe layouts and supplies
 * their built-in default layouts. Both Show methods build an AdvancedRecipeReport from the
 * caller's settings or from an embedded .repx resource stream. They then run the modal designer
 * and return the report's settings only when those settings hold a design. The Default...Settings
 * properties read the same embedded resources into new ReportSettingsImpl objects, so callers can
 * start from the stock layout without opening the designer.
 */
using System.IO;
using System.Reflection;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Reporting.Windows.Reports;

namespace Selratia.Reporting.Reports
{
    public static class AdvancedRecipeReportDesigner
    {
        /// <summary>
        /// Returns null when the designer closes with no ReportDesign on the report's settings;
        /// otherwise returns the report's settings. ShowCustomDesigner disposes
        /// saveReportTemplateForm, so one form instance serves only one call.
        /// </summary>
        public static ReportSettingsImpl ShowDispenserLabel(ISaveReportTemplateForm saveReportTemplateForm,
            ReportSettingsImpl reportSettings)
        {
            // A null reportSettings falls back to the embedded label layout; both branches bind
            // the report to the IRecipeData data source factory.
            var report = reportSettings != null
                ? new AdvancedRecipeReport(reportSettings, WinFormsDataSourceProvider.Factory<IRecipeData>())
                : new AdvancedRecipeReport(DefaultDispenserLabelDesign, WinFormsDataSourceProvider.Factory<IRecipeData>());
            report.ShowCustomDesigner(saveReportTemplateForm);
            if (report.ReportSettingsImpl.ReportDesign != null)
            {
                return report.ReportSettingsImpl;
            }

            return null;
        }

        /// <summary>
        /// Same flow as ShowDispenserLabel, except that the fallback layout is the embedded recipe
        /// resource.
        /// </summary>
        public static ReportSettingsImpl ShowDispenserRecipe(ISaveReportTemplateForm saveReportTemplateForm, ReportSettingsImpl reportSettings)
        {
            var report = reportSettings != null
                ? new AdvancedRecipeReport(reportSettings, WinFormsDataSourceProvider.Factory<IRecipeData>())
                : new AdvancedRecipeReport(DefaultDispenserRecipeDesign, WinFormsDataSourceProvider.Factory<IRecipeData>());
            report.ShowCustomDesigner(saveReportTemplateForm);
            if (report.ReportSettingsImpl.ReportDesign != null)
            {
                return report.ReportSettingsImpl;
            }

            return null;
        }

        /// <summary>
        /// Each read opens a new stream over a resource named from the AdvancedRecipeReport
        /// namespace plus the file name, so the resource must be embedded under that namespace in
        /// this assembly.
        /// </summary>
        private static Stream DefaultDispenserLabelDesign
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                return assembly.GetManifestResourceStream($"{typeof(AdvancedRecipeReport).Namespace}.DefaultDispenserLabelXml.repx");
            }
        }

        private static Stream DefaultDispenserRecipeDesign
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                return assembly.GetManifestResourceStream($"{typeof(AdvancedRecipeReport).Namespace}.DefaultDispenserRecipeXml.repx");
            }
        }

        /// <summary>
        /// Each read builds a new settings object and copies the whole embedded design into a new
        /// byte array, so changing one returned instance does not affect later reads.
        /// </summary>
        public static ReportSettingsImpl DefaultDispenserLabelSettings
        {
            get
            {
                ReportSettingsImpl settings = new ReportSettingsImpl(Domain.Constants.ReportTypeEnum.AdvancedRecipeReport);
                using (var memoryStream = new MemoryStream())
                {
                    DefaultDispenserLabelDesign.CopyTo(memoryStream);
                    settings.ReportDesign = memoryStream.ToArray();
                }

                return settings;
            }
        }

        public static ReportSettingsImpl DefaultDispenserRecipeSettings
        {
            get
            {
                ReportSettingsImpl settings = new ReportSettingsImpl(Domain.Constants.ReportTypeEnum.AdvancedRecipeReport);
                using (var memoryStream = new MemoryStream())
                {
                    DefaultDispenserRecipeDesign.CopyTo(memoryStream);
                    settings.ReportDesign = memoryStream.ToArray();
                }

                return settings;
            }
        }
    }
}
