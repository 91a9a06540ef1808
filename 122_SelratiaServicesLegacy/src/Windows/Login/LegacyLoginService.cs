/*
 * Starts the user-interface process task that suits the current UI mode, before and after login.
 * In classic or hybrid mode, after login it starts the visible main task and registers application
 * shutdown. Otherwise it starts the hidden startup task, which is also started before login. After
 * login it then asks the main controller to connect.
 */
using System.Windows.Forms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Services.Legacy.Windows.Login;

public class LegacyLoginService : ILegacyLoginService
{
	#region Fields
	/// <summary>
	/// Created once per process, so the visible main task always starts with the same id. Each
	/// hidden start gets a fresh id.
	/// </summary>
	private static readonly Guid SelratiaMainUipTaskOid = SequentialGuidCreator.NewGuid();
	private readonly IColibriLoggerSingleton log;
	#endregion Fields Complete

	// old SelratiaStartupMain
	public LegacyLoginService(Framework.DependencyInjection.IObjectFactory objectFactory)
	{
		log = objectFactory.Create<IColibriLoggerSingleton>();
	}

	#region Methods
	/// <summary>
	/// Does nothing in classic or hybrid mode; the visible task is started only after login.
	/// </summary>
	public void InitializeBeforeLogin()
	{
		IColibriClassicUi selratiaClassicUi = ServiceLocator.ObjectFactory.Create<IColibriClassicUi>();
		// is the old desktop ui.
		if (!selratiaClassicUi.UseClassicMode() && !selratiaClassicUi.UseClassicHybridMode())
		{
			StartSelratiaClassicHiddenInternal();
		}
	}

	/// <summary>
	/// With initializeUip false nothing happens, not even the startup connect.
	/// </summary>
	public void InitializeAfterLogin(bool initializeUip)
	{
		if (initializeUip == false)
			return;
		
		IColibriClassicUi selratiaClassicUi = ServiceLocator.ObjectFactory.Create<IColibriClassicUi>();
		// is the old desktop ui.
		if (selratiaClassicUi.UseClassicMode() || selratiaClassicUi.UseClassicHybridMode())
		{
			StartSelratiaClassicInternal();

			// We need to register shutdown only if we open UserControls, NOT if we
			// show a modal dialog form
			UIPManager.RegisterShutdown( new ShutdownApplication() );
		}
		else
		{
			// Outside classic modes the hidden task starts again here, with a new id from the one
			// started before login.
			StartSelratiaClassicHiddenInternal();
		}

		// client connect
		ServiceLocator.ObjectFactory.Create<IMainControllerPoco>().ToStartupConnect();
	}

	// version specific
	private void StartSelratiaClassicHiddenInternal()
	{
		log.Info("Start of 'SelratiaStartupMainTask'");
		StartClassicHidden();
	}
	

	public static void StartClassicHidden()
	{
		UIPManager.StartUserControlsTask("SelratiaStartupMainTask", SequentialGuidCreator.NewGuid());
	}
	
	private void StartSelratiaClassicInternal()
	{
		log.Info("Start of 'SelratiaMainTask'");
		StartSelratiaClassic();
	}
	
	public static void StartSelratiaClassic()
	{
		UIPManager.StartUserControlsTask("SelratiaMainTask", SelratiaMainUipTaskOid);
	}
	#endregion Methods Complete

	#region Inner Classes
	class ShutdownApplication : IShutdownUIP
	{
		#region Methods
		/// <summary>
		/// Application.Exit ends the WinForms message loops from whichever thread calls Shutdown.
		/// </summary>
		public void Shutdown()
		{
			// this is called from the thread calling this,
			// but by using Application.Exit() it is reported
			// by Application that Application.Exit() was called by executeUIP
			// OnClosing() is then NOT called
			Application.Exit();
		}
		#endregion Methods Complete
	}
	#endregion Inner Classes Complete
}
