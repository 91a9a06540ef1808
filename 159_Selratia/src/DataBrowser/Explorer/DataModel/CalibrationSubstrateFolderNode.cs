/*
 * Defines the calibration-substrate branch of the explorer tree. The public constructor builds the
 * root with no folder and a CalibrationBacking folder collection; it passes no lazy-load argument,
 * so the base class decides that value. Child nodes come from CreateFolderNode and share the
 * parent's collection and lazy-load flag. The root takes its label from the CALIBRATION_SUBSTRATES
 * literal, and samples are shown in a SampleDetailControl.
 */
using System;
using System.Drawing;
using Selratia.BusinessObject;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.Explorer.DataModel
{
    internal class CalibrationSubstrateFolderNode : FolderNode
    {
        public CalibrationSubstrateFolderNode()
            : base(null, new FolderCollectionImpl(FolderType.CalibrationBacking))
        {
        }


        private CalibrationSubstrateFolderNode(IFolder folder, FolderCollectionImpl folderCollection, Boolean lazyLoad)
            : base(folder, folderCollection, lazyLoad)
        {
        }

        /// <summary>
        /// The child gets the same folderCollection and lazyLoad as this node, so all levels read
        /// one collection.
        /// </summary>
        public override FolderNode CreateFolderNode(IFolder folder)
        {
            return new CalibrationSubstrateFolderNode(folder, folderCollection, lazyLoad);
        }

        public override string FolderName
        {
            get
            {
                // Only the root has a null Folder; every other node shows the stored folder name.
                if (Folder == null)
                {
                    return Literals.Instance.GetLiteral("CALIBRATION_SUBSTRATES");
                }
                return base.FolderName;
            }
        }

        public override Image GetImage(bool open)
        {
            ImageLoader imageLoader = ImageLoader.Instance;
            // Uses the backing icon pair, choosing the open or closed image from the open
            // argument.
            return !open? imageLoader.GetBackingClosedIcon() : imageLoader.GetBackingOpenIcon();
        }

        public override void InitDetailControl()
        {
            SetDetailControl(new SampleDetailControl());
        }


        public override string ExplorerNodeType
        {
            get
            {
                return "CalibrationSubstrateFolderNode";
            }
        }
    }


}
