/*
 * The tree root and folder nodes for report templates. The root uses the two-argument base
 * constructor, so it loads eagerly. When Folder is null it shows a localized label, and it uses
 * report-template icons with the sample detail control. The menu is the base list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Images;

namespace Selratia.DataBrowser.Explorer.DataModel;

class ReportTemplateFolderNode : FolderNode
{
    /// <summary>
    /// The two-argument base constructor leaves lazy loading off.
    /// </summary>
    public ReportTemplateFolderNode() : base(null, new FolderCollectionImpl(FolderType.ReportTemplate, Guid.Empty))
    {
    }

    /// <summary>
    /// Used only by CreateFolderNode, so children keep this type and mode.
    /// </summary>
    private ReportTemplateFolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad) : base(folder, folderCollection, lazyLoad)
    {
    }

    public override FolderNode CreateFolderNode(IFolder folder)
    {
        return new ReportTemplateFolderNode(folder, folderCollection, lazyLoad);
    }

    public override string FolderName => Folder == null ? Literals.Instance.GetLiteral("REPORT_TEMPLATES") : base.FolderName;

    public override Image GetImage(bool open)
    {
        var loader = ImageLoader.Instance;
        if(!open)
            return loader.GetReportTemplateClosedIcon();
        return loader.GetReportTemplateOpenIcon();
    }

    public override void InitDetailControl()
    {
        // The sample detail control is reused for report templates.
        SetDetailControl(new SampleDetailControl());
    }

    public override string ExplorerNodeType => "ReportTemplateFolderNode";

    public override List<IExplorerTreeCommand> GetPopupMenuIds()
    {
        // The base commands are returned as they are.
        List<IExplorerTreeCommand> result = base.GetPopupMenuIds();
        return result;
    }
}
