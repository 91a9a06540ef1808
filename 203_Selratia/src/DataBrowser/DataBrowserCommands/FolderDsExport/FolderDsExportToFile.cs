/*
 * Routes a file export by folder type to FolderDsExportToClipboard, so a file export yields the
 * same string as a clipboard copy. Color match and product templates share the template path. The
 * five sample-like types share CopySampleFolder, which receives the original DTO type. Any other
 * type throws NotSupportedException.
 */
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;

public class FolderDsExportToFile : IFolderDsExportToFile
{
	public string ExportFolder(Guid folderOid, FolderTypeDtoEnum folderType,
		OverrideErrorOrWarning overrideErrorOrWarning)
	{
		// A new instance is created for each call, so no state carries over between exports.
		var folderDsExportToClipboard = new FolderDsExportToClipboard();
		switch (folderType)
		{
			case FolderTypeDtoEnum.ReportTemplateId:
				return folderDsExportToClipboard.CopyReportTemplateFolder(folderOid);
			case FolderTypeDtoEnum.ColorMatchTemplateId:
			case FolderTypeDtoEnum.ProductTemplateId:
				return folderDsExportToClipboard.CopyTemplateFolder(folderOid);
			case FolderTypeDtoEnum.RecipeId:
				return folderDsExportToClipboard.CopyRecipeFolder(folderOid, overrideErrorOrWarning);
			case FolderTypeDtoEnum.QcJobFolderId:
				return folderDsExportToClipboard.CopyQcJobFolder(folderOid);
			case FolderTypeDtoEnum.StandardId:
			case FolderTypeDtoEnum.SubstrateId:
			case FolderTypeDtoEnum.CalibrationSubstrateId:
			case FolderTypeDtoEnum.CatalogId:
			case FolderTypeDtoEnum.StandardTemplateId:
				return folderDsExportToClipboard.CopySampleFolder(folderOid, folderType, overrideErrorOrWarning);
			default:
				throw new NotSupportedException("The folder you chose does not support exporting.");
		}
	}
}
