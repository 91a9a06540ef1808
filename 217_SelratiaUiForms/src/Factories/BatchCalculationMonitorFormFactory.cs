/*
 * Builds the batch calculation monitor window. It gets a new window model from the injected model
 * factory and wraps it in a browser-hosted form through CefGlueWinFormsFactory. Only after the
 * form exists does it call Init on the model.
 */
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.BatchCalculationMonitor;
using System.Windows.Forms;

namespace Selratia.Ui.Forms.Factories
{
	public class BatchCalculationMonitorFormFactory : IBatchCalculationMonitorFormFactory
	{
		private readonly BatchCalculationMonitorWindowModelFactory batchCalculationMonitorWindowModelFactory;

		public BatchCalculationMonitorFormFactory(BatchCalculationMonitorWindowModelFactory batchCalculationMonitorWindowModelFactory)
		{
			this.batchCalculationMonitorWindowModelFactory = batchCalculationMonitorWindowModelFactory;
		}

		public Form CreateCefGlueForm()
		{
			BatchCalculationMonitorWindowModel batchCalculationMonitorWindowModel = batchCalculationMonitorWindowModelFactory.CreateWindowModel();

			Form form = CefGlueWinFormsFactory.CreateForm(batchCalculationMonitorWindowModel);

			// By this point CreateForm has started the CEF runtime and run DoInitialize on the
			// model, since doInitialize defaults to true, so Init comes after both.
			batchCalculationMonitorWindowModel.Init();
			return form;
		}
	}
}
