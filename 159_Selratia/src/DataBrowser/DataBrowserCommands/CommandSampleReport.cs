/*
 * Prints or previews a report for the samples selected in a data-browser grid, through four
 * commands that differ only in where the report layout and print settings come from. Each Execute
 * reads the sample OID from every selected row, reloads that sample with Samples.GetSample and
 * merges it into one new SampleBO, which is then wrapped in a SampleImpl. The first command uses
 * the report settings carried by the sample itself, the second lets the user choose a template,
 * and the last two hand the sample to ReportCreator with user print-settings option 1 or 2. Any
 * exception is shown through FatalError and makes Execute return false.
 */
using System;
using System.ComponentModel;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Biz;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Framework;
using Selratia.Framework.Windows;
using Selratia.Reporting;
using Selratia.Reporting.Reports;
using Selratia.Ui.Message;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandSampleReport : CommandBase
	{
		private SampleBO sampleBo;

		public CommandSampleReport(string name) : base(name)
		{
		}

		public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
		{
			try
			{
				// A new SampleBO is created on every run, so samples merged by an earlier Execute
				// are not carried into this report.
				sampleBo = new SampleBO();

				foreach (int rowHandle in gridView.GetSelectedRows())
				{
					// The cast expects the grid to be bound to sample rows. Any other row type
					// throws, and the catch below reports it. The row supplies only the OID, and
					// the full sample is loaded again, so three selected rows put three samples
					// into the one SampleBO.
					SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)gridView.GetDataRow(rowHandle);
					sampleBo.Merge(Samples.GetSample(sampleRow.Sample_OID));
				}

				SampleImpl sampleImpl = new SampleImpl(sampleBo);
				// The layout comes from the sample's own report settings rather than from a
				// dialog.
				ReportSettingsImpl reportSettingsImpl = sampleImpl.ReportSettingsImpl;
				XtraReport report;

				// AdvancedStandardReport takes a list of standard-data items. StandardReport must
				// have CreateReport called before it can be previewed or printed.
				if (reportSettingsImpl.ReportType == Domain.Constants.ReportTypeEnum.AdvancedStandardReport)
				{
					report = new AdvancedStandardReport(new BindingList<Domain.Interfaces.Biz.Reporting.IStandardData> { sampleImpl }, reportSettingsImpl);
				}
				else
				{
					StandardReport standardReport = new StandardReport(sampleImpl, reportSettingsImpl);
					standardReport.CreateReport();

					report = standardReport;
				}

				// Preview takes priority over the printer dialog, and the dialog takes priority
				// over printing straight to the configured printer name.
				PrintSettings printSettingsStandardReport = UserSettings.Instance.PrintSettingsStandardReport;
				if (printSettingsStandardReport.ShowPrintPreview)
				{
					report.ShowPreviewDialog();
				}
				else
				{
					if (printSettingsStandardReport.ShowPrinterDialog)
					{
						report.PrintDialog();
					}
					else
					{
						report.Print(printSettingsStandardReport.PrinterName);
					}
				}
				// True means the report was handed to preview or print, not that a page was
				// printed.
				return true;
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
			return false;
		}
	}

	public class CommandSampleReportFromTemplate : CommandBase
	{
		private SampleBO sampleBo;

		public CommandSampleReportFromTemplate(string name) : base(name)
		{
		}

		public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
		{
			try
			{
				sampleBo = new SampleBO();

				foreach (int rowHandle in gridView.GetSelectedRows())
				{
					SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)gridView.GetDataRow(rowHandle);
					sampleBo.Merge(Samples.GetSample(sampleRow.Sample_OID));
				}
				SampleImpl sampleImpl = new SampleImpl(sampleBo);

				// The picker is limited to standard and advanced standard templates, because both
				// branches below build one of those two report kinds.
				SelectionForms.ReportSettingsSelectionForm form = new SelectionForms.ReportSettingsSelectionForm();
				form.BrowseAdvancedJobReportTemplate = false;
				form.BrowseJobReportTemplate = false;
				form.BrowseStandardReportTemplate = true;
				form.BrowseAdvancedStandardReportTemplate = true;
				form.BrowseRecipeReportTemplate = false;
				form.BrowseAdvancedRecipeReportTemplate = false;
				// A cancelled dialog or an empty selection skips output but still reaches return
				// true. Only the first chosen settings row is used.
				if (form.ShowDialog().Equals(DialogResult.OK) && form.ReportSettingsRows != null && form.ReportSettingsRows.Length > 0)
				{
					ReportSettingsDS.ReportSettingsRow reportSettingsRow = form.ReportSettingsRows[0];
					XtraReport report;
					// ReportType is stored as an int, so any value other than StandardReport
					// produces an advanced report.
					if (reportSettingsRow.ReportType == (int)Domain.Constants.ReportTypeEnum.StandardReport)
					{
						StandardReportSettingsImpl settings = new StandardReportSettingsImpl(form.ReportSettingsRows[0]);
						StandardReport standardReport = new StandardReport(sampleImpl, settings);
						standardReport.CreateReport();
						report = standardReport;
					}
					else
					{
						report = new AdvancedStandardReport(new BindingList<Domain.Interfaces.Biz.Reporting.IStandardData> { sampleImpl }, new ReportSettingsImpl(reportSettingsRow));
					}

					PrintSettings printSettingsStandardReport = UserSettings.Instance.PrintSettingsStandardReport;
					if (printSettingsStandardReport.ShowPrintPreview)
					{
						report.ShowPreviewDialog();
					}
					else
					{
						if (printSettingsStandardReport.ShowPrinterDialog)
						{
							report.PrintDialog();
						}
						else
						{
							report.Print(printSettingsStandardReport.PrinterName);
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
			return false;
		}
	}

	public class CommandSampleReportUser1 : CommandBase
	{
		private SampleBO sampleBo;

		public CommandSampleReportUser1(string name) : base(name)
		{
		}

		public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
		{
			try
			{
				sampleBo = new SampleBO();

				foreach (int rowHandle in gridView.GetSelectedRows())
				{
					SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)gridView.GetDataRow(rowHandle);
					sampleBo.Merge(Samples.GetSample(sampleRow.Sample_OID));
				}

				// ReportCreator decides the layout and output from print-settings option 1, which
				// is read through the current connection string.
				ReportCreator.CreateReport(new SampleImpl(sampleBo), UserSettings.Instance.GetPrintSettingsStandardReportOption1(SelratiaPersistenceManager.Instance.ConnectionString));
				return true;
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
			return false;
		}
	}

	public class CommandSampleReportUser2 : CommandBase
	{
		private SampleBO sampleBo;

		public CommandSampleReportUser2(string name) : base(name)
		{
		}

		public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
		{
			try
			{
				sampleBo = new SampleBO();

				foreach (int rowHandle in gridView.GetSelectedRows())
				{
					SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)gridView.GetDataRow(rowHandle);
					sampleBo.Merge(Samples.GetSample(sampleRow.Sample_OID));
				}

				// This is the same as the option 1 command, but it reads print-settings option 2.
				ReportCreator.CreateReport(new SampleImpl(sampleBo), UserSettings.Instance.GetPrintSettingsStandardReportOption2(SelratiaPersistenceManager.Instance.ConnectionString));
				return true;
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
			return false;
		}
	}
}
