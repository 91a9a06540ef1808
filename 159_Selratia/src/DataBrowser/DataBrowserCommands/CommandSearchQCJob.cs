/*
 * Runs a job search from the data browser and shows the matching jobs. UserInterface shows
 * JobSearchForm and stores its dialog result. Execute does nothing unless that result was OK. It
 * limits the search to the current node when that node is a folder, runs the search, loads the
 * folders of the hits as jobs, passes them to the browser and reselects the tree root.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.DataLayer;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message;
using Selratia.Search.JobSearch;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandSearchQCJob : CommandBase
	{
		private DialogResult dlgResult;
		JobSearchForm jobSearchForm;
		private CtrlDataBrowser ctrlDataBrowser;
		public CommandSearchQCJob(string name) : base(name)
		{
		}

		public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
		{
			ctrlDataBrowser = theCtrlDataBrowser;
			jobSearchForm = new JobSearchForm();
			// The dialog result is kept so Execute can tell whether the user confirmed the search.
			dlgResult = jobSearchForm.ShowDialog(theCtrlDataBrowser.FindForm());
			jobSearchForm.Dispose();
		}

		public bool Execute(SelratiaNode actualNode, BackgroundWorker worker)
		{
			if (dlgResult != DialogResult.OK)
			{
				jobSearchForm = null;
				return false;
			}


			Guid folderId = Guid.Empty;
			// A node that is not a folder row leaves folderId empty, and the start folder is then
			// set to null, so the search is not limited to one folder.
			FolderDS.FolderRow folderRow = actualNode.DataObject as FolderDS.FolderRow;
			if (folderRow != null)
			{
				folderId = folderRow.Folder_OID;
			}
			JobSearchDS jobSearchDS = jobSearchForm.GetJobSearchDS();
			JobSearchDS.PropertiesRow row = jobSearchDS.Properties[0];
			if (folderId != Guid.Empty)
			{
				row.StartFolderOID = folderId;
			}
			else
			{
				row.SetStartFolderOIDNull();
			}

			using (ExtendedSearchDO dlSearch = new ExtendedSearchDO())
			{
				dlSearch.SearchJob(jobSearchDS);
			}

			ICollection<Guid> resultFolderOids = new List<Guid>();
			foreach (JobSearchDS.SearchResultRow search in jobSearchDS.SearchResult)
			{
				resultFolderOids.Add(search.Folder_OID);
			}

			FolderBO bo = new FolderBO();

			// When there are no hits, the folder query is skipped and the browser receives an
			// empty job list.
			if (resultFolderOids.Count > 0)
			{
				using (FolderDO dataLayer = new FolderDO())
				{
					dataLayer.GetFoldersByListOfFolderOids(bo, resultFolderOids);
				}
			}

			IList<IFolder> jobs = new List<IFolder>();
			foreach (FolderDS.FolderRow folderRowResults in bo.Folder)
			{
				IJob job = new JobImpl(bo, folderRowResults);
				jobs.Add(job);
			}
			ctrlDataBrowser.SetJobSearchResult(jobs);

			SelratiaNode rootNode = SelratiaNode.GetRootNode(actualNode);
			// Clearing the selection first makes selecting the root a real change, even when the
			// root was already selected.
			ctrlDataBrowser.TreeDb.SelectedNode = null;
			ctrlDataBrowser.TreeDb.SelectedNode = rootNode;
			jobSearchForm = null;
			return true;
		}
	}
}
