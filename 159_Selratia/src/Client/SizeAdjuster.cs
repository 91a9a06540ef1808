/*
 * Ties a form's Load, Shown and FormClosing events to the shared FormKeeperSet. Saved layout is
 * restored in a LOAD phase and a SHOWN phase and saved again on closing.
 */
using Selratia.BusinessObject;
using System;
using System.Windows.Forms;

namespace Selratia.Client
{
  public class SizeAdjuster
  {
    static readonly FormKeeperSet FormKeeperSet = UIFormsBO.DefaultInstance.FormKeeperSet;

    public static void SetSizeAccordingToFormKeeper(Form form)
    {
      form.Load += Load;
      form.Shown += Shown;
      form.FormClosing += Closing;
    }

    static void Shown(object sender, EventArgs e)
    {
      FormKeeperSet.Restore(sender as Form, RESTORE_PHASE.SHOWN);
    }

    static void Load(object sender, EventArgs e)
    {
      FormKeeperSet.Restore(sender as Form, RESTORE_PHASE.LOAD);
    }

    static void Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      Form form = sender as Form;
      // The sender is cast with as, so a sender that is not a Form is ignored. The handlers are
      // detached before saving, so the form stops calling back once it closes.
      if (form != null)
      {
        form.Load -= Load;
        form.Shown -= Shown;
        form.FormClosing -= Closing;
        FormKeeperSet.Save((Form)sender);
      }
    }
  }
}
