// used by SaveCommandHandler, AdvancedReportExtensions and SaveReportTemplateForm
using System;
using System.Windows.Forms;

namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// The dialog that asks for a report template's name and folder; an empty FolderOid after it
    /// closes means the user did not save.
    /// </summary>
    public interface ISaveReportTemplateForm : IDisposable
    {
        string ReportTemplateName { get; set; }

        Guid FolderOid { get; }

        bool HideOnClose { set; }

        DialogResult ShowDialog();
    }
}
