using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Client.MenuCommands
{
	///<summary>
	/// MenuItemCommand for InstrumentDataTransferTools
	/// </summary>
	public class InstrumentDataTransferToolsCommand : AbstractCommand
	{
        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public InstrumentDataTransferToolsCommand() : this(null, null)
        {
        }

        /// <summary>
        /// The state and key are passed unchanged to the base command.
        /// </summary>
        public InstrumentDataTransferToolsCommand(State state, string key) : base(state, key)          
		{}

		public override void Init()
		{
            // Always visible; this command performs no permission check.
            IsVisible = true;
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
			try
			{
                // The window comes from the registered main form factory.
                var form = ServiceLocator.ObjectFactory.Create<IClassicMainFormFactory>().CreateInstrumentDataTransferWindow();
                ArrangeForm(form);
            }
            catch (Exception e)
			{
				// Errors from creating or showing the window are reported instead of propagating
				// to the menu.
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

        private static void ArrangeForm(Form form)
        {
            // The size is applied before Show, so the form opens already at its stored size.
            SizeAdjuster.SetSizeAccordingToFormKeeper(form);
            form.Show();
        }
    }
}
