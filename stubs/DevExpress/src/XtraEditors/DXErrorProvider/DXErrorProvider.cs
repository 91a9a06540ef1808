// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.DXErrorProvider): error
// and warning marks beside controls, shown through a Windows Forms ErrorProvider.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider;

public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

/// <summary>Marks controls with an error text.</summary>
public class DXErrorProvider : Component, ISupportInitialize
{
    private readonly ErrorProvider provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
    private readonly System.Collections.Generic.HashSet<Control> marked = new System.Collections.Generic.HashSet<Control>();

    public DXErrorProvider() { }

    public DXErrorProvider(IContainer container) { container?.Add(this); }

    public ContainerControl ContainerControl { get => provider.ContainerControl; set => provider.ContainerControl = value; }

    public void SetError(Control control, string errorText) => SetError(control, errorText, ErrorType.Default);

    /// <summary>
    /// The errorType argument is ignored here: every mark shows the one ErrorProvider icon, unlike
    /// DevExpress, which picks the icon from the ErrorType.
    /// </summary>
    public void SetError(Control control, string errorText, ErrorType errorType)
    {
        provider.SetError(control, errorText ?? string.Empty);
        if (string.IsNullOrEmpty(errorText)) marked.Remove(control); else marked.Add(control);
    }

    public string GetError(Control control) => provider.GetError(control);

    public bool HasErrors => marked.Count > 0;

    public void ClearErrors()
    {
        foreach (var c in marked) provider.SetError(c, string.Empty);
        marked.Clear();
    }

    public void BeginInit() { }

    public void EndInit() { }

    protected override void Dispose(bool disposing)
    {
        if (disposing) provider.Dispose();
        base.Dispose(disposing);
    }
}
