/*
 * Holds one grid row of spectrum conditions: a parameter label, its text for target, substrate,
 * sample and prediction, and a Guid key.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Widgets.SpectrumConditions;

public class SpectrumConditionsRowModel : NotifyingObject, IEntity<Guid>
{
    public string Parameter { get; set; }
    public string Target { get; set; }
    public string Substrate { get; set; }
    public string Sample { get; set; }
    public string Predicted { get; set; }
    public Guid Oid { get; set; }
}
