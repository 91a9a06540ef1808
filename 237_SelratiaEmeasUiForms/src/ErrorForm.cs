namespace Selratia.Emeas.Ui.Forms;

/// <summary>
/// Represents a form that displays an error message with an option to close the form.
/// </summary>
/// <remarks>The ErrorForm provides a user-friendly interface for viewing and responding to error conditions in an
/// application. It is typically used for debugging, support, or user notification purposes. The form shows the error
/// message in a read-only text box and includes a button to close the dialog.</remarks>
public class ErrorForm : Form
{
    private System.ComponentModel.IContainer? components = null;
    private Button button1;
    private RichTextBox richTextBox1;

    /// <summary>
    /// Initializes a new instance of the ErrorForm class, setting up the form's components and layout.
    /// </summary>
    public ErrorForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The text is shown as plain text in a read-only box, so the user can select and copy it but
    /// not edit it.
    /// </summary>
    public void SetErrorText(string errorText)
    {
        richTextBox1.Text = errorText;
    }

    /// <summary>
    /// Only the designer container is disposed here; the button and text box are released through
    /// the form's own control collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        button1 = new Button();
        richTextBox1 = new RichTextBox();
        SuspendLayout();
        // 
        // button1
        // 
        button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        button1.DialogResult = DialogResult.Cancel;
        button1.Location = new Point(697, 526);
        button1.Name = "button1";
        button1.Size = new Size(75, 23);
        button1.TabIndex = 2;
        button1.Text = "OK";
        button1.UseVisualStyleBackColor = true;
        // 
        // richTextBox1
        // 
        richTextBox1.Dock = DockStyle.Top;
        richTextBox1.Location = new Point(0, 0);
        richTextBox1.Name = "richTextBox1";
        richTextBox1.ReadOnly = true;
        richTextBox1.Size = new Size(784, 520);
        richTextBox1.TabIndex = 3;
        richTextBox1.Text = "";
        // 
        // ErrorForm
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = button1;
        ClientSize = new Size(784, 561);
        Controls.Add(richTextBox1);
        Controls.Add(button1);
        MaximumSize = new Size(800, 600);
        Name = "ErrorForm";
        Text = "ErrorForm";
        ResumeLayout(false);
    }
}
