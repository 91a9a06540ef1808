// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraReports.UserDesigner) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UserDesigner;

public class XRDesignPanel : System.Windows.Forms.Panel
{
}

public interface ICommandHandler
{
}

public enum ReportCommand
{
    OpenFile,
    SaveFile,
    SaveFileAs,
}
