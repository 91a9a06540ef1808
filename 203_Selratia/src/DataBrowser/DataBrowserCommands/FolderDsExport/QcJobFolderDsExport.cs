using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Services.Compressors;
using System.Text;
using Constants = Selratia.Domain.Constants;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

public static class QcJobFolderDsExport
{
	/// <summary>
	/// We first call this when rootFolder is checked when exporting
	/// </summary>
	/// <param name="fds"></param>
	/// <param name="dbInfo"></param>
	public static string CopyQcJobFolder(FolderDS fds, string dbInfo)
	{
		var rootFolder = ColibriBusinessObjectFactory.GetFolderIfExists(fds.Folder[0].Folder_OID);
		var rootFolderNameRelativeToFolderType = rootFolder.Name;

		var copyStringBuilder = new StringBuilder();

		// Layout: key|job entries and subfolder entries, each started with ';'|dbInfo.
		copyStringBuilder.Append("{7229F511-33E7-4DAC-963A-73F9FF61FEB9}");
		copyStringBuilder.Append('|');

		copyStringBuilder.Append(GetCompressedStringOfQcJobsInFolder(fds, rootFolderNameRelativeToFolderType));
		copyStringBuilder.Append(GetCompressedStringOfQcJobFolders(fds, rootFolderNameRelativeToFolderType));
		copyStringBuilder.Append('|');
		copyStringBuilder.Append(dbInfo);

		return copyStringBuilder.ToString();
	}

	/// <summary>
	/// Recursive call that collects all qcjob in the recursive order
	/// </summary>
	/// <param name="fds"></param>
	/// <param name="rootFolderPath"></param>
	internal static string GetCompressedStringOfQcJobFolders(FolderDS fds, string rootFolderPath)
	{
		string compressedDataString = string.Empty;

		var folderChilds = Folders.GetChildFolders(Constants.FolderType.QcJobFolder, fds.Folder[0].Folder_OID);

		if (folderChilds != null)
		{
			foreach (FolderDS.FolderRow childFolderRow in folderChilds.Folder)
			{
				var childFolderFds = Folders.GetFolder(childFolderRow.Folder_OID);

				var fullFolderName = ColibriBusinessObjectFactory.GetFolderIfExists(childFolderRow.Folder_OID).PathAndName;

				// The path pieces after the piece equal to the root name are added to
				// rootFolderPath, so the paste can rebuild the tree below the root; for example,
				// /A/Root/B/C with root "Root" gives "Root/B/C".
				string[] allFoldernamesExceptlast = fullFolderName.TrimStart('/').TrimEnd('/').Split('/');

				string folderPath = rootFolderPath;

				// This code will concat the folderpath so that the location is known when itterating.
				bool addToFolderPath = false;
				foreach (string foldername in allFoldernamesExceptlast)
				{
					if (addToFolderPath) folderPath = folderPath + "/" + foldername;
					if (foldername.Equals(rootFolderPath)) addToFolderPath = true;
				}

				compressedDataString = compressedDataString + ";" + GetCompressedStringOfQcJobsInFolder(childFolderFds, folderPath.TrimStart('/'));
				// The recursion hands rootFolderPath on unchanged, so each level works out its own
				// path from PathAndName again.
				compressedDataString = compressedDataString + ";" + GetCompressedStringOfQcJobFolders(childFolderFds, rootFolderPath);
			}
		}

		return compressedDataString;
	}

	/// <summary>
	/// Get all the qcjobs in the specified folder.
	/// </summary>
	/// <param name="fds"></param>
	/// <param name="folderPath"></param>
	private static string GetCompressedStringOfQcJobsInFolder(FolderDS fds, string folderPath)
	{
		string compressedDataString = string.Empty;

		var folderChilds = Folders.GetChildFolders(Constants.FolderType.QcJob, fds.Folder[0].Folder_OID);
		foreach (FolderDS.FolderRow childFolderRow in folderChilds.Folder)
		{
			var exportQcJob = new ExportQCJob();
			var job = new JobImpl(childFolderRow.Folder_OID);

			// No need to specify overrideWarningHandeler, we allready exported these jobs
			exportQcJob.AddJob(job, false);

			// Each entry is the compressed folder path, a ':' and the job XML.
			compressedDataString = compressedDataString + ";" + StreamCompressor.Compress(folderPath) + ":" + exportQcJob.CompressedXmlForFolderExport;
		}

		// Add folder with no jobs in the collection
		if (folderChilds.Folder.Count == 0)
		{
			compressedDataString = compressedDataString + ";" + StreamCompressor.Compress(folderPath);
		}

		return compressedDataString;
	}
}
