/*
 * Runs jobs without a user interface, each chosen by a command-line switch: recipe exports, a blob
 * dump, a CSV-based recipe import that replaces a result folder, and a database backup. Progress
 * is reported to the console, the Windows Application event log and the shared logger.
 * RunCmdLineTasks checks each switch in a fixed order, and each job first logs in. Logging in
 * starts the persistence layer with a connection string and calls DoLogin, which checks the user,
 * records a usage entry, collects permissions from the user's groups and roles, and stores a
 * claims principal in the shared IUserState. Permission checks read that principal, so a login
 * must come before each check.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.AppState.CmdLine;
using Selratia.Biz.DBAdmin;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataImport.PriroZa;
using Selratia.DataLayer;
using Selratia.Database;
using Selratia.Data.DataBrowser;
using Selratia.Domain;
using Selratia.Domain.ColibriPaths;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportUI;
using Selratia.Permissions;
using DevExpress.XtraEditors;
using Microsoft.Data.SqlClient;
using Status = Selratia.Database.ColibriDatabase.LOGIN_RESULT;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Client
{
    /// <summary>
    /// Does the CommandLine processing and executes not GUI actions
    /// </summary>
    public class CmdLineController
    {
        /// <summary>
        /// Resolved once, when the class is first used. ObjectFactory may be null at that point,
        /// which leaves Log null, so every use goes through Log?.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        /// <summary>
        /// Runs the commands and returns true if at least one command was run
        /// </summary>
        /// <returns></returns>
        public static bool RunCmdLineTasks()
        {
            // The switches are independent: several can be set in one run, and each matching block
            // executes in turn. Every block that runs sets this to true even when its login,
            // permission check or work fails, so the result means a job was attempted, not that it
            // succeeded.
            bool cmdExecuted = false;
            
            if (CmdLineArgsController.Instance.Args.EnterpriseExport)
            {
                // Any exception from the login, folder lookup or export lands in the catch below.
                // The catch logs the message and stack trace and still counts the command as
                // executed.
                try
                {
                    WriteToWinEventLog("LoginForm CommandLine EnterpriseExport");
                    // The principal is read right after login. The !loggedIn branch is tested
                    // first, so a failed login never reaches the permission check.
                    bool loggedIn = DoLoginForCmdLineCommands();
                    var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
                    if (!loggedIn)
                    {
                        WriteToWinEventLog("Login to Colibri failed !");
                    }
                    else if (principal == null || !principal.HasColibriPermission(Permission.EnterpriseExport))
                    {
                        WriteToWinEventLog("!EnterpriseExport doesn't have the permission: ENTERPRISE_EXPORT! Stopping export!");
                    }
                    else
                    {
                        // Default source folder path when no folder switch is given. The export
                        // still runs on it; the event log entry only notes the missing parameter.
                        string folder = ":Paints";
                        if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.EnterpriseExportFolder))
                        {
                            folder = CmdLineArgsController.Instance.Args.EnterpriseExportFolder;
                        }
                        else
                        {
                            WriteToWinEventLog("EnterpriseExportFolder not given as parameter!");
                        }
                        var recipeExporter = new ImporterExporter();
                        // The two calls differ only in the delimiter: a null or empty Delimiter
                        // switch selects ":".
                        if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.Delimiter))
                        {
                            recipeExporter.RecipesOfFolderToXml(folder, CmdLineArgsController.Instance.Args.Delimiter);
                        }
                        else
                        {
                            recipeExporter.RecipesOfFolderToXml(folder, ":");
                        }
                        Log?.Info(("EnterpriseExport " + folder + " done"));
                        WriteToWinEventLog("EnterpriseExport " + folder + " done");
                    }
                    cmdExecuted = true;
                }
                catch (Exception e)
                {
                    WriteToWinEventLog("Error CommandLine EnterpriseExport " + e.Message);
                    WriteToWinEventLog("Error CommandLine EnterpriseExport " + e.StackTrace);
                    Log?.Error("Error CommandLine EnterpriseExport ", e);
                    cmdExecuted = true;
                }
            }
            // Same login, permission check and folder default as the block above. This variant
            // exports folder by folder, using the optional HeaderXslt and FooterXslt switches, and
            // folds the delimiter default into one expression.
            if (CmdLineArgsController.Instance.Args.EnterpriseExportPerFolder)
            {
                try
                {
                    WriteToWinEventLog("LoginForm CommandLine EnterpriseExportPerFolder");
                    bool loggedIn = DoLoginForCmdLineCommands();
                    var user = ServiceLocator.ObjectFactory.Create<IUserState>();
                    var principal = user.Principal;
                    if (!loggedIn)
                    {
                        WriteToWinEventLog("Login to Colibri failed !");
                    }
                    else if (principal == null || !principal.HasColibriPermission(Permission.EnterpriseExport))
                    {
                        WriteToWinEventLog("!EnterpriseExport doesn't have the permission: ENTERPRISE_EXPORT! Stopping export!");
                    }
                    else
                    {
                        string folder = ":Paints";
                        if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.EnterpriseExportFolder))
                        {
                            folder = CmdLineArgsController.Instance.Args.EnterpriseExportFolder;
                        }
                        else
                        {
                            WriteToWinEventLog("EnterpriseExportFolder not given as parameter!");
                        }

                        string delimiter = String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.Delimiter) ? ":" : CmdLineArgsController.Instance.Args.Delimiter;

                        var recipeExportPerFolder = new RecipeExportPerFolder();
                        // HeaderXslt and FooterXslt are passed on as given, with no null or empty
                        // checks here.
                        recipeExportPerFolder.ExportRecipesPerFolder(folder, CmdLineArgsController.Instance.Args.HeaderXslt, CmdLineArgsController.Instance.Args.FooterXslt, delimiter);
                        Log?.Info(("EnterpriseExportPerFolder " + folder + " done"));
                        WriteToWinEventLog("EnterpriseExportPerFolder " + folder + " done");
                    }
                    cmdExecuted = true;
                }
                catch (Exception e)
                {
                    WriteToWinEventLog("Error CommandLine EnterpriseExportPerFolder " + e.Message);
                    WriteToWinEventLog("Error CommandLine EnterpriseExportPerFolder " + e.StackTrace);
                    Log?.Error("Error CommandLine EnterpriseExportPerFolder ", e);
                    cmdExecuted = true;
                }
            }

            // Third export variant with the same login, permission and folder rules. It writes to
            // the file named by the ExportFile switch through an IProLeitRecipeExporter, and its
            // success and error texts reuse the plain EnterpriseExport wording.
            if (CmdLineArgsController.Instance.Args.EnterpriseExportK)
            {
                try
                {
                    WriteToWinEventLog("LoginForm CommandLine EnterpriseExportK");
                    bool loggedIn = DoLoginForCmdLineCommands();
                    var user = ServiceLocator.ObjectFactory.Create<IUserState>();
                    var principal = user.Principal;
                    if (!loggedIn)
                    {
                        WriteToWinEventLog("Login to Colibri failed !");
                    }
                    else if (principal == null || !principal.HasColibriPermission(Permission.EnterpriseExport))
                    {
                        WriteToWinEventLog("!EnterpriseExportK doesn't have the permission: ENTERPRISE_EXPORT! Stopping export!");
                    }
                    else
                    {
                        string folder = ":Paints";
                        if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.EnterpriseExportFolder))
                        {
                            folder = CmdLineArgsController.Instance.Args.EnterpriseExportFolder;
                        }
                        else
                        {
                            WriteToWinEventLog("EnterpriseExportFolder not given as parameter!");
                        }
                        IProLeitRecipeExporter exporter = new ProLeitRecipeExporterV1();
                        if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.Delimiter))
                        {
                            exporter.RecipesOfFolderToVelnotecXml(folder, CmdLineArgsController.Instance.Args.ExportFile, 1, CmdLineArgsController.Instance.Args.Delimiter);
                        }
                        else
                        {
                            exporter.RecipesOfFolderToVelnotecXml(folder, CmdLineArgsController.Instance.Args.ExportFile, 1, ":");
                        }
                        Log?.Info(("EnterpriseExport " + folder + " done"));
                        WriteToWinEventLog("EnterpriseExport " + folder + " done");
                    }
                    cmdExecuted = true;
                }
                catch (Exception e)
                {
                    WriteToWinEventLog("Error CommandLine EnterpriseExport " + e.Message);
                    WriteToWinEventLog("Error CommandLine EnterpriseExport " + e.StackTrace);
                    Log?.Error("Error CommandLine EnterpriseExport ", e);
                    cmdExecuted = true;
                }

            }


            // There is no try/catch and no permission check here, and the login result is only
            // logged. The lookup runs even after a failed login, so an exception thrown here
            // leaves RunCmdLineTasks and the later blocks do not run.
            if (CmdLineArgsController.Instance.Args.BlobSpy)
            {
                // Unlike the other jobs, this login falls back to built-in defaults for the
                // connection string, user and password, and it returns false instead of throwing
                // on errors.
                var login = DoLoginForCmdLineCommandsWithArgsOrDefaults();
                Log?.Info(("cmdLine db loginOK: " + login.ToString()));
                // The BlobSpyString switch value goes to the shared InplaceBlobber singleton, and
                // the XML it returns is printed and logged.
                string content = Selratia.DataLayer.SharedBlob.InplaceBlobber.Instance.GetBlobbedXml(CmdLineArgsController.Instance.Args.BlobSpyString);
                Console.WriteLine("BlobSpy \n" + content);
                Log?.Info(("BlobSpy \n" + content));
                cmdExecuted = true;

            }

            // Import pipeline: log in, find the existing destination folder and build a temporary
            // folder with child folders from the mapping file. Then convert the input CSV, split
            // it into chunks and import each chunk into the temporary folder. Finally rename both
            // folders and delete the old folder together with its results.
            if (CmdLineArgsController.Instance.Args.EnterpriseImport)
            {
                try
                {
                    // Progress log in the configuration folder; because the writer opens the file
                    // in overwrite mode, each run replaces the previous log.
                    StreamWriter log = new StreamWriter(Selratia.Domain.WinForms.Services.ColibriPaths.Instance.ConfigurationPath + "\\import.log");
                    // The login outcome below is only written to the logs; the import goes on
                    // whether or not it succeeded.
                    WriteToWinEventLog("LoginForm CommandLine EnterpriseImport");

                    //also opening settings
                    if (DoLoginForCmdLineCommands())
                    {
                        WriteToWinEventLog("Login to Colibri successful");
                        log.WriteLine("[" + DateTime.Now + "] Login to Colibri successful");
                        // MaskPassword replaces any password in the logged connection string with
                        // asterisks, and yields an empty string if the switch value cannot be
                        // parsed.
                        log.WriteLine("[" + DateTime.Now + "] Login to database: " + MaskPassword(CmdLineArgsController.Instance.Args.ConnectionString));
                    }
                    else
                    {
                        WriteToWinEventLog("Login to Colibri failed !");
                        log.WriteLine("[" + DateTime.Now + "] Login to Colibri failed !");
                    }

                    // Destination folder path from the command line. It is looked up below with
                    // ':' as the separator and later becomes the new name of the temporary folder.
                    string importIgpFolder = CmdLineArgsController.Instance.Args.EnterpriseImportFolder;
                    string importFile = "";
                    string templateMappingFile = "";
                    string folderMappingFile = "";
                    // Path.GetTempPath ends with a backslash, so the concatenation gives a doubled
                    // backslash, which Replace collapses. For example, "C:\Temp\" plus
                    // "\testConverter.csv" becomes "C:\Temp\testConverter.csv".
                    string convertedFile = (Path.GetTempPath() + "\\testConverter.csv").Replace("\\\\", "\\");
                    Console.WriteLine(convertedFile);
                    // A missing switch leaves its path empty and the import continues. An empty
                    // mapping path makes the FileStream constructor throw ArgumentException, which
                    // the FileNotFoundException handlers below do not catch, so the outer catch
                    // handles it.
                    if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.ImportFile))
                    {
                        importFile = CmdLineArgsController.Instance.Args.ImportFile;
                        log.WriteLine("[" + DateTime.Now + "] File to import: " + importFile);
                    }
                    else
                    {
                        WriteToWinEventLog("enterpriseImportFile not given as parameter!");
                        log.WriteLine("[" + DateTime.Now + "] File to import not found !");
                    }
                    if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.ImportTemplateMapping))
                    {
                        templateMappingFile = CmdLineArgsController.Instance.Args.ImportTemplateMapping;
                        log.WriteLine("[" + DateTime.Now + "] Template Mapping File: " + templateMappingFile);
                    }
                    else
                    {
                        WriteToWinEventLog("importTemplateMapping not given as parameter!");
                        log.WriteLine("[" + DateTime.Now + "] Template Mapping File not found !");
                    }
                    if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.ImportFolderMapping))
                    {
                        folderMappingFile = CmdLineArgsController.Instance.Args.ImportFolderMapping;
                        log.WriteLine("[" + DateTime.Now + "] Folder Mapping File: " + folderMappingFile);
                    }
                    else
                    {
                        WriteToWinEventLog("importFolderMapping not given as parameter!");
                        log.WriteLine("[" + DateTime.Now + "] Folder Mapping File not found !");
                    }

                    // Loads the result folders and builds an in-memory tree. The same folders data
                    // set is edited later, when the old destination folder is removed.
                    var folders = Folders.GetFolders(FolderType.Result, true);
                    Folder folder = Folder.CreateFolderTree(folders, FolderType.Result);
                    // GetFolder resolves a ':'-separated path. A null result means no existing
                    // folder; the rename and delete steps below are then skipped, and only the
                    // temporary folder is renamed.
                    Folder folderIGP = folder.GetFolder(importIgpFolder, ':');
                    if (folderIGP != null)
                    {
                        Log?.Info(("Folder " + importIgpFolder + " found " + folderIGP.Name + " " + folderIGP.Path));
                        log.WriteLine("[" + DateTime.Now + "] Destination folder: " + importIgpFolder);
                    }
                    else
                    {
                        Log?.Error(("Folder " + importIgpFolder + " NOT found!"));
                        log.WriteLine("[" + DateTime.Now + "] Destination folder " + importIgpFolder + " could not be found");
                    }
                    // Recipes are imported into this temporary folder first, so the existing
                    // destination folder stays in place until conversion and import have finished.
                    Folder folderIGP_temp = folder.CreateFolderPath("tempFolder");

                    FileStream templateMappingStream;
                    // A missing mapping file shows a modal message box and returns true at once,
                    // which also skips every later job, including the backup.
                    try
                    {
                        templateMappingStream = new FileStream(templateMappingFile, FileMode.Open);
                    }
                    catch (FileNotFoundException ex)
                    {
                        MessageBox.Show(ex.InnerException?.ToString() ?? ex.Message, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return true;
                    }
                    // Template keys are the first two CSV columns joined together; see
                    // GetTemplateMapping.
                    Dictionary<string, string> templateMapping = GetTemplateMapping(templateMappingStream);

                    FileStream folderMappingStream;
                    try
                    {
                        folderMappingStream = new FileStream(folderMappingFile, FileMode.Open);
                    }
                    catch (FileNotFoundException ex)
                    {
                        MessageBox.Show(ex.InnerException?.ToString() ?? ex.Message, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return true;
                    }
                    // This also creates one child folder under the temporary folder for each
                    // mapped target, so the target folders exist before any recipe is imported.
                    Dictionary<string, string> folderMapping = GetFolderMapping(folderMappingStream, folderIGP_temp);

                    // now the convertion
                    var converter = new AS400CSVConverterForm(templateMapping, folderMapping);
                    // The converter writes its output to convertedFile and returns a status text,
                    // which is echoed to the console and the import log.
                    string result = converter.Convert(importFile, convertedFile);
                    Console.WriteLine(result);
                    log.WriteLine("[" + DateTime.Now + "] " + result);

                    ImporterExporter recipeExporter = new ImporterExporter();

                    if (convertedFile.Length == 0)
                    {
                        WriteToWinEventLog("Conversion file empty");
                        log.WriteLine("[" + DateTime.Now + "] Import file conversion failed !");
                    }
                    else
                    {
                        UserSettings.Instance.ImportFile = convertedFile;
                        log.WriteLine("[" + DateTime.Now + "] Import file successfully converted");
                    }
                    string importStyleSheet = CmdLineArgsController.Instance.Args.ImportStyleSheet;
                    if (importStyleSheet.Length == 0)
                    {
                        WriteToWinEventLog("Style sheet not given as parameter");
                        log.WriteLine("[" + DateTime.Now + "] Import style sheet was not found ! !");
                    }
                    else
                    {
                        UserSettings.Instance.ImportStyleSheet = importStyleSheet;
                        log.WriteLine("[" + DateTime.Now + "] Import style sheet: " + importStyleSheet);
                    }
                    ImportExportSettings.LoadRecipeImportSettingsFromStyleSheet(importStyleSheet);
                    // The three option flags are combined bitwise. The Fixate switch decides
                    // whether non-colorants are imported as fixed.
                    UserSettings.Instance.ImportRecipeOptions = IMPORT_OPTIONS.IgpSelected | IMPORT_OPTIONS.SubFoldersSelected | IMPORT_OPTIONS.FolderStructureSelected;
                    UserSettings.Instance.ImportNonColorantsAsFixed = CmdLineArgsController.Instance.Args.Fixate;

                    //only a fraction of recipes is imported
                    int fileCount = 0;
                    // Splits the converted file into numbered chunk files of at most 500 lines
                    // each, named by replacing the last four characters (".csv") with "_N.csv",
                    // e.g. testConverter_0.csv, testConverter_1.csv. fileCount ends as the number
                    // of chunks written, and Encoding.Default is used for both reading and
                    // writing.
                    FileStream fs = new FileStream(convertedFile, FileMode.Open);
                    using (StreamReader strmR = new StreamReader(fs, Encoding.Default))
                    {
                        // Rewinding and discarding the reader's buffer makes reading start at the
                        // first byte, wherever the stream was positioned.
                        fs.Position = 0;
                        strmR.DiscardBufferedData();
                        string line = strmR.ReadLine();
                        int i = 0;
                        while (line != null)
                        {
                            StreamWriter tempFile = new StreamWriter(convertedFile.Substring(0, convertedFile.Length - 4) + "_" + fileCount + ".csv", false, Encoding.Default);
                            // create files of 500 lines
                            for (; line != null && i < 500; i++)
                            {
                                tempFile.WriteLine(line);
                                line = strmR.ReadLine();
                            }
                            tempFile.Close();
                            line = strmR.ReadLine();    // skip last line
                            fileCount++; //count up number of files
                            i = 0;
                        }
                        strmR.Close();
                    }

                    // One import call per chunk, and the result texts of all chunks are joined
                    // into one report. The value 20000 is only the builder's starting capacity.
                    StringBuilder contentBuilder = new StringBuilder(20000);
                    for (int g = 0; g < fileCount; g++)
                    {
                        // UserSettings.ImportFile is pointed at the current chunk before each
                        // XmLtoRecipe call, which imports into the temporary folder's row.
                        UserSettings.Instance.ImportFile =
                            convertedFile.Substring(0, convertedFile.Length - 4) + "_" + g + ".csv";
                        contentBuilder.Append(recipeExporter.XmLtoRecipe(folderIGP_temp.FolderRow, null, null, false));
                    }
                    string content = contentBuilder.ToString();
                    Console.WriteLine(content);
                    log.WriteLine("[" + DateTime.Now + "] " + content);

                    // rename folder
                    if (folderIGP != null)
                    {
                        // The old destination is renamed with an "_old" suffix and saved before
                        // the temporary folder takes over its name.
                        folderIGP.FolderRow.Name = folderIGP.FolderRow.Name + "_old";
                        folderIGP.FolderRow.ModificationDate = DateTime.UtcNow;
                        Folders.SaveFolders((FolderDS)folderIGP.FolderRow.Table.DataSet);
                    }

                    // rename new folder
                    folderIGP_temp.FolderRow.Name = importIgpFolder;
                    // ModificationDate is set in UTC, and the change is saved through the FolderDS
                    // that owns the row.
                    folderIGP_temp.FolderRow.ModificationDate = DateTime.UtcNow;
                    Folders.SaveFolders((FolderDS)folderIGP_temp.FolderRow.Table.DataSet);

                    //delete old folder if exists
                    if (folderIGP != null)
                    {
                        // Fetches the old folder together with its child folders and walks the
                        // rows from last to first. For each row, its results are loaded and
                        // deleted, then the folder row itself is deleted and saved.
                        FolderDS oldtb = folders.SelectFolderWithChildFolder(folderIGP.FolderRow.Folder_OID);
                        for (int i = oldtb.Folder.Count - 1; i >= 0; i--)
                        {
                            FolderDS.FolderRow row = oldtb.Folder[i];
                            Guid folderOid = row.Folder_OID;
                            ResultDS resultDS = new ResultDS();
                            resultDS.Clear();
                            // Fills resultDS with the results of this folder. Each result is
                            // marked deleted, and DeleteResultsBulk is called with the data set.
                            Folders.GetFolderResultToDelete(resultDS, folderOid);

                            for (int j = resultDS.Result.Count - 1; j >= 0; j--)
                            {
                                resultDS.Result[j].Delete();
                                BusinessLayer.Results.DeleteResultsBulk(resultDS);
                            }
                            row.Delete();
                            // After the deletion is saved, the matching row is also deleted from
                            // the folders set loaded at the start. AcceptChanges then drops it
                            // there, so the cached set matches the database without another save.
                            Folders.SaveFolders(oldtb);

                            ((FolderDS)folders).Folder.FindByFolder_OID(folderOid).Delete();
                            ((FolderDS)folders).Folder.AcceptChanges();
                            ((FolderDS)folders).UserGroup_Folder.AcceptChanges();
                        }
                    }

                    //delete temporary converted file
                    try
                    {
                        // Deletes each chunk file and then the full converted file. A failure here
                        // is only reported, and the import still counts as executed.
                        for (int g = 0; g < fileCount; g++)
                            File.Delete(convertedFile.Substring(0, convertedFile.Length - 4) + "_" + g + ".csv");
                        File.Delete(convertedFile);
                        log.WriteLine("[" + DateTime.Now + "] Temporary converted file " + convertedFile + " correctly deleted.");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        log.WriteLine("[" + DateTime.Now + "] Temporary converted file " + convertedFile + " could not be correctly deleted !");
                    }
                    log.Close();
                    cmdExecuted = true;
                }
                catch (Exception e)
                {
                    // Any exception from the import steps ends up here; it is logged with its
                    // stack trace and the command still counts as executed.
                    WriteToWinEventLog("Error CommandLine EnterpriseImport " + e.Message);
                    WriteToWinEventLog("Error CommandLine EnterpriseImport " + e.StackTrace);
                    Log?.Error("Error CommandLine EnterpriseImport ", e);
                    cmdExecuted = true;
                }
            }
            // run backup if inidicated
            if (!string.IsNullOrEmpty(CmdLineArgsController.Instance.Args.BackupFile))
            {
                // A non-empty BackupFile switch triggers a backup. The flag is set first, so the
                // command counts even when the login or the backup fails.
                cmdExecuted = true;
                string errorMessage = null;
                // Passes the switch values straight through: unlike the parameterless login
                // helper, no defaults replace an empty connection string, user or password.
                if (DoLoginForCmdLineCommands(CmdLineArgsController.Instance.Args.ConnectionString,
                                              CmdLineArgsController.Instance.Args.Userid,
                                              CmdLineArgsController.Instance.Args.Password))
                {
                    var user = ServiceLocator.ObjectFactory.Create<IUserState>();
                    var principal = user.Principal;
                    // The backup requires AdminDbAllowed. Without it, a message is written
                    // directly and errorMessage stays null, so no second entry follows.
                    if (principal.HasColibriPermission(Permission.AdminDbAllowed))
                    {
                        if (!ColibriDatabase.Backup(CmdLineArgsController.Instance.Args.BackupFile))
                        {
                            errorMessage = "Backup failed";
                        }
                    }
                    else
                    {
                        WriteToWinEventLog("Backup failed: Missing Permission");
                    }
                }
                else
                {
                    errorMessage = "Backup failed: Login failed";
                }
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    WriteToWinEventLog(errorMessage);
                }
            }
            // DirectShutdown forces a true result even when no job ran.
            if (CmdLineArgsController.Instance.Args.DirectShutdown)
            {
                return true;
            }

            return cmdExecuted;

        }

        /// <summary>
        /// initializes and returns the folder matching
        /// </summary>
        /// <param name="folderMappingStream"></param>
        /// <param name="tempImportFolder"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetFolderMapping(Stream folderMappingStream, Folder tempImportFolder)
        {
            // Reads from the start of the stream and skips line one as a header. Every later line
            // with exactly two comma-separated fields maps the trimmed source to the trimmed
            // target and creates a child folder named after the target under tempImportFolder;
            // other lines are ignored. For example, "A01, Blues" maps "A01" to "Blues". A repeated
            // source makes Add throw ArgumentException before its folder is created. Closing the
            // reader also closes the stream that was passed in.
            using (StreamReader strmR = new StreamReader(folderMappingStream, Encoding.Default))
            {
                Dictionary<string, string> folderMapping = new Dictionary<string, string>();
                folderMappingStream.Position = 0;
                strmR.DiscardBufferedData();
                // Every child folder is created with only the default folder access group.
                FolderCreationOption option = new FolderCreationOption(FolderCreationGroupInheritanceEnum.UseOnlyDefaultFolderAccessGroup);

                string line = strmR.ReadLine();
                line = strmR.ReadLine();         // first line is only headline

                while (line != null)
                {
                    var values = line.Split(',');
                    if (values.Length == 2)
                    {
                        folderMapping.Add(values[0].Trim(), values[1].Trim());
                        tempImportFolder.AddNewChildFolder(values[1].Trim(), string.Empty, option); //  return value can be ignored since it is cached
                    }
                    line = strmR.ReadLine();
                }

                strmR.Close();

                return folderMapping;
            }
        }

        /// <summary>
        /// returns the template mapping
        /// </summary>
        /// <param name="templateMappingStream"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetTemplateMapping(Stream templateMappingStream)
        {
            // Uses the same header-skipping reader. Lines with exactly three fields map the first
            // two trimmed fields, joined together, to the third: "X, 12, Tpl" gives key "X12" for
            // "Tpl". The join has no separator, so "X1,2,A" and "X,12,B" produce the same key and
            // the second Add throws ArgumentException.
            using (StreamReader strmR = new StreamReader(templateMappingStream, Encoding.Default))
            {
                Dictionary<string, string> templateMapping = new Dictionary<string, string>();
                templateMappingStream.Position = 0;
                strmR.DiscardBufferedData();

                string line = strmR.ReadLine();
                line = strmR.ReadLine();         // first line is only headline

                while (line != null)
                {
                    var values = line.Split(',');
                    if (values.Length == 3)
                    {
                        templateMapping.Add(values[0].Trim() + values[1].Trim(), values[2].Trim());
                    }
                    line = strmR.ReadLine();
                }

                strmR.Close();

                return templateMapping;
            }
        }

        /// <summary>
        /// returns true when login with commandline arguments was okay
        /// works with args
        /// </summary>
        /// <returns></returns>
        private static bool DoLoginForCmdLineCommandsWithArgsOrDefaults()
        {
            // The connection string, user and password each fall back to a built-in default when
            // their switch is null or empty. Any exception, for example from Init, is swallowed
            // and reported as false. The default catalog differs from the one in the parameterless
            // overload below.
            try
            {
                // take default values, replace with cmdline values if something is there
                string conString = @"Persist Security Info=True;User ID=ColibriClient;Password=<db-password>;Initial Catalog=VelnotecTrunk;Data Source=(local)\COLIBRI;";
                if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.ConnectionString))
                {
                    conString = CmdLineArgsController.Instance.Args.ConnectionString;
                }

                // Username
                string userName = "Administrator";
                if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.Userid))
                {
                    userName = CmdLineArgsController.Instance.Args.Userid;
                }

                // Password
                string pw = "password";
                if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.Password))
                {
                    pw = CmdLineArgsController.Instance.Args.Password;
                }

                return DoLoginForCmdLineCommands(conString, userName, pw);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// returns true when login with commandline arguments was okay
        /// </summary>
        /// <returns></returns>
        private static bool DoLoginForCmdLineCommands()
        {
            // take default values, replace with cmdline values if something is there
            string conString = @"Persist Security Info=True;User ID=ColibriClient;Password=<db-password>;Initial Catalog=CaldeTixSmall4Trunk;Data Source=(local)\COLIBRI;";
            // There is no try/catch here, so errors from Init or the login reach the catch block
            // of the calling job in RunCmdLineTasks.
            if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.ConnectionString))
            {
                conString = CmdLineArgsController.Instance.Args.ConnectionString;
            }

            // Username
            string userName = "Administrator";
            if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.Userid))
            {
                userName = CmdLineArgsController.Instance.Args.Userid;
            }

            // Password
            string pw = "password";
            if (!String.IsNullOrEmpty(CmdLineArgsController.Instance.Args.Password))
            {
                pw = CmdLineArgsController.Instance.Args.Password;
            }

            return DoLoginForCmdLineCommands(conString, userName, pw);
        }

        /// <summary>
        /// The shorter overloads pass on with silentLogin false and loginEvent null.
        /// </summary>
        public static Status DoLogin(string userName, string password, bool checkLicense)
        {
            return DoLogin(userName, password, checkLicense, false);
        }

        public static Status DoLogin(string userName, string password, bool checkLicense, bool silentLogin)
        {
            return DoLogin(userName, password, checkLicense, silentLogin, null);
        }

        public static Status DoLogin(string userName, string password, bool checkLicense, bool silentLogin, string loginEvent)
        {
            try
            {
                // Credentials are checked first. Any status other than LOGIN_AS_OK is returned at
                // once, without recording usage or changing the current principal. groupIds is
                // filled by this call and later used for roles, permissions and the identity.
                Status loginStatus = ColibriDatabase.LoginAndGetUserGroupIDs(out var groupIds, userName, password, silentLogin);
                if (loginStatus != Status.LOGIN_AS_OK)
                {
                    return loginStatus;
                }

                // A null or empty event name is recorded as "LOGIN".
                if (string.IsNullOrEmpty(loginEvent))
                {
                    loginEvent = "LOGIN";
                }

                var usage = new ColibriUsageBo();
                usage.ColibriUsageSet.AddColibriUsageEntry(userName, loginEvent);
                // SaveAsync is not awaited, so the login continues while the usage entry is being
                // saved.
                usage.SaveAsync();
                // roleIds receives the user's roles as a by-product of GetPermissionsAndRoles.
                IDictionary<Guid, string> roleIds = new Dictionary<Guid, string>();
                var permissions = GetPermissionsAndRoles(SelratiaPersistenceManager.Instance.ConnectionString, userName,
                    groupIds, roleIds);

                var settingsRepository = ServiceLocator.ObjectFactory.Create<ISettingsRepository>();
                // The async settings load runs on the thread pool, and .Result blocks until it
                // finishes, so its continuations do not need the calling thread's synchronization
                // context. If there are no group settings, all three default group ids stay null.
                var groupSettings = Task.Run(
                    () => settingsRepository.LoadGroupSettingsAsync(userName, CancellationToken.None)).Result;
                var currentFolderAccessGroupOid = groupSettings?.FolderAccessGroupOid;
                var inkMatchDefaultGroupOid = groupSettings?.InkMatchDefaultGroupOid;
                var evaluationDefaultGroupOid = groupSettings?.EvaluationDefaultGroupOid;
                // Builds the identity through a scoped IClaimsIdentityFactory with an empty second
                // name argument, time zone and language, no AD lookup and no custom groups.
                var principal = new ClaimsPrincipal(DiContainer
                    .CreateScoped<IClaimsIdentityFactory>().CreateClaimsIdentity(userName, "", groupIds, permissions,
                        selratiaUserOid: null, createFromAd: false, customUserGroups: new List<Tuple<IDictionary<Guid, string>, string>>(),
                        timezoneId: string.Empty, isoLanguageCode: string.Empty,
                        folderAccessDefaultGroup: currentFolderAccessGroupOid,
                        inkMatchDefaultGroup: inkMatchDefaultGroupOid,
                        evaluationDefaultGroup: evaluationDefaultGroupOid));

                // The permission checks in RunCmdLineTasks later read this principal from
                // IUserState.
                ServiceLocator.ObjectFactory.Create<IUserState>().SetPrincipal(principal);

                return loginStatus;
            }
            catch (Exception e)
            {
                return Status.LOGIN_AS_GENERIC_ERROR;
            }
        }

        /// <summary>
        /// returns true when login with commandline arguments was okay
        /// </summary>
        /// <returns></returns>
        private static bool DoLoginForCmdLineCommands(string connectionString, string userName, string password)
        {
            // Init must run before DoLogin so that the login and the permission lookups use this
            // connection string; checkLicense is always true on this path.
            SelratiaPersistenceManager.Init(connectionString, true);
            return DoLogin(userName, password, true) == Status.LOGIN_AS_OK;
        }

        public static bool DoLoginForCmdLineCommands(string connectionString, string userName, string password, bool silentLogin)
        {
            // Same as the private overload, but silentLogin is forwarded to the database login.
            SelratiaPersistenceManager.Init(connectionString, true);
            return DoLogin(userName, password, true, silentLogin) == Status.LOGIN_AS_OK;
        }

        internal static ISet<string> GetPermissionsAndRoles(string connectionString, string userName, IDictionary<Guid, string> userGroups, IDictionary<Guid, string> userRoles)
        {
            // Permissions are collected in a set, so a permission granted by several roles appears
            // only once. Each entry is the permission GUID's string form in upper case.
            ISet<string> permissions = new HashSet<string>();
            var dataLayer = new UserGroupDO();
            // roles already include colibri admin rights!
            RoleDS roleDS = new RoleDS();
            // Roles are loaded for every group id of the user. userRoles is supplied by the caller
            // and receives each new role id and name once, keeping any entries it already held.
            dataLayer.GetRoles(roleDS, userGroups.Keys);
            foreach (var roleRow in roleDS.Role)
            {
                if (!userRoles.ContainsKey(roleRow.Role_OID))
                {
                    userRoles.Add(roleRow.Role_OID, roleRow.Name);
                }
            }

            // get permissions
            foreach (var rolePermissionRow in roleDS.Role_Permission)
            {
                permissions.Add((rolePermissionRow.Permission_OID.ToString()).ToUpper());
            }
            dataLayer.Dispose();

            // A user named "administrator", in any letter case, also gets these seven
            // admin-related permissions, whatever the roles grant.
            if (userName.ToLower() == "administrator")
            {
                permissions.Add(Permission.AdminDbAllowed.Id);
                permissions.Add(Permission.AdminUserAllowed.Id);
                permissions.Add(Permission.AdminGroupAllowed.Id);
                permissions.Add(Permission.AdminRoleAllowed.Id);
                permissions.Add(Permission.ChangePasswordAllowed.Id);
                permissions.Add(Permission.ShowAllGroupsAllowed.Id);
                permissions.Add(Permission.ChangeDefaultGroupAllowed.Id);
            }
            return permissions;
        }

        private static string MaskPassword(string connectionString)
        {
            try
            {
                // A null string is treated as empty. "Data Source=x;Password=abc" comes back as
                // "Data Source=x;Password=*****"; strings without a password come back as rebuilt
                // by the builder, and a string that cannot be parsed gives an empty result.
                var builder = new SqlConnectionStringBuilder(connectionString ?? string.Empty);
                if (!string.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "*****";
                }
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static void WriteToWinEventLog(string msg)
        {
            // always using the framenwork logging for IGP altogether
            Console.WriteLine("Colibri " + msg);
            try
            {
                // The source is registered in the Application log only when it does not exist yet.
                if (!EventLog.SourceExists("Colibri"))
                {
                    EventLog.CreateEventSource("Colibri", "Application");
                    Console.WriteLine("CreatedEventSource Colibri");
                    // wait since first call takes information to register with an unknown time consumption
                    Thread.Sleep(5000);
                }

                var myLog = new EventLog
                {
                    Source = "Colibri"
                };
                myLog.WriteEntry(msg);
                // The shared logger gets the message only after the event log write succeeds; if
                // it fails, only the console receives the error details.
                Log?.Info(msg);
            }
            catch (Exception e)
            {
                Console.WriteLine("Write to Win Event Log failed! Colibri " + e.Message);
                Console.WriteLine("Write to Win Event Log failed! Colibri " + e.StackTrace);
            }
        }

        private static void GetIgpImportSettingsAndLogin()
        {
            // Reads the connection string, user and password from the first matching elements of
            // IGPSettings.xml in the configuration folder and logs in with them. The login result
            // is discarded, and a missing file or element throws.
            var doc = new XmlDocument();
            doc.Load($"{Selratia.Domain.ColibriPaths.ColibriPathProvider.Paths.ConfigurationPath}{Path.DirectorySeparatorChar}IGPSettings.xml");
            var conString = doc.GetElementsByTagName("ColibriConnectionString")[0].InnerText;
            var user = doc.GetElementsByTagName("ColibriUser")[0].InnerText;
            var pw = doc.GetElementsByTagName("ColibriPassword")[0].InnerText;
            DoLoginForCmdLineCommands(conString, user, pw);
        }
    }
}
