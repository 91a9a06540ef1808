/*
 * Read-only help window that displays rich text loaded from the form's resources. The close button
 * is both accept and cancel button, so Enter and Escape also close it. The icon is replaced after
 * InitializeComponent runs.
 */
#nullable disable
namespace Selratia.BatchCalculator;

public class NamingHelpForm : Selratia.Controls.UI.RootForm2
{
  #region Constructor

  public NamingHelpForm()
  {
    InitializeComponent();
    Icon = Selratia.Images.ImageLoader.Instance.GetBatchCalculationIcon();
  }

  #endregion

  #region Form Events

  private void buttonClose_Click(object sender, System.EventArgs e) { Close(); }

  #endregion

  #region Designer

  private System.ComponentModel.IContainer components;
  private DevExpress.XtraEditors.SimpleButton buttonClose;
  private DevExpress.XtraRichEdit.RichEditControl richTextBox;

  protected override void Dispose(bool disposing)
  {
    if (disposing)
      components?.Dispose();

    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NamingHelpForm));
    this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
    this.richTextBox = new DevExpress.XtraRichEdit.RichEditControl();
    this.SuspendLayout();
    resources.ApplyResources(this.buttonClose, "buttonClose");
    this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.buttonClose.Name = "buttonClose";
    this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
    this.richTextBox.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Draft;
    resources.ApplyResources(this.richTextBox, "richTextBox");
    this.richTextBox.Appearance.Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
    this.richTextBox.Appearance.Text.Options.UseFont = true;
    this.richTextBox.Name = "richTextBox";
    this.richTextBox.ReadOnly = true;
    this.AcceptButton = this.buttonClose;
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
    this.CancelButton = this.buttonClose;
    this.Controls.Add(this.richTextBox);
    this.Controls.Add(this.buttonClose);
    this.Name = "NamingHelpForm";
    this.ShowInTaskbar = false;
    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
    this.ResumeLayout(false);
  }

  #endregion
}
