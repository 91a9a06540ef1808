/*
 * Builds a new standard from a sample chosen in CatalogShadeSelectionForm. Execute first shows
 * that form modally over an empty SampleBO. Only when the form leaves at least one Sample row in
 * that SampleBO does Execute clone the sample, mark the copy as a Standard in Development status
 * and open it in a StandardDefForm that forces a target folder choice. Init and Execute share one
 * permission test.
 */
using System;
using Selratia.DataBrowser.SelectionForms;
using Selratia.BusinessObject;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// NewStandardFromTemplateCommand:
	/// </summary>
	public class NewStandardFromTemplateCommand : AbstractCommand
	{
		// Colibri Logger instance. If not debugging, just keep it this way.
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		///<summary>
		/// Constructor
		///</summary>
		///<param name="state"></param>
		///<param name="key"></param>
		public NewStandardFromTemplateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{
		}

		#region Methods

		/// <summary>
		/// Requires ServiceLocator.ObjectFactory to be set, because it is dereferenced without a
		/// null check.
		/// </summary>
		public override void Init()
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.NewMasterstandardFromTemplateAllowed );

			if ( Log != null )
				Log.Debug( "NewStandardFromTemplateCommand.IsVisible = " + this.IsVisible.ToString() );
		}

		/// <summary>
		/// Empty body; the args overload below does the work.
		/// </summary>
		public override void Execute
			(
			ControllerBase controller ,
			BackgroundWorker worker
			)
		{}

		/// <summary>
		/// Execute checks NewMasterstandardFromTemplateAllowed, which is the same permission as the one
		/// Init tests.
		/// </summary>
		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args, bool showInTaskbar = false )
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			if ( !userprincipal.HasColibriPermission( Permissions.Permission.NewMasterstandardFromTemplateAllowed ) )
			{
				// Exit
				return;
			}

			try
			{
				// The editor is created before the selection form opens; when nothing is selected,
				// it is never shown.
				var standardUi = new StandardDefForm();
				standardUi.ForceSelectTargetFolder = Domain.Constants.TRI_STATE_BOOL.TRUE;

				var selectionForm = new CatalogShadeSelectionForm();
				// The selection form fills this SampleBO, and its Sample row count afterwards is
				// how Execute learns whether anything was chosen.
				selectionForm.SampleBO = new SampleBO();

				if (showInTaskbar)
					selectionForm.ShowInTaskbar = true; 

				// ShowDialog blocks until the form closes, which is why the count check below can
				// read the result directly.
				selectionForm.ShowDialog();

				// Zero rows, for example when the form is closed without a choice, skip the editor
				// entirely and go straight to Dispose.
				if ( selectionForm.SampleBO.Sample.Count > 0 )
				{
					// Clone returns an ISample, and the next line casts it to SampleImpl to set
					// Status, so the clone must be that concrete type or InvalidCastException goes
					// to the catch.
					var sample = ( ( ISample ) new SampleImpl( selectionForm.SampleBO ) ).Clone( false , true , true , false , true );
					( ( SampleImpl ) sample ).Status = SampleLifeCycleStatus.Development;
					// The copy is given the Standard type, and it must also implement IStandard
					// for the StandardData wrapper on the next line.
					sample.SampleType = Domain.Constants.SAMPLE_TYPE.Standard;
					standardUi.StandardData = new StandardData( ( IStandard ) sample );

					if (showInTaskbar)
						standardUi.ShowInTaskbar = true;

					// Modeless: the editor stays open after Execute returns.
					standardUi.Show();
				}
				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// here after its SampleBO has been read.
				selectionForm.Dispose();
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
