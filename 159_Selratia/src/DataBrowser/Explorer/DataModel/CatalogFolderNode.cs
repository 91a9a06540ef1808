/*
 * Defines the catalog branch of the explorer tree. The root node has no folder and a Catalog-type
 * folder collection, and it takes its label from the CATALOGS literal. Child nodes are built by
 * CreateFolderNode with the same collection and lazy-load flag. Every node uses the catalog icon
 * pair and lists its samples in a SampleDetailControl.
 */
using System;
using System.Drawing;
using Selratia.BusinessObject;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.Explorer.DataModel
{
    public class CatalogFolderNode : FolderNode
    {
		public CatalogFolderNode() 
            : base(null, new FolderCollectionImpl(FolderType.Catalog))
		{
		}

        private CatalogFolderNode(IFolder folder, FolderCollectionImpl folderCollection, Boolean lazyLoad)
            : base(folder, folderCollection, lazyLoad)
        {
        }

	    public override FolderNode CreateFolderNode(IFolder folder)
	    {
	        return new CatalogFolderNode(folder, folderCollection, lazyLoad);
	    }

	    public override string FolderName
        {
            get
            {
                // A null Folder means this is the root node, so a localized label stands in for a
                // folder name.
                if (Folder == null)
                {                    
                    return Literals.Instance.GetLiteral("CATALOGS");
                }
                return base.FolderName;
            }
        }

        public override Image GetImage(bool open)
        {
            ImageLoader imageLoader = ImageLoader.Instance;
            return !open? imageLoader.GetCatalogClosedIcon() : imageLoader.GetCatalogOpenIcon();
        }

        public override void InitDetailControl()
        {
            SetDetailControl(new SampleDetailControl());
        }

        public override string ExplorerNodeType
        {
            get
            {
                return "CatalogFolderNode";
            }
        }
    }
}
