/*
 * Defines the brand branch of the explorer tree. The public constructor builds the root node: it
 * has no folder, uses a brand folder collection keyed by Guid.Empty, and passes false to the base
 * as the lazy-load flag. CreateFolderNode makes each child node, passing on the same collection
 * and lazy-load value. The root is labelled with CustomizedLiterals.Brands, and its details are
 * shown in a SampleDetailControl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Selratia.BusinessObject;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.Images;
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.Explorer.DataModel
{
    internal class BrandFolderNode : FolderNode
    {
        public BrandFolderNode() : base(null, new FolderCollectionImpl(FolderType.Brand, Guid.Empty), false)
        {
        }

        private BrandFolderNode(IFolder folder, FolderCollectionImpl folderCollection, Boolean lazyLoad)
            : base(folder, folderCollection, lazyLoad)
        {
        }

        /// <summary>
        /// The child reuses this node's folderCollection and lazyLoad fields, so the whole subtree
        /// shares one brand collection.
        /// </summary>
        public override FolderNode CreateFolderNode(IFolder folder)
        {
            return new BrandFolderNode(folder, folderCollection, lazyLoad);
        }

        public override string FolderName
        {
            get
            {
                // A null Folder marks the root node, which has no stored name of its own.
                if (Folder == null)
                {
                    return CustomizedLiterals.Brands;
                }
                return base.FolderName;
            }
        }

        public override Image GetImage(bool open)
        {
            ImageLoader imageLoader = ImageLoader.Instance;
            // The icons are the QC method pair; open picks the open icon and false picks the
            // closed one.
            return !open? imageLoader.GetQcMethodClosedIcon() : imageLoader.GetQcMethodOpenIcon();
        }

        public override void InitDetailControl()
        {
            SetDetailControl(new SampleDetailControl());
        }


        public override string ExplorerNodeType
        {
            get
            {
                return "BrandFolderNode";
            }
        }

        /// <summary>
        /// Adds no commands of its own and returns the base list unchanged.
        /// </summary>
        public override List<IExplorerTreeCommand> GetPopupMenuIds()
        {
            return base.GetPopupMenuIds();
        }
    }


}
