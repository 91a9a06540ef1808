/*
 * Exports a folder by running CommandFolderCopy with this command's clipboard key and returning
 * the string it produces. It times the run and logs the elapsed milliseconds when a logger exists.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandFolderExport : CommandBase
	{
		#region Fields
		/// <summary>
		/// Null when no object factory is set, hence the null-conditional Info call.
		/// </summary>
		private static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
		#endregion

		#region Constructor

		public CommandFolderExport(string name)
            : base(name)
        {
		}
		#endregion

		#region Selratia.DataBrowser.Commands.ICommand Members

		public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
		{
		}

		public string Execute(SelratiaNode actualNode, BackgroundWorker worker)
		{
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				// The export format comes from the static field set by any earlier
				// CommandFolderCopy.UserInterface call.
				CommandFolderCopy cfc = new CommandFolderCopy("CopyFolder")
				{
					StringKeyForDataCheckClipBoard = stringKeyForDataCheckClipBoard
				};
				var path = cfc.Execute(actualNode, worker);
				sw.Stop();
				log?.Info("Time to export folder: " + sw.ElapsedMilliseconds + "ms!");
				return path;
            }
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
            // Null follows an exception shown here, while an exception handled inside
            // CommandFolderCopy yields its empty string.
            return null;
		}

		#endregion
	}
}
