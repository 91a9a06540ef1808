using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

/// <summary>
/// One named tab of the QC job statistics display: its position, the attributes it lists and
/// whether it is shown on screen and on the printout. Held in BlobQcJob.StatisticsTabAttributes.
/// </summary>
public class StatisticsTabAttributes : ModelBase
{
    private string name;
    private int index;
    private string attributes;
    private bool visibleOnScreen;
    private bool visibleOnPrintout;

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value);
    }

    [ModelProperty(PropertyAlias = "In")]
    public int Index
    {
        get => index;
        set => SetValuePersistent(ref index, value);
    }

    [ModelProperty(PropertyAlias = "At")]
    public string Attributes
    {
        get => attributes;
        set => SetValuePersistent(ref attributes, value);
    }

    [ModelProperty(PropertyAlias = "ViOnSc")]
    public bool VisibleOnScreen
    {
        get => visibleOnScreen;
        set => SetValuePersistent(ref visibleOnScreen, value);
    }

    [ModelProperty(PropertyAlias = "ViOnPr")]
    public bool VisibleOnPrintout
    {
        get => visibleOnPrintout;
        set => SetValuePersistent(ref visibleOnPrintout, value);
    }
}
