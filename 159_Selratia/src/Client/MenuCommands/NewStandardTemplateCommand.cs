/*
 * Opens a new standard template in the standard editor, for users who hold StandardTemplateW.
 * Execute clones the default standard from ColibriBusinessObjectFactory, sets the clone to
 * Development status and the StandardTemplate sample type, and hands it to a StandardDefForm that
 * forces a target folder choice. Init reads the same permission to set IsVisible.
 */
using System;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;
using Selratia.Biz.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Factory;
using System.Security.Claims;

namespace Selratia.Client.MenuCommands
{
	public class NewStandardTemplateCommand : AbstractCommand
	{
		/// <summary>
		/// Stays null when ServiceLocator.ObjectFactory is null at type initialisation, and Init
		/// guards its Debug call for that case.
		/// </summary>
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();

		public NewStandardTemplateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key ) : base( state , key )
		{
		}

		public override void Init()
		{
			// ObjectFactory itself is dereferenced without a null check, so it must be set before
			// Init runs.
			this.IsVisible = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission( Permissions.Permission.StandardTemplateW );
			if ( Log != null )
			Log.Debug( "NewStandardTemplateCommand.IsVisible = " + this.IsVisible.ToString() );
		}

		/// <summary>
		/// Empty body; the args overload below does the work.
		/// </summary>
		public override void Execute( ControllerBase controller , BackgroundWorker worker )
		{
		}

		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args, bool showInTaskbar = false )
		{
			// The principal is read again at call time, so this check does not depend on
			// IsVisible.
			if (!Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission( Permissions.Permission.StandardTemplateW))
			{
				// Exit
				return;
			}

			try
			{
				var standardUi = new StandardDefForm();
				standardUi.ForceSelectTargetFolder = TRI_STATE_BOOL.TRUE;

				// Status is set on the ISample directly, with no SampleImpl cast, unlike the clone
				// in NewStandardFromTemplateCommand.
				var standard = ( ( ISample ) ColibriBusinessObjectFactory.GetDefaultStandard() ).Clone( false , true , false , false, false );
				standard.Status = SampleLifeCycleStatus.Development;
				// StandardTemplate is what sets this command's result apart from the Standard type
				// set by NewStandardFromTemplateCommand.
				standard.SampleType = Domain.Constants.SAMPLE_TYPE.StandardTemplate;
				// The IStandard cast throws InvalidCastException if the clone does not implement
				// it, and the catch reports it.
				standardUi.StandardData = new StandardData( ( IStandard ) standard );

				if (showInTaskbar) standardUi.ShowInTaskbar = true; 
				standardUi.Show();
			}
			catch
			(Exception ex)
			{
				// Error Message box is shown
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError( ex );
			}
		}
	}
}
