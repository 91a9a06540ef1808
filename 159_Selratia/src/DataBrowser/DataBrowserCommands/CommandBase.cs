/*
 * Base for the data browser's commands, each of which is a DevExpress bar button whose Name
 * selects its behaviour. Subclasses override Execute and UserInterface, and long-running commands
 * report through OnProgressChanged and poll CheckCancellationPending. Copy commands build
 * clipboard text from the command's key, then '|', then each compressed data set followed by a
 * newline and '|', and finally the database info XML. EnableByClipboardData reads text of that
 * shape back and checks its leading key against stringKeyForDataCheckClipBoard before it enables a
 * paste command.
 */
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Selratia.Biz.Datasets;
using Selratia.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Services.Compressors;
using Selratia.Ui.Message.Windows;

using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public abstract class CommandBase : BarButtonItem
    {
        /// <summary>
        /// Backing field for Visible; set it through the property so that the DevExpress Visibility
        /// follows it.
        /// </summary>
        protected bool visible;

        /// <summary>
        /// Key that this command writes at the start of clipboard text and expects there when
        /// pasting. While it is null, a paste command's Enabled state is left untouched.
        /// </summary>
        protected string stringKeyForDataCheckClipBoard;

        /// <summary>
        /// Null when no object factory is registered, which is why every call on it uses the
        /// null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        protected static readonly MessageBoxHelper Message = MessageBoxHelper.Instance;

        /// <summary>
        /// Exposed read-only through PreventFurtherUserInput, so only subclasses can set it.
        /// </summary>
        protected bool preventFurtherUserInput;

        public event ProgressEventHandler OnProgressChanged;

        public virtual void FireProgressChanged(ProgressEventArgs e) => OnProgressChanged?.Invoke(this, e);

        /// <summary>
        /// Returns true only when a worker exists and cancellation has been requested, and clears
        /// the progress display first. A null worker means the command cannot be cancelled and
        /// yields false.
        /// </summary>
        internal virtual bool CheckCancellationPending(BackgroundWorker worker)
        {
            if (worker != null && worker.CancellationPending)
            {
                ResetProgressInfo();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends a progress event with all-zero numbers and empty texts so that listeners clear
        /// their display.
        /// </summary>
        internal void ResetProgressInfo() => FireProgressChanged(new ProgressEventArgs(0, 0, "", "", 0, 0, null, null));

        protected CommandBase()
        {
        }

        protected CommandBase(string name)
        {
            Name = name;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StringKeyForDataCheckClipBoard
        {
            get { return stringKeyForDataCheckClipBoard; }
            set { stringKeyForDataCheckClipBoard = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; 
                // Only Always and Never are used, so the item is either fully shown or fully
                // hidden.
                Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

		/// <summary>
		/// Every read creates a new DatabaseInfoCreator and a new data set; nothing is cached.
		/// </summary>
		protected DatabaseInfoDS DbInfo => new DatabaseInfoCreator().CreateDatabaseInfoDs();

        /// <summary>
        /// The default does nothing and returns false; subclasses override it to run the command.
        /// </summary>
        public virtual bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker) => false;

        /// <summary>
        /// Sets Enabled for this command from the paste target and the clipboard text. Only the 19
        /// paste command names listed below inspect the text; every other command is simply
        /// enabled.
        /// </summary>
        public void EnableByClipboardData(SelratiaNode targetNode, string clipboardXml)
        {
            switch (Name)
            {
                case "CmdPasteFolderBacking":
                case "CmdPasteFolderCatalog":
                case "CmdPasteSampleBacking":
                case "CmdPasteSampleCatalog":
                case "CmdPasteFolderCalibrationBacking":
                case "CmdPasteSampleCalibrationBacking":
                case "CmdPasteFolderStandard":
                case "CmdPasteFolderTemplate":
                case "CmdPasteSampleStandard":
                case "CmdPasteReportTemplate":
                case "CmdPasteFolderRecipe":
                case "CmdPasteFolderReportTemplate":
                case "CmdPasteFolderQCJob":
                case "CmdPasteColorantSet":
                case "CmdPasteFolderCan":
                case "CmdPasteSampleStandardTemplate":
                case "CmdPasteRecipe":
                case "CmdPasteTemplate":
                case "CmdCanPaste":
                    if (stringKeyForDataCheckClipBoard != null)
                    {
                        // Starts out disabled, so every early return below leaves the paste
                        // command off.
                        Enabled = false;
                        var o = Clipboard.GetDataObject();
                        // Only the presence of text on the clipboard is checked here; the content
                        // that gets parsed is the clipboardXml argument.
                        if ((o != null) && (o.GetDataPresent(DataFormats.Text)))
                        {
                            if (CheckClipboardStringForCommand(clipboardXml))
                            {
                                // Text without any '|' has no key segment, so the command stays
                                // disabled.
                                var indexOfFirstSeparator = clipboardXml.IndexOf('|');
                                if (indexOfFirstSeparator == -1)
                                {
                                    return;
                                }
                                var clipBoardKey = clipboardXml.Substring(0, indexOfFirstSeparator);
                                // For "K|abc|xml" the first '|' is at index 1 and the second at
                                // index 5, so the key is "K" and the first data segment is
                                // Substring(2, 3) = "abc".
                                var indexOfSecondSeparator = clipboardXml.IndexOf('|',
                                    indexOfFirstSeparator + 1);

                                switch (clipBoardKey)
                                {
                                    // These nine keys carry a compressed FolderDS in the first
                                    // data segment and need both separators.
                                    case "{87673B62-BEAF-4D48-9F3F-222CBAA27C5E}":
                                    case "{34D01C60-5339-4F58-9908-8CF40D83146C}":
                                    case "{412E06DC-B54E-4087-A263-C5220564329F}":
                                    case "{F7319112-3AF3-40AA-B357-E50F01DD8B92}":
                                    case "{369615C5-7454-44a8-A539-D42FE76261DA}":
                                    case "{4E94D1E7-677C-415E-8BD5-D1D12FD9B652}":
                                    case "{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}":
                                    case "{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}":
                                    case "{1E9C7A30-2C67-42A9-8C40-BABEFDA2CC9B}":
                                        if (indexOfSecondSeparator == -1)
                                        {
                                            return;
                                        }
                                        var folderDs =
                                            StreamCompressor.DeCompressToDataSet<FolderDS>(clipboardXml.Substring(
                                                    indexOfFirstSeparator + 1, indexOfSecondSeparator - indexOfFirstSeparator - 1));
                                        // Refuses the paste when the copied folder is the target
                                        // node or one of its ancestors, so a folder cannot be
                                        // pasted into itself or below itself. Only the first
                                        // folder row is checked.
                                        Enabled = !IsFolderToPasteParentFolder(folderDs.Folder[0], targetNode);
                                        break;
                                    // This key and the next one also need a second separator, but
                                    // they enable the command without decoding the data.
                                    case "{7229F511-33E7-4DAC-963A-73F9FF61FEB9}":
                                        if (indexOfSecondSeparator == -1)
                                        {
                                            return;
                                        }
                                        Enabled = true;
                                        break;
                                    case "{6103B530-6D34-45B8-BAAC-587F53CE30CB}":
                                        if (indexOfSecondSeparator == -1)
                                        {
                                            return;
                                        }
                                        Enabled = true;
                                        break;
                                    // These eleven keys enable the command as soon as the prefix
                                    // check has passed, with no second separator required.
                                    case "{9191E212-59E2-4091-8AF3-AE27412B93F9}":
                                    case "{886DC4E8-9544-4B77-82C3-345D4FF42988}":
                                    case "{389DA011-80C6-4E83-9345-C258F026E991}":
                                    case "{206AB476-1E8B-42E9-A0FC-27F187129F90}":
                                    case "{6A20F0D0-6947-41B5-8897-BDA588ABC498}":
                                    case "{15C0D309-1BAB-4492-966C-0F583EF3C7AB}":
                                    case "{53979987-8970-4EDE-B7C4-A86517DF2958}":
                                    case "{E88B7A93-B316-4548-8D83-4103C694A1A7}":
                                    case "{864F535C-A86C-4701-8CC1-06BBABF47571}":
                                    case "{74F905DF-A413-4840-B383-28C2AD36CCA0}":
                                    case "{482A8B21-D4F7-454B-9732-9DCD910A053F}":
                                        Enabled = true;
                                        break;
                                    // Any other key disables the command.
                                    default:
                                        Enabled = false;
                                        break;
                                }
                            }
                        }
                    }

                    break;
                default:
                    // Logs only on the change from disabled to enabled, so repeated calls on an
                    // already enabled command write nothing.
                    if (!Enabled)//only if it is not yet enabled
                    {
                        Log?.Info($@"per default enabling (not yet enabled) command: {Name} {GetType().Name}");
                    }
                    Enabled = true;
                    return;
            }
        }


        /// <summary>
        /// Walks from the target node up through its parents and returns true as soon as a node's
        /// folder OID equals the source folder's. The root ends the walk with false and is never
        /// compared, and a root target returns false at once.
        /// </summary>
        private static bool IsFolderToPasteParentFolder(FolderDS.FolderRow sourceFolderRow, SelratiaNode targetNode)
        {
            if (targetNode.IsRoot)
            {
                return false;
            }

            while (true)
            {
                if (sourceFolderRow.Folder_OID == targetNode.FolderRow.Folder_OID)
                {
                    return true;
                }
                targetNode = (SelratiaNode)targetNode.Parent;
                if (targetNode.IsRoot)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns whether the clipboard text starts with this command's key. Two keys also accept
        /// text that starts with other keys: the first accepts one extra key and the second accepts
        /// two.
        /// </summary>
        private bool CheckClipboardStringForCommand(string clipboardString)
        {
            bool returnValue = false;
            switch (stringKeyForDataCheckClipBoard)
            {
                case "{389DA011-80C6-4E83-9345-C258F026E991}":
                    if (clipboardString.StartsWith(stringKeyForDataCheckClipBoard) || clipboardString.StartsWith("{E88B7A93-B316-4548-8D83-4103C694A1A7}"))
                    {
                        returnValue = true;
                    }
                    break;
                case "{9191E212-59E2-4091-8AF3-AE27412B93F9}":
                    if (clipboardString.StartsWith(stringKeyForDataCheckClipBoard) || clipboardString.StartsWith("{E88B7A93-B316-4548-8D83-4103C694A1A7}"))
                    {
                        returnValue = true;
                    }
                    if (clipboardString.StartsWith(stringKeyForDataCheckClipBoard) || clipboardString.StartsWith("{864F535C-A86C-4701-8CC1-06BBABF47571}"))
                    {
                        returnValue = true;
                    }
                    break;
                default:
                    returnValue = clipboardString.StartsWith(stringKeyForDataCheckClipBoard);
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Hook for subclasses to attach themselves to the data browser control; the base does
        /// nothing.
        /// </summary>
        public virtual void UserInterface(CtrlDataBrowser theCtrlDataBrowser) { }

        public bool PreventFurtherUserInput { get { return preventFurtherUserInput; } }

        /// <summary>
        /// Uses this command's key and a freshly built database info XML.
        /// </summary>
        protected string GetClipboardString(DataSet[] dataSets) => GetClipboardString(dataSets, stringKeyForDataCheckClipBoard, ((DataSet)DbInfo).GetXml());

        /// <summary>
        /// For two data sets the result is key|c1\n|c2\n|dbInfoXml, where c1 and c2 are the
        /// compressed sets. The database info always forms the last segment, so an empty array
        /// gives key|dbInfoXml.
        /// </summary>
        protected static string GetClipboardString(DataSet[] dataSets, string stringKeyForDataCheckClipBoard,
            string dbInfoXml)
        {
            StringBuilder buffer = new StringBuilder(1024);
            buffer.Append(stringKeyForDataCheckClipBoard);
            buffer.Append('|');
            foreach (DataSet dataSet in dataSets)
            {
                StreamCompressor.Compress(dataSet, buffer);
                buffer.Append("\n");
                buffer.Append('|');
            }
            buffer.Append(dbInfoXml);

            return buffer.ToString();
        }

        /// <summary>
        /// Unlike DbInfo, this obtains the creator from the object factory; it is static so that
        /// code without a command instance can build the same database info.
        /// </summary>
        public static DatabaseInfoDS CreateDatabaseInfoDs() => ServiceLocator.ObjectFactory.Create<DatabaseInfoCreator>().CreateDatabaseInfoDs();
	}
}
