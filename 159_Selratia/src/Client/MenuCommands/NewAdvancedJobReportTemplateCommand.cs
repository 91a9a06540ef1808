/*
 * Menu command that opens the report designer on a new advanced job report template. It needs both
 * the ReportTemplateEdit and AdvancedJobReport permissions, checked for visibility in Init and
 * again at the start of Execute. Execute builds an AdvancedJobReport, seeds six hidden boolean
 * trend parameters when the report defines none, and names it from the current UTC time. It then
 * opens the custom designer with a SaveReportTemplateForm; exceptions go to the fatal-error
 * message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Reporting.Reports;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraReports.Parameters;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using Selratia.Biz.Interfaces;

namespace Selratia.Client.MenuCommands
{
    public class NewAdvancedJobReportTemplateCommand : AbstractCommand
    {
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public NewAdvancedJobReportTemplateCommand(State state, string key) : base(state, key)
        { }

        public override void Init()
        {
            // Visible only when both permissions hold; && skips the second lookup when the first
            // is false.
            this.IsVisible = this.HasReportTemplateEditPermission()  && this.HasAdvancedJobReportPermission();
            Log?.Debug($"NewAdvancedJobReportTemplateCommand.IsVisible = {this.IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        { }

        public void Execute(TaskArgumentsHolder args)
        {
            // Either missing permission ends the call silently, before any report is built.
            if (!this.HasReportTemplateEditPermission() || !this.HasAdvancedJobReportPermission())
            {
                return;
            }

            try
            {
                var advancedJobReport = new AdvancedJobReport();
                // Parameters are added only when the new report has none, so a report that already
                // defines parameters keeps them and receives none of the six below.
                if (advancedJobReport.Parameters.Count == 0)
                    AddParameters(advancedJobReport);
                // The invariant culture prints the time as MM/dd/yyyy HH:mm:ss. Stripping every
                // non-digit leaves 14 digits in month, day, year, hour, minute, second order, so
                // names made within the same second are equal.
                advancedJobReport.Name = "JobReport_" + Regex.Replace(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture), "[^0-9]", "");                
                advancedJobReport.ShowCustomDesigner(new DataBrowser.SelectionForms.SaveReportTemplateForm());
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }

        }

        /// <summary>
        /// Adds six boolean parameters, all hidden from the parameters panel and defaulting to
        /// true, whose descriptions name trend options: line, dots, tolerances, borderline,
        /// pass/failed colour and tolerance fill. The param variable is reassigned to a new
        /// Parameter before each Add, so every entry is a separate object.
        /// </summary>
        private void AddParameters(AdvancedJobReport report)
        {
            var param = new Parameter();
            param.Name = "TrendLine";
            param.Description = "Trend: Line";
            param.Type = typeof(bool);
            param.Visible = false;
            param.Value = true;
            report.Parameters.Add(param);
            
            param = new Parameter();
            param.Name = "TrendDots";
            param.Description = "Trend: Dots";
            param.Type = typeof(bool);
            param.Visible = false;
            param.Value = true;
            report.Parameters.Add(param);

            param = new Parameter();
            param.Name = "TrendShowTolerances";
            param.Description = "Trend: Show Tolerances";
            param.Type = typeof(bool);
            param.Visible = false;
            param.Value = true;
            report.Parameters.Add(param);

            param = new Parameter();
            param.Name = "TrendShowBorderline";
            param.Description = "Trend: Show Borderline";
            param.Type = typeof(bool);
            param.Visible = false;
            param.Value = true;
            report.Parameters.Add(param);

            param = new Parameter();
            param.Name = "TrendMarkDots";
            param.Description = "Trend: Show Passe/Failed Color";
            param.Type = typeof(bool);
            param.Visible = false;
            param.Value = true;
            report.Parameters.Add(param);

            param = new Parameter();
            param.Name = "TrendFillTolerances";
            param.Description = "Trend: Fill Tolerances";
            param.Type = typeof(bool);
            param.Visible = false;
            param.Value = true;
            report.Parameters.Add(param);
        }

        /// <summary>
        /// Resolves IUserState on every call with no cached result, so Init and Execute each query
        /// the principal afresh.
        /// </summary>
        private bool HasReportTemplateEditPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.ReportTemplateEdit);
        }

        private bool HasAdvancedJobReportPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.AdvancedJobReport);
        }

    }
}
