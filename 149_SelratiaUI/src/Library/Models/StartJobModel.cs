/*
 * Change-notifying pair of an oid and a flag for whether starting a job is allowed. Both setters
 * go through SetValue, and the constructor assigns through those same setters.
 */
using System;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Library.Models
{
  public class StartJobModel : NotifyingObject
  {
    private Guid oid;
    private bool isStartJobAllowed;

    public StartJobModel(Guid oid, bool isStartJobAllowed)
    {
      Oid = oid;
      IsStartJobAllowed = isStartJobAllowed;
    }

    public Guid Oid
    {
      get => oid;
      set => SetValue(ref oid, value);
    }

    public bool IsStartJobAllowed
    {
      get => isStartJobAllowed;
      set => SetValue(ref isStartJobAllowed, value);
    }
  }
}
