/*
 * Base Windows Forms control whose overridable members default to returning no dataset and doing
 * no update.
 */
using DevExpress.XtraEditors;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Spectrometer.Windows.OnTheWayOut.UI;

public class ConfigurationControlBase : XtraUserControl
{
    public virtual DataSet ConfigurationDS => null;

    /// <summary>
    /// The default ignores ct and finishes at once.
    /// </summary>
    public virtual Task UpdateDeviceDataAsync(CancellationToken ct = default)
    {
        return Task.CompletedTask;
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        ResumeLayout(false);
    }
}
