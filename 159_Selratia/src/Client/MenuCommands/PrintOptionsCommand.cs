/*
 * Opens PrintOptionsForm modeless, and the command checks no permission. Init sets IsVisible to
 * true on every call and logs this when a logger exists. Execute shows the form with the optional
 * taskbar flag and reports any exception through MessageBoxHelper.FatalError.
 */
using System;
using Selratia.Framework;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Client.UI;
using Selratia.Biz.Interfaces;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Ui.Message.Windows;
using Selratia.DataLayer;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// PrintOptionsCommand: 
	/// </summary>
	public class PrintOptionsCommand : AbstractCommand
	{
		/// <summary>
		/// Named log here rather than Log; it is null when ObjectFactory was null at type
		/// initialisation, which is why Init checks it.
		/// </summary>
		static readonly Framework.Interfaces.IColibriLogger log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		///<summary>
		/// Constructor
		///</summary>
		///<param name="state"></param>
		///<param name="key"></param>
		public PrintOptionsCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{
		}
		#region Methods
		public override void Init()
		{
			// Fixed at true: unlike the other commands, no principal or permission is consulted.
			this.IsVisible = true;
			if ( log != null )
				log.Debug( "PrintOptionsCommand.IsVisible = " + this.IsVisible.ToString() );
		}
		/// <summary>
		/// Empty body; the args overload opens the form.
		/// </summary>
		public override void Execute
			(
			ControllerBase controller ,
			BackgroundWorker worker
			)
		{}

		/// <summary>
		/// args is not read; the only input that changes behaviour is showInTaskbar.
		/// </summary>
		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args, bool showInTaskbar = false )
		{
			try
			{
				var printOptionsForm = new Selratia.Client.UI.PrintOptionsForm();

				// Only true changes ShowInTaskbar; false leaves the form's default.
				if (showInTaskbar) printOptionsForm.ShowInTaskbar = true; 

				printOptionsForm.Show();

			}
			catch
			(Exception ex)
			{
				// Error Message box is shown
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError( ex );
			}

		}

		#endregion //Methods
	}
}
