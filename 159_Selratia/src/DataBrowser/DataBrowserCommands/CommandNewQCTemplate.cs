/*
 * Creates a new QC job template in the selected folder and opens it in a QC editor form. The job
 * is bound to the form before the form is shown, and any exception ends in a fatal-error box.
 */
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Client;
using Selratia.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.DataBrowser.DataBrowserCommands
{
  public class CommandNewQCTemplate : CommandBase
		{
		public CommandNewQCTemplate(string name) : base(name)
			{
			}

		public void Execute(TreeView tree, SelratiaNode actualFolderNode, BackgroundWorker worker)
			{
			try
				{
				IJob job = ColibriBusinessObjectFactory.CreateJobTemplate();
				IBOEditor qcMainForm = Factory.SelratiaInstanceFactory.CreateInstanceQCMainForm();
				qcMainForm.BO = job;
				// The parent folder must be set before AddFolderAccessFromParentFolder, which
				// takes its access from that parent.
				job.ParentFolder_OID = actualFolderNode.FolderRow.Folder_OID;
				job.AddFolderAccessFromParentFolder();

				// In the Colibri app type the form is only made visible; in any other type its
				// MyShow method displays it.
				if (ServiceLocator.ObjectFactory.Create<IAppType>().IsColibri)
					{
					((Form)qcMainForm).Visible = true;
					}
				else
					{
					qcMainForm.MyShow();
					}
				}
			catch (Exception ex)
				{
				MessageBoxHelper.Instance.FatalError(ex);
				}
			}
		}
}
