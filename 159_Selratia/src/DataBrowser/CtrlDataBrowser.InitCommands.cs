/*
 * Builds every command the data browser offers as a DevExpress bar item and registers it with
 * barMenuManager. InitCommands creates one item per field, and every creation goes through
 * AddCommand, which sets the item's Name and its caption from Lit, attaches the click handler,
 * hooks progress reporting for CommandBase items and adds the item to the manager. After the first
 * call the items stay in their fields and in barMenuManager.Items, so other code reaches them
 * either through the field or by Name. Most items share one of a few generic handlers, so the
 * Name, not the field or the caption, is what tells them apart at click time.
 */
using DevExpress.XtraBars;
using Selratia.DataBrowser.DataBrowserCommands;

namespace Selratia.DataBrowser
{
	public partial class CtrlDataBrowser
	{
		/// <summary>
		/// Creates the browser's commands once: each is named as the tree roots and the click handlers look it
		/// up (barMenuManager.Items[name], switch on Item.Name), captioned, wired to its click handler and to
		/// the progress display, and added to the bar manager. RefreshAll calls this on every refresh; later
		/// calls keep the existing items.
		/// </summary>
		private void InitCommands()
		{
			// cmdRefreshRootNode works as the marker for the whole set because it is the first
			// field assigned below. If the assignments are reordered, this check must still test a
			// field that is set before any other. Otherwise a repeated call would build a second
			// copy of every item, add it to barMenuManager and attach its handler again.
			if (cmdRefreshRootNode != null)
			{
				// Returning early leaves every existing item unchanged, including its handlers and
				// its caption. Captions are therefore read from Lit only on the first call that
				// gets past this check.
				return;
			}

			// The first seven commands are plain BarButtonItem instances, not CommandBase
			// subclasses, so AddCommand attaches only their click handler and skips the progress
			// subscription. Each goes to a named handler rather than to OnCommandItemClick or
			// SimpleExecute.
			cmdRefreshRootNode = AddCommand(new BarButtonItem(), "CmdRefreshRootNode", Lit["REFRESH"], CmdRefreshRootNodeItemClick);
			cmdExpandTreeNode = AddCommand(new BarButtonItem(), "CmdExpandTreeNode", Lit["EXPAND"], CmdExpandTreeNodeItemClick);
			cmdCollapseTreeNode = AddCommand(new BarButtonItem(), "CmdCollapseTreeNode", Lit["COLLAPSE"], CmdCollapseTreeNodeItemClick);
			cmdGridSelectAll = AddCommand(new BarButtonItem(), "CmdGridSelectAll", Lit["SELECT_ALL"], CmdGridSelectAllItemClick);
			cmdProperties = AddCommand(new BarButtonItem(), "CmdProperties", Lit["PROPERTIES"], CmdPropertiesItemClick);
			// CmdEditQcItemClick is also the handler of cmdEditQCJob further down, where the item
			// is a CommandEditQC rather than a plain BarButtonItem. The handler therefore receives
			// two different item types, which carry the distinct names CmdEditQCMethod and
			// CmdEditQCJob.
			cmdEditQCMethod = AddCommand(new BarButtonItem(), "CmdEditQCMethod", Lit["EDIT"], CmdEditQcItemClick);
			cmdNewQCMethod = AddCommand(new BarButtonItem(), "CmdNewQCMethod", Lit["NEW"], CmdNewQcItemClick);
			// Both group-access commands have the same type and the same GROUP_ACCESS caption.
			// Only the names CmdGroupAccess and CmdGroupAccessQC and their two handlers tell them
			// apart.
			cmdGroupAccess = AddCommand(new CommandFolderAccess("CmdGroupAccess"), "CmdGroupAccess", Lit["GROUP_ACCESS"], CmdGroupAccessItemClick);
			cmdGroupAccessQC = AddCommand(new CommandFolderAccess("CmdGroupAccessQC"), "CmdGroupAccessQC", Lit["GROUP_ACCESS"], CmdGroupAccessQcItemClick);
			cmdGotoItem = AddCommand(new BarButtonItem(), "CmdGotoItem", Lit["GOTO_FOLDER"], CmdGotoItemItemClick);
			// From here on, each command type receives a name string as a constructor argument and
			// again as AddCommand's name argument. Whatever the constructor does with its
			// argument, AddCommand sets Name afterwards, so the second string is the one the item
			// keeps. The two strings are kept equal in every call here.
			cmdNewFolderColorantSet = AddCommand(new CommandFolderNew("CmdNewFolderColorantSet"), "CmdNewFolderColorantSet", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdRenameFolderColorantSet = AddCommand(new CommandFolderRename("CmdRenameFolderColorantSet"), "CmdRenameFolderColorantSet", Lit["RENAME"], CmdRenameFolderItemClick);
			// This item's name is CmdDeleteFolder, not a ColorantSet name like its field, so a
			// lookup by name must use this exact string. The same care applies wherever a field
			// and its name differ, for example cmdSearchBacking with CmdSearchSampleBacking, or
			// cmdDeleteFolderQCJobs with CmdDeleteFolderQCJob.
			cmdDeleteFolderColorantSet = AddCommand(new CommandFolderDelete("CmdDeleteFolder"), "CmdDeleteFolder", Lit["DELETE"], OnCommandItemClick);
			// Captions repeat across many items (COPY, PASTE, DELETE, EXPORT and others), so a
			// caption never identifies an item. Each call here passes a different name, and a new
			// command must also get a name no other item uses.
			cmdCopyColorantSet = AddCommand(new CommandColorantSetCopy("CmdCopyColorantSet"), "CmdCopyColorantSet", Lit["COPY"], OnCommandItemClick);
			cmdPasteColorantSet = AddCommand(new CommandColorantSetPaste("CmdPasteColorantSet"), "CmdPasteColorantSet", Lit["PASTE"], OnCommandItemClick);
			cmdDeleteColorantSet = AddCommand(new CommandColorantSetDelete("CmdDeleteColorantSet"), "CmdDeleteColorantSet", Lit["DELETE"], OnCommandItemClick);
			cmdExportColorantSet = AddCommand(new CommandColorantSetExport("CmdExportColorantSet"), "CmdExportColorantSet", Lit["EXPORT"], OnCommandItemClick);
			// Import reuses the paste type CommandColorantSetPaste under its own name and the
			// IMPORT caption. It differs from cmdPasteColorantSet only in name, caption and its
			// OnImportCommandItemClick handler. Every folder import below follows the same
			// pattern: a CommandFolderPaste instance routed to OnImportCommandItemClick.
			cmdImportColorantSet = AddCommand(new CommandColorantSetPaste("CmdImportColorantSet"), "CmdImportColorantSet", Lit["IMPORT"], OnImportCommandItemClick);
			// The backing group sets the layout most data kinds below repeat. Folder commands come
			// first (new, delete, copy, clone, paste, rename, export, import), then sample
			// commands (copy, clone, paste, delete, rename) and a search. New-folder items go to
			// CmdNewFolderItemClick, folder renames to CmdRenameFolderItemClick, sample renames to
			// CmdRenameSampleItemClick, imports to OnImportCommandItemClick, and the rest to
			// OnCommandItemClick.
			cmdNewFolderBacking = AddCommand(new CommandFolderNew("CmdNewFolderBacking"), "CmdNewFolderBacking", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderBacking = AddCommand(new CommandFolderDelete("CmdDeleteFolderBacking"), "CmdDeleteFolderBacking", Lit["DELETE"], OnCommandItemClick);
			cmdCopyFolderBacking = AddCommand(new CommandFolderCopy("CmdCopyFolderBacking"), "CmdCopyFolderBacking", Lit["COPY"], OnCommandItemClick);
			cmdCloneFolderBacking = AddCommand(new CommandFolderClone("CmdCloneFolderBacking"), "CmdCloneFolderBacking", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderBacking = AddCommand(new CommandFolderPaste("CmdPasteFolderBacking"), "CmdPasteFolderBacking", Lit["PASTE"], OnCommandItemClick);
			cmdRenameFolderBacking = AddCommand(new CommandFolderRename("CmdRenameFolderBacking"), "CmdRenameFolderBacking", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdExportFolderBacking = AddCommand(new CommandFolderExport("CmdExportFolderBacking"), "CmdExportFolderBacking", Lit["EXPORT"], OnCommandItemClick);
			cmdImportFolderBacking = AddCommand(new CommandFolderPaste("CmdImportFolderBacking"), "CmdImportFolderBacking", Lit["IMPORT"], OnImportCommandItemClick);
			cmdCopySampleBacking = AddCommand(new CommandSampleCopy("CmdCopySampleBacking"), "CmdCopySampleBacking", Lit["COPY"], OnCommandItemClick);
			cmdCloneSampleBacking = AddCommand(new CommandSampleClone("CmdCloneSampleBacking"), "CmdCloneSampleBacking", Lit["CLONE"], OnCommandItemClick);
			cmdPasteSampleBacking = AddCommand(new CommandSamplePaste("CmdPasteSampleBacking"), "CmdPasteSampleBacking", Lit["PASTE"], OnCommandItemClick);
			cmdDeleteSampleBacking = AddCommand(new CommandSampleDelete("CmdDeleteSampleBacking"), "CmdDeleteSampleBacking", Lit["DELETE"], OnCommandItemClick);
			cmdRenameSampleBacking = AddCommand(new CommandSampleRename("CmdRenameSampleBacking"), "CmdRenameSampleBacking", Lit["RENAME"], CmdRenameSampleItemClick);
			// The field is cmdSearchBacking, but the name includes Sample: CmdSearchSampleBacking.
			// The calibration backing, catalog and standard searches below use the same
			// CommandSearchStandard type and differ only by name.
			cmdSearchBacking = AddCommand(new CommandSearchStandard("CmdSearchSampleBacking"), "CmdSearchSampleBacking", Lit["SEARCH"], OnCommandItemClick);
			// The calibration backing group mirrors the backing group item for item.
			// CalibrationBacking is appended to each name, so the two sets stay distinct in
			// barMenuManager.
			cmdNewFolderCalibrationBacking = AddCommand(new CommandFolderNew("CmdNewFolderCalibrationBacking"), "CmdNewFolderCalibrationBacking", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderCalibrationBacking = AddCommand(new CommandFolderDelete("CmdDeleteFolderCalibrationBacking"), "CmdDeleteFolderCalibrationBacking", Lit["DELETE"], OnCommandItemClick);
			cmdCopyFolderCalibrationBacking = AddCommand(new CommandFolderCopy("CmdCopyFolderCalibrationBacking"), "CmdCopyFolderCalibrationBacking", Lit["COPY"], OnCommandItemClick);
			cmdCloneFolderCalibrationBacking = AddCommand(new CommandFolderClone("CmdCloneFolderCalibrationBacking"), "CmdCloneFolderCalibrationBacking", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderCalibrationBacking = AddCommand(new CommandFolderPaste("CmdPasteFolderCalibrationBacking"), "CmdPasteFolderCalibrationBacking", Lit["PASTE"], OnCommandItemClick);
			// The name CmdRenameCalibrationBacking lacks the word Folder that the other folder
			// renames carry, so the lookup string cannot be derived from the field name.
			cmdRenameFolderCalibrationBacking = AddCommand(new CommandFolderRename("CmdRenameCalibrationBacking"), "CmdRenameCalibrationBacking", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdExportFolderCalibrationBacking = AddCommand(new CommandFolderExport("CmdExportFolderCalibrationBacking"), "CmdExportFolderCalibrationBacking", Lit["EXPORT"], OnCommandItemClick);
			cmdImportFolderCalibrationBacking = AddCommand(new CommandFolderPaste("CmdImportFolderCalibrationBacking"), "CmdImportFolderCalibrationBacking", Lit["IMPORT"], OnImportCommandItemClick);
			cmdCopySampleCalibrationBacking = AddCommand(new CommandSampleCopy("CmdCopySampleCalibrationBacking"), "CmdCopySampleCalibrationBacking", Lit["COPY"], OnCommandItemClick);
			cmdCloneSampleCalibrationBacking = AddCommand(new CommandSampleClone("CmdCloneSampleCalibrationBacking"), "CmdCloneSampleCalibrationBacking", Lit["CLONE"], OnCommandItemClick);
			cmdPasteSampleCalibrationBacking = AddCommand(new CommandSamplePaste("CmdPasteSampleCalibrationBacking"), "CmdPasteSampleCalibrationBacking", Lit["PASTE"], OnCommandItemClick);
			cmdDeleteSampleCalibrationBacking = AddCommand(new CommandSampleDelete("CmdDeleteSampleCalibrationBacking"), "CmdDeleteSampleCalibrationBacking", Lit["DELETE"], OnCommandItemClick);
			cmdRenameSampleCalibrationBacking = AddCommand(new CommandSampleRename("CmdRenameSampleCalibrationBacking"), "CmdRenameSampleCalibrationBacking", Lit["RENAME"], CmdRenameSampleItemClick);
			cmdSearchCalibrationBacking = AddCommand(new CommandSearchStandard("CmdSearchSampleCalibrationBacking"), "CmdSearchSampleCalibrationBacking", Lit["SEARCH"], OnCommandItemClick);
			// The catalog group repeats the folder and sample layout and adds a sample export,
			// enterprise export and import, and a recipe calculation.
			cmdNewFolderCatalog = AddCommand(new CommandFolderNew("CmdNewFolderCatalog"), "CmdNewFolderCatalog", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderCatalog = AddCommand(new CommandFolderDelete("CmdDeleteFolderCatalog"), "CmdDeleteFolderCatalog", Lit["DELETE"], OnCommandItemClick);
			cmdCopyFolderCatalog = AddCommand(new CommandFolderCopy("CmdCopyFolderCatalog"), "CmdCopyFolderCatalog", Lit["COPY"], OnCommandItemClick);
			cmdCloneFolderCatalog = AddCommand(new CommandFolderClone("CmdCloneFolderCatalog"), "CmdCloneFolderCatalog", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderCatalog = AddCommand(new CommandFolderPaste("CmdPasteFolderCatalog"), "CmdPasteFolderCatalog", Lit["PASTE"], OnCommandItemClick);
			cmdRenameFolderCatalog = AddCommand(new CommandFolderRename("CmdRenameFolderCatalog"), "CmdRenameFolderCatalog", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdExportFolderCatalog = AddCommand(new CommandFolderExport("CmdExportFolderCatalog"), "CmdExportFolderCatalog", Lit["EXPORT"], OnCommandItemClick);
			cmdImportFolderCatalog = AddCommand(new CommandFolderPaste("CmdImportFolderCatalog"), "CmdImportFolderCatalog", Lit["IMPORT"], OnImportCommandItemClick);
			cmdCopySampleCatalog = AddCommand(new CommandSampleCopy("CmdCopySampleCatalog"), "CmdCopySampleCatalog", Lit["COPY"], OnCommandItemClick);
			cmdCloneSampleCatalog = AddCommand(new CommandSampleClone("CmdCloneSampleCatalog"), "CmdCloneSampleCatalog", Lit["CLONE"], OnCommandItemClick);
			cmdPasteSampleCatalog = AddCommand(new CommandSamplePaste("CmdPasteSampleCatalog"), "CmdPasteSampleCatalog", Lit["PASTE"], OnCommandItemClick);
			cmdDeleteSampleCatalog = AddCommand(new CommandSampleDelete("CmdDeleteSampleCatalog"), "CmdDeleteSampleCatalog", Lit["DELETE"], OnCommandItemClick);
			cmdRenameSampleCatalog = AddCommand(new CommandSampleRename("CmdRenameSampleCatalog"), "CmdRenameSampleCatalog", Lit["RENAME"], CmdRenameSampleItemClick);
			cmdExportSampleCatalog = AddCommand(new CommandSampleExport("CmdExportSampleCatalog"), "CmdExportSampleCatalog", Lit["EXPORT"], OnCommandItemClick);
			cmdSearchCatalog = AddCommand(new CommandSearchStandard("CmdSearchSampleCatalog"), "CmdSearchSampleCatalog", Lit["SEARCH"], OnCommandItemClick);
			// The enterprise export and import items have their own command types but use the
			// generic OnCommandItemClick handler, like the standard and QC job enterprise imports
			// further down.
			cmdEnterpriseExportFolderCatalog = AddCommand(new CommandFolderExportEnterprise("CmdEnterpriseExportFolderCatalog"), "CmdEnterpriseExportFolderCatalog", Lit["ENTERPRISE_EXPORT"], OnCommandItemClick);
			cmdEnterpriseImportCatalog = AddCommand(new CommandImportEnterprise("CmdEnterpriseImportCatalog"), "CmdEnterpriseImportCatalog", Lit["ENTERPRISE_IMPORT"], OnCommandItemClick);
			// Recipe calculation goes to SimpleExecute instead of OnCommandItemClick. The
			// standard's calculation, the User1 and User2 reports and most QC commands are routed
			// the same way.
			cmdCalculateRecipeCatalog = AddCommand(new CommandCalculateRecipe("CmdCalculateRecipeCatalog"), "CmdCalculateRecipeCatalog", Lit["CALCULATE"], SimpleExecute);
			cmdNewFolderStandard = AddCommand(new CommandFolderNew("CmdNewFolderStandard"), "CmdNewFolderStandard", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderStandard = AddCommand(new CommandFolderDelete("CmdDeleteFolderStandard"), "CmdDeleteFolderStandard", Lit["DELETE"], OnCommandItemClick);
			cmdCopyFolderStandard = AddCommand(new CommandFolderCopy("CmdCopyFolderStandard"), "CmdCopyFolderStandard", Lit["COPY"], OnCommandItemClick);
			cmdCloneFolderStandard = AddCommand(new CommandFolderClone("CmdCloneFolderStandard"), "CmdCloneFolderStandard", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderStandard = AddCommand(new CommandFolderPaste("CmdPasteFolderStandard"), "CmdPasteFolderStandard", Lit["PASTE"], OnCommandItemClick);
			cmdRenameFolderStandard = AddCommand(new CommandFolderRename("CmdRenameFolderStandard"), "CmdRenameFolderStandard", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdExportFolderStandard = AddCommand(new CommandFolderExport("CmdExportFolderStandard"), "CmdExportFolderStandard", Lit["EXPORT"], OnCommandItemClick);
			cmdImportFolderStandard = AddCommand(new CommandFolderPaste("CmdImportFolderStandard"), "CmdImportFolderStandard", Lit["IMPORT"], OnImportCommandItemClick);
			cmdCopySampleStandard = AddCommand(new CommandSampleCopy("CmdCopySampleStandard"), "CmdCopySampleStandard", Lit["COPY"], OnCommandItemClick);
			cmdCloneSampleStandard = AddCommand(new CommandSampleClone("CmdCloneSampleStandard"), "CmdCloneSampleStandard", Lit["CLONE"], OnCommandItemClick);
			cmdPasteSampleStandard = AddCommand(new CommandSamplePaste("CmdPasteSampleStandard"), "CmdPasteSampleStandard", Lit["PASTE"], OnCommandItemClick);
			cmdDeleteSampleStandard = AddCommand(new CommandSampleDelete("CmdDeleteSampleStandard"), "CmdDeleteSampleStandard", Lit["DELETE"], OnCommandItemClick);
			cmdRenameSampleStandard = AddCommand(new CommandSampleRename("CmdRenameSampleStandard"), "CmdRenameSampleStandard", Lit["RENAME"], CmdRenameSampleItemClick);
			cmdExportSampleStandard = AddCommand(new CommandSampleExport("CmdExportSampleStandard"), "CmdExportSampleStandard", Lit["EXPORT"], OnCommandItemClick);
			// This export has its own command type, yet it shows the same EXPORT caption as
			// cmdExportSampleStandard. Only its name, CmdExportStandardDravavo, distinguishes it.
			cmdExportStandardDravavo = AddCommand(new CommandExternalSampleDravavoExport("CmdExportStandardDravavo"), "CmdExportStandardDravavo", Lit["EXPORT"], OnCommandItemClick);
			// The field names put Standard before Report, but the item names are
			// CmdReportSampleStandard here and CmdReportFromTemplateSampleStandard below. Lookups
			// must use those exact strings.
			cmdSampleStandardReport = AddCommand(new CommandSampleReport("CmdReportSampleStandard"), "CmdReportSampleStandard", Lit["REPORT"], OnCommandItemClick);
			// User1 and User2 are separate command types. Both show the REPORT caption and go to
			// SimpleExecute, unlike cmdSampleStandardReport, which goes to OnCommandItemClick.
			cmdSampleStandardReportUser1 = AddCommand(new CommandSampleReportUser1("CmdSampleStandardReportUser1"), "CmdSampleStandardReportUser1", Lit["REPORT"], SimpleExecute);
			cmdSampleStandardReportUser2 = AddCommand(new CommandSampleReportUser2("CmdSampleStandardReportUser2"), "CmdSampleStandardReportUser2", Lit["REPORT"], SimpleExecute);
			cmdSampleStandardReportFromTemplate = AddCommand(new CommandSampleReportFromTemplate("CmdReportFromTemplateSampleStandard"), "CmdReportFromTemplateSampleStandard", Lit["REPORT_FROM_TEMPLATE"], OnCommandItemClick);
			cmdUploadSample = AddCommand(new CommandUploadSample("CmdUploadSample"), "CmdUploadSample", Lit["UPLOAD"], OnCommandItemClick);
			cmdSearchStandard = AddCommand(new CommandSearchStandard("CmdSearchSampleStandard"), "CmdSearchSampleStandard", Lit["SEARCH"], OnCommandItemClick);
			cmdEnterpriseExportFolderStandard = AddCommand(new CommandFolderExportEnterprise("CmdEnterpriseExportFolderStandard"), "CmdEnterpriseExportFolderStandard", Lit["ENTERPRISE_EXPORT"], OnCommandItemClick);
			cmdEnterpriseImportStandard = AddCommand(new CommandImportEnterprise("CmdEnterpriseImportStandard"), "CmdEnterpriseImportStandard", Lit["ENTERPRISE_IMPORT"], OnCommandItemClick);
			cmdCalculateRecipeStandard = AddCommand(new CommandCalculateRecipe("CmdCalculateRecipeStandard"), "CmdCalculateRecipeStandard", Lit["CALCULATE"], SimpleExecute);
			// Among the items created here, the standard template group has no export, import,
			// search or report commands. It has only folder new, delete, rename, copy, clone and
			// paste, and sample delete, copy, clone, paste and rename.
			cmdNewFolderStandardTemplate = AddCommand(new CommandFolderNew("CmdNewFolderStandardTemplate"), "CmdNewFolderStandardTemplate", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderStandardTemplate = AddCommand(new CommandFolderDelete("CmdDeleteFolderStandardTemplate"), "CmdDeleteFolderStandardTemplate", Lit["DELETE"], OnCommandItemClick);
			cmdRenameFolderStandardTemplate = AddCommand(new CommandFolderRename("CmdRenameFolderStandardTemplate"), "CmdRenameFolderStandardTemplate", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdDeleteSampleStandardTemplate = AddCommand(new CommandSampleDelete("CmdDeleteSampleStandardTemplate"), "CmdDeleteSampleStandardTemplate", Lit["DELETE"], OnCommandItemClick);
			cmdCopySampleStandardTemplate = AddCommand(new CommandSampleCopy("CmdCopySampleStandardTemplate"), "CmdCopySampleStandardTemplate", Lit["COPY"], OnCommandItemClick);
			cmdCloneSampleStandardTemplate = AddCommand(new CommandSampleClone("CmdCloneSampleStandardTemplate"), "CmdCloneSampleStandardTemplate", Lit["CLONE"], OnCommandItemClick);
			cmdPasteSampleStandardTemplate = AddCommand(new CommandSamplePaste("CmdPasteSampleStandardTemplate"), "CmdPasteSampleStandardTemplate", Lit["PASTE"], OnCommandItemClick);
			cmdCopyFolderStandardTemplate = AddCommand(new CommandFolderCopy("CmdCopyFolderStandardTemplate"), "CmdCopyFolderStandardTemplate", Lit["COPY"], OnCommandItemClick);
			cmdCloneFolderStandardTemplate = AddCommand(new CommandFolderClone("CmdCloneFolderStandardTemplate"), "CmdCloneFolderStandardTemplate", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderStandardTemplate = AddCommand(new CommandFolderPaste("CmdPasteFolderStandardTemplate"), "CmdPasteFolderStandardTemplate", Lit["PASTE"], OnCommandItemClick);
			cmdRenameSampleStandardTemplate = AddCommand(new CommandSampleRename("CmdRenameSampleStandardTemplate"), "CmdRenameSampleStandardTemplate", Lit["RENAME"], CmdRenameSampleItemClick);
			cmdNewFolderReportTemplate = AddCommand(new CommandFolderNew("CmdNewFolderReportTemplate"), "CmdNewFolderReportTemplate", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderReportTemplate = AddCommand(new CommandFolderDelete("CmdDeleteFolderReportTemplate"), "CmdDeleteFolderReportTemplate", Lit["DELETE"], OnCommandItemClick);
			cmdRenameFolderReportTemplate = AddCommand(new CommandFolderRename("CmdRenameFolderReportTemplate"), "CmdRenameFolderReportTemplate", Lit["RENAME"], CmdRenameFolderItemClick);
			// Report templates have dedicated types for delete, rename, copy and paste. Their
			// rename goes to CmdRenameReportTemplateItemClick instead of the folder or sample
			// rename handlers.
			cmdDeleteReportTemplate = AddCommand(new CommandReportTemplateDelete("CmdDeleteReportTemplate"), "CmdDeleteReportTemplate", Lit["DELETE"], OnCommandItemClick);
			cmdRenameReportTemplate = AddCommand(new CommandReportTemplateRename("CmdRenameReportTemplate"), "CmdRenameReportTemplate", Lit["RENAME"], CmdRenameReportTemplateItemClick);
			cmdCopyReportTemplate = AddCommand(new CommandReportTemplateCopy("CmdCopyReportTemplate"), "CmdCopyReportTemplate", Lit["COPY"], OnCommandItemClick);
			cmdPasteReportTemplate = AddCommand(new CommandReportTemplatePaste("CmdPasteReportTemplate"), "CmdPasteReportTemplate", Lit["PASTE"], OnCommandItemClick);
			cmdCopyFolderReportTemplate = AddCommand(new CommandFolderCopy("CmdCopyFolderReportTemplate"), "CmdCopyFolderReportTemplate", Lit["COPY"], OnCommandItemClick);
			cmdPasteFolderReportTemplate = AddCommand(new CommandFolderPaste("CmdPasteFolderReportTemplate"), "CmdPasteFolderReportTemplate", Lit["PASTE"], OnCommandItemClick);
			cmdNewFolderRecipe = AddCommand(new CommandFolderNew("CmdNewFolderRecipe"), "CmdNewFolderRecipe", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderRecipe = AddCommand(new CommandFolderDelete("CmdDeleteFolderRecipe"), "CmdDeleteFolderRecipe", Lit["DELETE"], OnCommandItemClick);
			cmdCopyFolderRecipe = AddCommand(new CommandFolderCopy("CmdCopyFolderRecipe"), "CmdCopyFolderRecipe", Lit["COPY"], OnCommandItemClick);
			cmdCloneFolderRecipe = AddCommand(new CommandFolderClone("CmdCloneFolderRecipe"), "CmdCloneFolderRecipe", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderRecipe = AddCommand(new CommandFolderPaste("CmdPasteFolderRecipe"), "CmdPasteFolderRecipe", Lit["PASTE"], OnCommandItemClick);
			cmdRenameFolderRecipe = AddCommand(new CommandFolderRename("CmdRenameFolderRecipe"), "CmdRenameFolderRecipe", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdExportFolderRecipe = AddCommand(new CommandFolderExport("CmdExportFolderRecipe"), "CmdExportFolderRecipe", Lit["EXPORT"], OnCommandItemClick);
			cmdEnterpriseExportFolderRecipe = AddCommand(new CommandFolderExportEnterprise("CmdEnterpriseExportFolderRecipe"), "CmdEnterpriseExportFolderRecipe", Lit["ENTERPRISE_EXPORT"], OnCommandItemClick);
			cmdImportFolderRecipe = AddCommand(new CommandFolderPaste("CmdImportFolderRecipe"), "CmdImportFolderRecipe", Lit["IMPORT"], OnImportCommandItemClick);
			// The recipe-folder enterprise import is the only enterprise import routed to
			// OnImportCommandItemClick, the handler the plain imports use. The catalog, standard
			// and QC job enterprise imports go to OnCommandItemClick.
			cmdEnterpriseImportFolderRecipe = AddCommand(new CommandImportEnterprise("CmdEnterpriseImportFolderRecipe"), "CmdEnterpriseImportFolderRecipe", Lit["ENTERPRISE_IMPORT"], OnImportCommandItemClick);
			// Recipe items use the CommandResult family of types. Their rename still goes to
			// CmdRenameSampleItemClick, so that handler receives CommandResultRename items as well
			// as CommandSampleRename items.
			cmdCopyRecipe = AddCommand(new CommandResultCopy("CmdCopyRecipe"), "CmdCopyRecipe", Lit["COPY"], OnCommandItemClick);
			cmdCloneRecipe = AddCommand(new CommandResultClone("CmdCloneRecipe"), "CmdCloneRecipe", Lit["CLONE"], OnCommandItemClick);
			cmdPasteRecipe = AddCommand(new CommandResultPaste("CmdPasteRecipe"), "CmdPasteRecipe", Lit["PASTE"], OnCommandItemClick);
			cmdDispenseRecipe = AddCommand(new CommandResultDispense("CmdDispenseRecipe"), "CmdDispenseRecipe", Lit["DISPENSE"], OnCommandItemClick);
			cmdDeleteRecipe = AddCommand(new CommandResultDelete("CmdDeleteRecipe"), "CmdDeleteRecipe", Lit["DELETE"], OnCommandItemClick);
			cmdRenameRecipe = AddCommand(new CommandResultRename("CmdRenameRecipe"), "CmdRenameRecipe", Lit["RENAME"], CmdRenameSampleItemClick);
			cmdExportRecipe = AddCommand(new CommandResultExport("CmdExportRecipe"), "CmdExportRecipe", Lit["EXPORT"], OnCommandItemClick);
			// CmdSaveRecipeCopy shows the same COPY caption as cmdCopyRecipe but has a different
			// type and name.
			cmdSaveRecipeCopy = AddCommand(new CommandSaveRecipeCopy("CmdSaveRecipeCopy"), "CmdSaveRecipeCopy", Lit["COPY"], OnCommandItemClick);
			cmdSearchRecipes = AddCommand(new CommandSearchRecipe("CmdSearchRecipes"), "CmdSearchRecipes", Lit["SEARCH"], OnCommandItemClick);
			cmdResultReport = AddCommand(new CommandResultReport("CmdResultReport"), "CmdResultReport", Lit["REPORT"], OnCommandItemClick);
			cmdResultReportFromTemplate = AddCommand(new CommandResultReportFromTemplate("CmdResultReportFromTemplate"), "CmdResultReportFromTemplate", Lit["REPORT_FROM_TEMPLATE"], OnCommandItemClick);
			// User1 and User2 are further CommandResultReport instances, the same type as
			// cmdResultReport. The three differ only in name and routing: these two go to
			// SimpleExecute, while cmdResultReport goes to OnCommandItemClick.
			cmdResultReportUser1 = AddCommand(new CommandResultReport("CmdResultReportUser1"), "CmdResultReportUser1", Lit["REPORT"], SimpleExecute);
			cmdResultReportUser2 = AddCommand(new CommandResultReport("CmdResultReportUser2"), "CmdResultReportUser2", Lit["REPORT"], SimpleExecute);
			cmdNewFolderTemplate = AddCommand(new CommandFolderNew("CmdNewFolderTemplate"), "CmdNewFolderTemplate", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderTemplate = AddCommand(new CommandFolderDelete("CmdDeleteFolderTemplate"), "CmdDeleteFolderTemplate", Lit["DELETE"], OnCommandItemClick);
			cmdCopyFolderTemplate = AddCommand(new CommandFolderCopy("CmdCopyFolderTemplate"), "CmdCopyFolderTemplate", Lit["COPY"], OnCommandItemClick);
			cmdCloneFolderTemplate = AddCommand(new CommandFolderClone("CmdCloneFolderTemplate"), "CmdCloneFolderTemplate", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderTemplate = AddCommand(new CommandFolderPaste("CmdPasteFolderTemplate"), "CmdPasteFolderTemplate", Lit["PASTE"], OnCommandItemClick);
			cmdRenameFolderTemplate = AddCommand(new CommandFolderRename("CmdRenameFolderTemplate"), "CmdRenameFolderTemplate", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdExportFolderTemplate = AddCommand(new CommandFolderExport("CmdExportFolderTemplate"), "CmdExportFolderTemplate", Lit["EXPORT"], OnCommandItemClick);
			cmdImportFolderTemplate = AddCommand(new CommandFolderPaste("CmdImportFolderTemplate"), "CmdImportFolderTemplate", Lit["IMPORT"], OnImportCommandItemClick);
			// Templates reuse the CommandResult types used for recipes, so recipe and template
			// items of the same type are told apart only by name. Rename again goes to
			// CmdRenameSampleItemClick.
			cmdCopyTemplate = AddCommand(new CommandResultCopy("CmdCopyTemplate"), "CmdCopyTemplate", Lit["COPY"], OnCommandItemClick);
			cmdCloneTemplate = AddCommand(new CommandResultClone("CmdCloneTemplate"), "CmdCloneTemplate", Lit["CLONE"], OnCommandItemClick);
			cmdPasteTemplate = AddCommand(new CommandResultPaste("CmdPasteTemplate"), "CmdPasteTemplate", Lit["PASTE"], OnCommandItemClick);
			cmdDeleteTemplate = AddCommand(new CommandResultDelete("CmdDeleteTemplate"), "CmdDeleteTemplate", Lit["DELETE"], OnCommandItemClick);
			cmdRenameTemplate = AddCommand(new CommandResultRename("CmdRenameTemplate"), "CmdRenameTemplate", Lit["RENAME"], CmdRenameSampleItemClick);
			// The can folder group has no copy, export or import items. The can items themselves
			// have dedicated types, and rename, new and new-like-selected have their own handlers.
			cmdNewFolderCan = AddCommand(new CommandFolderNew("CmdNewFolderCan"), "CmdNewFolderCan", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdCloneFolderCan = AddCommand(new CommandFolderClone("CmdCloneFolderCan"), "CmdCloneFolderCan", Lit["CLONE"], OnCommandItemClick);
			cmdPasteFolderCan = AddCommand(new CommandFolderPaste("CmdPasteFolderCan"), "CmdPasteFolderCan", Lit["PASTE"], OnCommandItemClick);
			cmdDeleteFolderCan = AddCommand(new CommandFolderDelete("CmdDeleteFolderCan"), "CmdDeleteFolderCan", Lit["DELETE"], OnCommandItemClick);
			cmdRenameFolderCan = AddCommand(new CommandFolderRename("CmdRenameFolderCan"), "CmdRenameFolderCan", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdCanRename = AddCommand(new CommandCanRename("CmdCanRename"), "CmdCanRename", Lit["RENAME"], CmdCanRenameItemClick);
			cmdCanNew = AddCommand(new CommandCanNew("CmdCanNew"), "CmdCanNew", Lit["CAN_NEW"], CmdCanNewItemClick);
			// This is a second CommandCanNew instance. It differs from cmdCanNew in name, in its
			// CAN_NEW_LIKE_SELECTED caption and in its CmdCanNewLikeSelectedItemClick handler.
			cmdCanNewFromTemplate = AddCommand(new CommandCanNew("CmdCanNewFromTemplate"), "CmdCanNewFromTemplate", Lit["CAN_NEW_LIKE_SELECTED"], CmdCanNewLikeSelectedItemClick);
			// These two names begin with Command rather than the Cmd prefix the other items use. A
			// lookup must spell them as CommandCanDelete and CommandCanClone.
			cmdCanDelete = AddCommand(new CommandCanDelete("CommandCanDelete"), "CommandCanDelete", Lit["DELETE"], OnCommandItemClick);
			cmdCanClone = AddCommand(new CommandCanClone("CommandCanClone"), "CommandCanClone", Lit["CLONE"], OnCommandItemClick);
			cmdCanPaste = AddCommand(new CommandCanPaste("CmdCanPaste"), "CmdCanPaste", Lit["PASTE"], OnCommandItemClick);
			cmdNewFolderProductionData = AddCommand(new CommandFolderNew("CmdNewFolderProductionData"), "CmdNewFolderProductionData", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderProductionData = AddCommand(new CommandFolderDelete("CmdDeleteFolderProductionData"), "CmdDeleteFolderProductionData", Lit["DELETE"], OnCommandItemClick);
			cmdRenameFolderProductionData = AddCommand(new CommandFolderRename("CmdRenameFolderProductionData"), "CmdRenameFolderProductionData", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdNewFolderQCMethod = AddCommand(new CommandFolderNew("CmdNewFolderQCMethod"), "CmdNewFolderQCMethod", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			// The new QC template command has its own type and goes to CmdNewQcTemplateItemClick,
			// unlike the plain BarButtonItem cmdNewQCMethod, which uses CmdNewQcItemClick.
			cmdNewQCTemplate = AddCommand(new CommandNewQCTemplate("CmdNewQCTemplate"), "CmdNewQCTemplate", Lit["NEW"], CmdNewQcTemplateItemClick);
			cmdDeleteFolderQCMethod = AddCommand(new CommandFolderDelete("CmdDeleteFolderQCMethod"), "CmdDeleteFolderQCMethod", Lit["DELETE"], OnCommandItemClick);
			cmdRenameFolderQCMethod = AddCommand(new CommandFolderRename("CmdRenameFolderQCMethod"), "CmdRenameFolderQCMethod", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdRenameFolderQCJob = AddCommand(new CommandFolderRename("CmdRenameFolderQCJob"), "CmdRenameFolderQCJob", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdNewFolderQCJob = AddCommand(new CommandFolderNew("CmdNewFolderQCJob"), "CmdNewFolderQCJob", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdCopyFolderQCJob = AddCommand(new CommandFolderCopy("CmdCopyFolderQCJob"), "CmdCopyFolderQCJob", Lit["COPY"], OnCommandItemClick);
			cmdPasteFolderQCJob = AddCommand(new CommandFolderPaste("CmdPasteFolderQCJob"), "CmdPasteFolderQCJob", Lit["PASTE"], OnCommandItemClick);
			// The field names are plural (cmdSearchQCJobs, cmdDeleteFolderQCJobs), but the item
			// names CmdSearchQCJob and CmdDeleteFolderQCJob are singular.
			cmdSearchQCJobs = AddCommand(new CommandSearchQCJob("CmdSearchQCJob"), "CmdSearchQCJob", Lit["SEARCH"], OnCommandItemClick);
			cmdDeleteFolderQCJobs = AddCommand(new CommandFolderDelete("CmdDeleteFolderQCJob"), "CmdDeleteFolderQCJob", Lit["DELETE"], OnCommandItemClick);
			cmdExportFolderQCJob = AddCommand(new CommandFolderExport("CmdExportFolderQCJob"), "CmdExportFolderQCJob", Lit["EXPORT"], OnCommandItemClick);
			cmdImportFolderQCJob = AddCommand(new CommandFolderPaste("CmdImportFolderQCJob"), "CmdImportFolderQCJob", Lit["IMPORT"], OnImportCommandItemClick);
			// From this folder report onward, almost every QC command goes to SimpleExecute. The
			// exceptions are cmdEditQCJob, which uses CmdEditQcItemClick, and the QC job
			// enterprise import, which uses OnCommandItemClick.
			cmdReportFolderQCJob = AddCommand(new CommandFolderReport("CmdReportFolderQCJob"), "CmdReportFolderQCJob", Lit["REPORT"], SimpleExecute);
			cmdReportFromTemplateFolderQCJob = AddCommand(new CommandFolderReportFromTemplate("CmdReportFromTemplateFolderQCJob"), "CmdReportFromTemplateFolderQCJob", Lit["REPORT_FROM_TEMPLATE"], SimpleExecute);
			// CommandCopyQC, CommandCloneQC, CommandDeleteQC and CommandRenameQC are each
			// instantiated twice, once for QC jobs here and once for QC methods below. The Job or
			// Method suffix in the name is the only difference between the pairs.
			cmdCopyQCJob = AddCommand(new CommandCopyQC("CmdCopyQCJob"), "CmdCopyQCJob", Lit["COPY"], SimpleExecute);
			cmdReportQCJob = AddCommand(new CommandReportQC("CmdReportQCJob"), "CmdReportQCJob", Lit["REPORT"], SimpleExecute);
			// This is one of three CommandReportQC instances with the same REPORT caption and
			// handler. Only the names CmdReportQCJob, CmdReportQCJobOption1 and
			// CmdReportQCJobOption2 separate them.
			cmdReportQCJobOption1 = AddCommand(new CommandReportQC("CmdReportQCJobOption1"), "CmdReportQCJobOption1", Lit["REPORT"], SimpleExecute);
			cmdReportQCJobOption2 = AddCommand(new CommandReportQC("CmdReportQCJobOption2"), "CmdReportQCJobOption2", Lit["REPORT"], SimpleExecute);
			cmdReportQCJobFromTemplate = AddCommand(new CommandReportQCFromTemplate("CmdReportQCJobFromTemplate"), "CmdReportQCJobFromTemplate", Lit["REPORT_FROM_TEMPLATE"], SimpleExecute);
			cmdPasteQCJob = AddCommand(new CommandPasteQC("CmdPasteQCJob"), "CmdPasteQCJob", Lit["PASTE"], SimpleExecute);
			cmdPasteQCTemplate = AddCommand(new CommandPasteQCTemplate("CmdPasteQCTemplate"), "CmdPasteQCTemplate", Lit["PASTE"], SimpleExecute);
			cmdCloneQCJob = AddCommand(new CommandCloneQC("CmdCloneQCJob"), "CmdCloneQCJob", Lit["CLONE"], SimpleExecute);
			cmdDeleteQCJob = AddCommand(new CommandDeleteQC("CmdDeleteQCJob"), "CmdDeleteQCJob", Lit["DELETE"], SimpleExecute);
			cmdRenameQCJob = AddCommand(new CommandRenameQC("CmdRenameQCJob"), "CmdRenameQCJob", Lit["RENAME"], SimpleExecute);
			cmdEditQCJob = AddCommand(new CommandEditQC("CmdEditQCJob"), "CmdEditQCJob", Lit["EDIT"], CmdEditQcItemClick);
			// This type is built with an object initializer that sets Name, not with a name
			// argument. AddCommand assigns the same string again immediately afterwards, so if the
			// two ever differ, the AddCommand argument wins.
			cmdLoadQcEf = AddCommand(new CommandLoadQcEf { Name = "CmdLoadQcEf" }, "CmdLoadQcEf", Lit["OPEN"], SimpleExecute);
			cmdCopyQCMethod = AddCommand(new CommandCopyQC("CmdCopyQCMethod"), "CmdCopyQCMethod", Lit["COPY"], SimpleExecute);
			cmdCloneQCMethod = AddCommand(new CommandCloneQC("CmdCloneQCMethod"), "CmdCloneQCMethod", Lit["CLONE"], SimpleExecute);
			cmdDeleteQCMethod = AddCommand(new CommandDeleteQC("CmdDeleteQCMethod"), "CmdDeleteQCMethod", Lit["DELETE"], SimpleExecute);
			cmdRenameQCMethod = AddCommand(new CommandRenameQC("CmdRenameQCMethod"), "CmdRenameQCMethod", Lit["RENAME"], SimpleExecute);
			cmdExportQCJobEnterprise = AddCommand(new CommandExportQCEnterprise("CmdExportQCJobEnterprise"), "CmdExportQCJobEnterprise", Lit["ENTERPRISE_EXPORT"], SimpleExecute);
			cmdEnterpriseImportQcJob = AddCommand(new CommandImportEnterprise("CmdEnterpriseImportQcJob"), "CmdEnterpriseImportQcJob", Lit["ENTERPRISE_IMPORT"], OnCommandItemClick);
			// The product template group is the only one with a cut command. Here delete and
			// rename go to SimpleExecute, while copy, cut, clipboard export and paste go to
			// OnCommandItemClick.
			cmdNewFolderProductTemplate = AddCommand(new CommandFolderNew("CmdNewFolderProductTemplate"), "CmdNewFolderProductTemplate", Lit["NEW_FOLDER"], CmdNewFolderItemClick);
			cmdDeleteFolderProductTemplate = AddCommand(new CommandFolderDelete("CmdDeleteFolderProductTemplate"), "CmdDeleteFolderProductTemplate", Lit["DELETE"], OnCommandItemClick);
			cmdRenameFolderProductTemplate = AddCommand(new CommandFolderRename("CmdRenameFolderProductTemplate"), "CmdRenameFolderProductTemplate", Lit["RENAME"], CmdRenameFolderItemClick);
			cmdDeleteProductTemplate = AddCommand(new CommandProductTemplateDelete("CmdDeleteProductTemplate"), "CmdDeleteProductTemplate", Lit["DELETE"], SimpleExecute);
			cmdRenameProductTemplate = AddCommand(new CommandProductTemplateRename("CmdRenameProductTemplate"), "CmdRenameProductTemplate", Lit["RENAME"], SimpleExecute);
			cmdCopyProductTemplate = AddCommand(new CommandProductTemplateCopy("CmdCopyProductTemplate"), "CmdCopyProductTemplate", Lit["COPY"], OnCommandItemClick);
			cmdCutProductTemplate = AddCommand(new CommandProductTemplateCut("CmdCutProductTemplate"), "CmdCutProductTemplate", Lit["CUT"], OnCommandItemClick);
			// The field reads ExportToClipboardProductTemplate, but the name is
			// CmdExportProductTemplateToClipboard and the caption is COPY_TO_CLIPBOARD.
			cmdExportToClipboardProductTemplate = AddCommand(new CommandProductTemplateExportToClipboard("CmdExportProductTemplateToClipboard"), "CmdExportProductTemplateToClipboard", Lit["COPY_TO_CLIPBOARD"], OnCommandItemClick);
			cmdPasteProductTemplate = AddCommand(new CommandProductTemplatePaste("CmdPasteProductTemplate"), "CmdPasteProductTemplate", Lit["PASTE"], OnCommandItemClick);
			// This is the only command built with a second constructor argument: the string form
			// of Permissions.Permission.ChangeBrandFolder.Oid, evaluated once when the item is
			// created. Its click goes to CmdFolderPropertiesItemClick, which no other item here
			// uses.
			cmdBrandFolderProperties = AddCommand(new CommandFolderProperties("CmdBrandFolderProperties", Permissions.Permission.ChangeBrandFolder.Oid.ToString()), "CmdBrandFolderProperties", Lit["PROPERTIES"], CmdFolderPropertiesItemClick);
		}

		/// <summary>
		/// The method is generic, so the caller gets back the same concrete type it passed in and
		/// can store it in a field of that type without a cast. The BarItem constraint is what
		/// makes Name, Caption and ItemClick available. The method neither removes earlier handlers
		/// nor checks whether barMenuManager already holds the item, so each item must be passed in
		/// only once.
		/// </summary>
		private T AddCommand<T>(T item, string name, string caption, ItemClickEventHandler itemClick) where T : BarItem
		{
			// Name and Caption are set before the item is added, so it enters barMenuManager.Items
			// already carrying the name that lookups and the click handlers rely on.
			item.Name = name;
			item.Caption = caption;
			// The += adds to any handlers the item already has. Passing the same item twice would
			// attach the handler twice and make one click run it twice. The guard at the top of
			// InitCommands prevents that for the items built there.
			item.ItemClick += itemClick;
			// The pattern match picks out CommandBase-derived items, and all of them feed the
			// single CmdOnProgressChanged handler. The plain BarButtonItem instances, such as
			// cmdRefreshRootNode, fail the test and get no progress subscription.
			if (item is CommandBase command)
			{
				command.OnProgressChanged += CmdOnProgressChanged;
			}
			// Adding the item registers it with the bar manager, after which it can be found
			// through barMenuManager.Items by its Name. Nothing here removes items, so each call
			// grows the collection by one.
			barMenuManager.Items.Add(item);
			// Returning the same instance lets each line of InitCommands create, configure,
			// register and store a command in a single statement.
			return item;
		}
	}
}
