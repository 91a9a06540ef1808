// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.Container): the base of
// controls that edit their cells with editors, here the DataGridView.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Container;

/// <summary>A DataGridView with the editor settings its cells use.</summary>
public class EditorContainer : DataGridView, ISupportInitialize
{
    public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public XtraBars.BarManager MenuManager { get; set; }

    public Utils.ToolTipController ToolTipController { get; set; }
}
