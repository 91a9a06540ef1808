/*
 * Holds one persisted on/off flag whose setter passes changes to ModelBase's SetValuePersistent.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

public class Flags : ModelBase {
    /// <summary>
    /// Starting true makes new instances switched on, matching the DefaultValue(true) attribute.
    /// </summary>
    private bool switchedOn = true;

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "SwOn")]
    public bool SwitchedOn {
        get { return switchedOn; }
        set { SetValuePersistent(ref switchedOn, value, nameof(SwitchedOn)); }
    }
}
