/*
 * Pairs an attribute name with a precision as a tracked model item; both setters go through
 * ModelBase's SetValuePersistent, and each property carries a short ModelProperty alias, At and
 * Pr.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

public class AttributePrecision : ModelBase
{
    private string attribute;
    private int precision;

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "At")]
    public string Attribute
    {
        get => attribute;
        set => SetValuePersistent(ref attribute, value);
    }

    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "Pr")]
    public int Precision
    {
        get => precision;
        set => SetValuePersistent(ref precision, value);
    }
}
