using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Constants;
using Selratia.Services.Compressors;
using System.Data;
using System.Text;
using Constants = Selratia.Domain.Constants;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

public static class FolderDsImportExportShared
{
	/// <summary>
	/// Layout: key|ds1\n|ds2\n|...|dbInfoXml; a newline closes each compressed dataset before its
	/// separator.
	/// </summary>
	public static string GetClipboardString(DataSet[] dataSets, string stringKeyForDataCheckClipBoard, string dbInfoXml)
	{
		var sb = new StringBuilder(1024);

		sb.Append(stringKeyForDataCheckClipBoard);
		sb.Append("|");
		foreach (var dataSet in dataSets)
		{
			StreamCompressor.Compress(dataSet, sb);
			sb.Append("\n");
			sb.Append("|");
		}

		sb.Append(dbInfoXml);
		return sb.ToString();
	}

	/**This method gets and binds all "DependingSamples" for all results.
			*/
	public static ResultDS GetResultDataSet(FolderDS fds, Constants.COPY_EXPORT_FORMAT copyExportFormat)
	{
		InplaceBlobber blobber = InplaceBlobber.Instance;

		ResultDS rds = new ResultDS();
		foreach (FolderDS.FolderRow folderRow in fds.Folder)
		{
			DataSetHelper.FastMerge(rds, Results.GetResultByFolder(folderRow.Folder_OID));
		}

		if (copyExportFormat == Constants.COPY_EXPORT_FORMAT.Copy)
		{
			// For misterious reasons, GetResultByFolder gives all recipes all folders
			for (int i = rds.Result.Count - 1; i >= 0; i--) // remove in reverse
			{
				ResultDS.ResultRow resultRow = rds.Result[i];
				// Rows with a Sequence above 1 are loaded again one by one, and the new rows are
				// moved into the folder of the row that loaded them.
				if (resultRow.Sequence > 1)
				{
					// The rows added by GetResult start at the old count, and only those are given
					// the folder.
					int oldCount = rds.Result.Count;
					using (ResultDO resultDo = new ResultDO())
					{
						resultDo.GetResult(rds, resultRow.Result_OID);
					}

					for (int j = oldCount; j < rds.Result.Count; j++)
					{
						rds.Result[j].Folder_OID = resultRow.Folder_OID;
					}
				}
			}

			rds.AcceptChanges(); // Acceptchanges() to prevent the ResultDO.GetResult() to be saved
		}

		blobber.PreloadAllBlobs(rds.Result);
		foreach (var rdsResultRow in rds.Result)
		{
			blobber.LoadAllBlobs(rdsResultRow);
		}

		// Each result carries the XML of the samples it depends on in this extra column, so its
		// samples travel with it.
		rds.Result.Columns.Add("DependingSamples");
		foreach (ResultDS.ResultRow resultRow in rds.Result)
		{
			var sampleDs = Samples.GetSamplesByResult(resultRow);
			SharedBlobManager.LoadSharedBlobIfNeeded(sampleDs.Sample);
			resultRow["DependingSamples"] = sampleDs.GetXml();
		}

		return rds;
	}

	/**After issolveing Bug #6201 Samples in folder checked in, so we must take in mind that we may need to take cre of this samples.
			* Keyname is for database
			*/
	public static readonly string[] DependentSampleNames = new string[] { "Backing_Sample_OID", "Whitebase_SampleOID", "Fulltone_Sample_OID", "Grouping_Sample_OID", "Master_Sample_OID" };
}
