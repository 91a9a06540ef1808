/*
 * Builds the clipboard and export string for a folder of a given type. Each Copy method loads its
 * folders through GetFolder and serializes a fresh DatabaseInfoDS to XML. It then passes both to
 * the matching static export helper, together with a type identifier and, where the helper takes
 * one, the Copy format. The recipe and sample paths also have to supply CXF export delegates, and
 * both paths give delegates that only throw NotSupportedException.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;
using Constants = Selratia.Domain.Constants;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

public class FolderDsExportToClipboard : IFolderDsExportToClipboard
{
	public string CopyReportTemplateFolder(Guid folderOid)
	{
		// GetFolder loads every report template folder and then narrows the set to folderOid
		// through FolderBO.SelectFolderWithChildFolder.
		var reportTemplateFolder = GetFolder(Constants.FolderType.ReportTemplate, folderOid);
		return ReportTemplateFolderDsExport.CopyReportTemplateFolder(reportTemplateFolder,
			Constants.FolderTypeCommandMap.GetKeyString(Constants.FolderType.ReportTemplate), CreateDatabaseInfoDs().GetXml());
	}

	public string CopyTemplateFolder(Guid folderOid)
	{
		var templateFolder = GetFolder(Constants.FolderType.Template, folderOid);
		return TemplateFolderDsExport.CopyTemplateFolder(templateFolder,
			Constants.FolderTypeCommandMap.GetKeyString(Constants.FolderType.Template),
			Constants.COPY_EXPORT_FORMAT.Copy, CreateDatabaseInfoDs().GetXml());
	}

	public string CopyRecipeFolder(Guid folderOid, OverrideErrorOrWarning overrideErrorOrWarning)
	{
		var recipeFolder = GetFolder(Constants.FolderType.Result, folderOid);

		// The helper requires these two delegates. If it invokes either of them, the whole copy
		// fails with NotSupportedException.
		SampleFolderDsExport.ExportCxf exportCxfTwoParams = (_, _) => throw new NotSupportedException("Operation not supported in Web version");

		ExportCxf3 exportCxfThreeParams = (_, _, _) => throw new NotSupportedException("Operation not supported in Web version");

		// Unlike the other paths, the recipe path passes a literal identifier string rather than a
		// FolderTypeCommandMap key.
		return RecipeFolderDsExport.CopyRecipeFolder(recipeFolder, overrideErrorOrWarning,
			Constants.COPY_EXPORT_FORMAT.Copy, exportCxfTwoParams, exportCxfThreeParams,
			@"{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}", CreateDatabaseInfoDs().GetXml());
	}

	public string CopyQcJobFolder(Guid folderOid)
	{
		var qcjobFolder = GetFolder(Constants.FolderType.QcJobFolder, folderOid);
		return QcJobFolderDsExport.CopyQcJobFolder(qcjobFolder, CreateDatabaseInfoDs().GetXml());
	}

	/// <summary>
	/// The DTO folder type is mapped to the domain folder type first. The same mapped type then
	/// selects the folders and produces the identifier key.
	/// </summary>
	public virtual string CopySampleFolder(Guid folderOid, FolderTypeDtoEnum folderType, OverrideErrorOrWarning overrideErrorOrWarning)
	{
		var folderImpl = Constants.FolderTypeDtoMap.Get(folderType);

		string dbInfoXml = CreateDatabaseInfoDs().GetXml();
		var sampleFolder = GetFolder(folderImpl, folderOid);

		Constants.COPY_EXPORT_FORMAT copyExportFormat;
		SampleFolderDsExport.ExportCxf exportCxf;
		exportCxf = (_, _) => throw new NotSupportedException("Operation not supported in Web version");
		copyExportFormat = Constants.COPY_EXPORT_FORMAT.Copy;

		string typeOfOperationIdentifier = Constants.FolderTypeCommandMap.GetKeyString(folderImpl);
		return SampleFolderDsExport.CopySampleFolder(sampleFolder, copyExportFormat, typeOfOperationIdentifier,
			dbInfoXml, overrideErrorOrWarning, exportCxf);
	}

	/// <summary>
	/// Fills one dataset with all folders of folderType, disposing the FolderDO right after the
	/// load. The dataset is then replaced by what SelectFolderWithChildFolder returns for
	/// folderOid.
	/// </summary>
	public static FolderDS GetFolder(Constants.FolderType folderType, Guid folderOid)
	{
		FolderDS fds = new FolderDS();
		using (FolderDO folderDo = new FolderDO())
		{
			folderDo.GetFolders(fds, folderType);
		}

		fds = FolderBO.SelectFolderWithChildFolder(fds, folderOid);
		return fds;
	}

	/// <summary>
	/// Every call resolves a new DatabaseInfoCreator from the service locator, so each Copy method
	/// captures the database info at the moment it runs.
	/// </summary>
	private DatabaseInfoDS CreateDatabaseInfoDs()
	{
		return ServiceLocator.ObjectFactory.Create<DatabaseInfoCreator>()
			.CreateDatabaseInfoDs();
	}
}
