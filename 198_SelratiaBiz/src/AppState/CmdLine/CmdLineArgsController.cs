/*
 * Lazily created singleton that turns command-line arguments into one CommandLineArguments object.
 * Init walks each argument and splits it at its first colon into a switch, which keeps the colon,
 * and a value. It lowercases and trims the switch, then matches it against known switches.
 * Switches ending in a colon store their value, and several also turn off the splash screen. An
 * unrecognised argument with no split value becomes the file argument. Calling Init again writes
 * into the same object, so later arguments overwrite earlier ones.
 */
using System;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;

namespace Selratia.Biz.AppState.CmdLine
{
    public class CmdLineArgsController : ICmdLineArgsController
    {
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so concurrent first reads of Instance
        /// still share one controller. The private constructor prevents other instances.
        /// </summary>
        private static readonly Lazy<ICmdLineArgsController> Controller = new Lazy<ICmdLineArgsController>(()=> new CmdLineArgsController());
        private CmdLineArgsController()
        {
            Args = new CommandLineArguments();
        }

        public static ICmdLineArgsController Instance => Controller.Value;

        /// <summary>
        /// A null array throws on enumeration and an empty array changes nothing. A switch given
        /// twice keeps the value from its last occurrence.
        /// </summary>
        public void Init(string[] args)
        {
            foreach (var singleArg in args)
            {
                string cmdLine = singleArg;

                string argument = null;
                // IndexOf finds the first colon only, so later colons stay in the value. For
                // example, "/database:C:\db\x.fdb" has its colon at 9, giving switch "/database:"
                // and value "C:\db\x.fdb".
                var pos = singleArg.IndexOf(':');
                // A colon at index 0 or 1, or as the last character, is not treated as a
                // separator. If such an argument matches no switch, it is recorded as File. For
                // example, "/nosplash" only sets ShowSplashScreen, while "c:\x" only sets File
                // because its colon is at index 1.
                if ((pos > 1) && (pos < singleArg.Length - 1))
                {
                    // The colon is kept in the switch text, which is why most case labels end with
                    // ':'.
                    cmdLine = singleArg.Substring(0, pos + 1);
                    argument = singleArg.Substring(pos + 1);
                }

                // Only the switch is lowercased and trimmed. The value keeps its original case and
                // spacing, so "/UserId:Admin" stores "Admin".
                cmdLine = cmdLine.ToLower().Trim();
                switch (cmdLine)
                {
                    case "/nosplash":
                        Args.ShowSplashScreen = false;
                        break;
                    // A switch with nothing after the colon is not split, because the colon is the
                    // last character. It still matches here, but its value is null, so
                    // "/database:" sets DatabasePath to null.
                    case "/database:":
                        Args.DatabasePath = argument;
                        break;
                    case "/userid:":
                        Args.Userid = argument;
                        break;
                    case "/password:":
                        Args.Password = argument;
                        break;
                    case "/encryptedpassword:":
                        Args.EncryptedPassword = argument;
                        break;
                    case "/sessionid:":
                        Args.Sessionid = argument;
                        break;
                    case "/licensefile:":
                        Args.LicenseFile = argument;
                        break;
                    case "/skin:":
                        Args.Skin = argument;
                        break;
                    case "/standardoid:":
                        Args.StandardOid = argument;
                        break;
                    case "/joboid:":
                        Args.JobOid = argument;
                        break;
                    case "/noprejit":
                        Args.NoPreJit = true;
                        break;
                    case "/correctstandardoid:":
                        Args.CorrectStandardOid = argument;
                        break;
                    case "/backupfile:":
                        Args.BackupFile = argument;
                        Args.ShowSplashScreen = false;
                        break;
                    // Switches without a colon label match only when no value follows.
                    // "/igpimport:x" becomes "/igpimport:", reaches the default case with a value
                    // and is ignored.
                    case "/igpimport":
                        Args.IgpImport = true;
                        Args.ShowSplashScreen = false;
                        break;
                    case "/enterpriseexport:": // die verschiedenen Exportvarianten
                    // The two labels cover "/enterpriseexport:folder", which stores the folder,
                    // and a bare "/enterpriseexport" or "/enterpriseexport:", which leaves the
                    // folder null. All three export switches write the same
                    // EnterpriseExportFolder, so the last one given decides it.
                    case "/enterpriseexport":
                        Args.EnterpriseExport = true;
                        Args.EnterpriseExportFolder = argument;
                        Args.ShowSplashScreen = false;
                        break;
                    case "/enterpriseexportperfolder:": // die verschiedenen Exportvarianten
                    case "/enterpriseexportperfolder":
                        Args.EnterpriseExportPerFolder = true;
                        Args.EnterpriseExportFolder = argument;
                        Args.ShowSplashScreen = false;
                        break;
                    case "/headerxslt:":
                        Args.HeaderXslt = argument;
                        break;
                    case "/footerxslt:":
                        Args.FooterXslt = argument;
                        break;
                    case "/enterpriseexportk:": // die verschiedenen Exportvarianten
                    case "/enterpriseexportk":
                        Args.EnterpriseExportK = true;
                        Args.EnterpriseExportFolder = argument;
                        Args.ShowSplashScreen = false;
                        break;
                    case "/delimiter:":
                        Args.Delimiter = argument;
                        break;
                    case "/exportfile:":
                        Args.ExportFile = argument;
                        break;
                    case "/connectionstring:":
                        Args.ConnectionString = argument;
                        break;
                    case "/blobspy:":
                    case "/blobspy":
                        // Both forms assign the value, so the bare form sets BlobSpyString to
                        // null.
                        Args.BlobSpyString = argument;
                        Args.ShowSplashScreen = false;
                        break;
                    case "/code:":
                    case "/code":
                        Args.CodeString = argument;
                        break;
                    case "/enterpriseimport:":
                        Args.EnterpriseImport = true;
                        Args.ImportFile = argument;
                        Args.ShowSplashScreen = false;
                        break;
                    case "/importstylesheet:":
                        Args.ImportStyleSheet = argument;
                        break;
                    case "/importtemplatemapping:":
                        Args.ImportTemplateMapping = argument;
                        break;
                    case "/importfoldermapping:":
                        Args.ImportFolderMapping = argument;
                        break;
                    case "/importfolder:":
                        Args.EnterpriseImportFolder = argument;
                        break;
                    case "/importoptions:":
                        Args.ImportOptions = argument;
                        break;
                    case "/directshutdown":
                        Args.DirectShutdown = true;
                        break;
                    case "/fixatenoncolorants":
                    // The value after the colon is ignored; only the Fixate flag is set.
                    case "/fixatenoncolorants:":
                        Args.Fixate = true;
                        break;
                    // An unknown switch that carries a value is dropped silently. Anything else
                    // unmatched is stored as File exactly as typed, untrimmed and in original
                    // case, and the last such argument wins.
                    default:
                        if (argument == null)
                        {
                            Args.File = singleArg;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Only the constructor assigns Args, so every Init call fills the same instance.
        /// </summary>
        public CommandLineArguments Args { get; private set; }
    }
}
