/*
 * Shows the can defaults dialog for the given can row and reports whether the user confirmed it.
 * The form is created once in the constructor and disposed after it has been shown once.
 */
using System.Windows.Forms;
using Selratia.Dispenser.UI;
using Selratia.Biz.Datasets;

namespace Selratia.Dispenser
{
  public class CanDefaultsController
  {
    private CanDefaultsForm form;

    private TintingDS.CanDataRow canDataRow;
    public TintingDS.CanDataRow CanDataRow
    {
      get
      {
        return canDataRow;
      }
      set
      {
        canDataRow = value;
      }
    }


    public CanDefaultsController()
    {
      form = new CanDefaultsForm();
    }

    public bool EditDefaultsCan(TintingDS.CanDataRow canData)
    {
      form.CanDataRow = canData;
      DialogResult result = form.ShowDialog();
      form.Dispose();
      return (result == DialogResult.OK);
    }
  }
}
