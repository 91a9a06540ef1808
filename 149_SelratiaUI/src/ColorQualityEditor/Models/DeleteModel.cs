/*
 * Carries a job sequence Oid and whether the current user may delete it. Each setter raises change
 * notifications through SetValue.
 */
using System;
using ObriLin.Core.Notification;

namespace Selratia.Ui.ColorQualityEditor.Models;

public class DeleteModel : NotifyingObject
{
    public Guid Oid
    {
        get { return oid; }
        set { SetValue(ref oid, value); }
    }

    public Boolean HasDeletePermission
    {
        get { return hasDeletePermission; }
        set { SetValue(ref hasDeletePermission, value); }
    }

    private Guid oid;
    private Boolean hasDeletePermission;
}
