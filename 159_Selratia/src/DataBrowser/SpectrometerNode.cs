/*
 * Tree node bound to a spectrometer driver, which fetches sample and folder data sets through that
 * driver. The node type decides whether the base node is a root. For a target-by-group folder
 * whose driver reports the rename capability, it also adds a rename command to the node's command
 * list. The folder and sample getters pass the node's DeviceCapability to the driver, except the
 * by-target sample download, which always uses DownloadTarget.
 */
using System.Diagnostics;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Legacy.Abstractions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;

namespace Selratia.DataBrowser
{
    class SpectrometerNode : SelratiaNode
    {
        private readonly ISpectroDriverV2 driver;
        private NODE_TYPE nodeType;
        private DeviceCapability deviceCapability;
        private readonly CommandSpectrometerGroupRename cmdRenameSpectrometerGroup;
        
        public enum NODE_TYPE
        {
            ROOT,
            FIXED_FOLDER,
            FOLDER,
            TARGET_BY_GROUP_FOLDER,
            SAMPLES_BY_TARGET_FOLDER
        }

        public SpectrometerNode(NODE_TYPE nodeType, BarManager mainBarManager, PopupMenu mainPopUp,
            ISpectroDriverV2 driver)
            : base(nodeType == NODE_TYPE.ROOT, mainBarManager, mainPopUp, null)
        {
            this.driver = driver;
            this.nodeType = nodeType;
            // The base node's data object is the node type itself.
            dataObject = nodeType;

            // If either condition fails, cmdRenameSpectrometerGroup stays null and the commands
            // array is left unchanged.
            if (driver.GetDeviceCapabilities().ContainsKey(DeviceCapability.RenameSpectrometerGroup) &&
                nodeType == NODE_TYPE.TARGET_BY_GROUP_FOLDER)
            {
                cmdRenameSpectrometerGroup = new CommandSpectrometerGroupRename(LiteralsResx.RENAME);
                cmdRenameSpectrometerGroup.Caption = LiteralsResx.RENAME;
                cmdRenameSpectrometerGroup.ItemClick += CmdRenameSpectrometerGroupOnItemClick;
                // Arrays have a fixed size, so the commands are copied into an array one longer
                // and the rename command goes last. For example, three commands become four, with
                // rename at index 3.
                var tempCommands = new BarItem[commands.Length + 1];
                System.Array.Copy(commands, tempCommands, commands.Length);
                tempCommands[commands.Length] = cmdRenameSpectrometerGroup;
                commands = tempCommands;
            }
        }
        
        /// <summary>
        /// Callers must set this before using the capability-based getters; until then it holds the
        /// enum's default value.
        /// </summary>
        public DeviceCapability DeviceCapability
        {
            [DebuggerStepThrough]
            get { return deviceCapability; }
            [DebuggerStepThrough]
            set { deviceCapability = value; }
        }

        public NODE_TYPE NodeType
        {
            [DebuggerStepThrough]
            get { return nodeType; }
            [DebuggerStepThrough]
            set { nodeType = value; }
        }

        public ISpectroDriverV2 Driver
        {
            [DebuggerStepThrough]
            get { return driver; }
        }

        public SampleDS GetSampleDS(System.Guid folderId, string name, CancellationToken cancellationToken = default)
        {
            return driver.DownloadSamples(deviceCapability, folderId, false, name, cancellationToken);
        }

        public FolderDS GetSamplesFolder(CancellationToken cancellationToken = default)
        {
            return driver.GetSamplesFolder(deviceCapability, cancellationToken);
        }

        public FolderDS GetTargetFolders(CancellationToken cancellationToken = default)
        {
            return driver.GetTargetFolders(deviceCapability, cancellationToken);
        }

        public SampleDS GetSamplesDsByTarget(System.Guid targetId, string name, CancellationToken cancellationToken = default)
        {
            // Uses the fixed DownloadTarget capability instead of the node's stored one.
            return driver.DownloadSamples(DeviceCapability.DownloadTarget, targetId, false, name, cancellationToken);
        }
        
        private void CmdRenameSpectrometerGroupOnItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            // Passes this node and its driver to the command, which performs the rename.
            cmdRenameSpectrometerGroup.Execute(this, this.driver);
        }
    }
}
