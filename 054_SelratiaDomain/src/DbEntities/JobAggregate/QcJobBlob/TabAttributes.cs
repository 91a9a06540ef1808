using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

/// <summary>
/// One tab of the QC job display: its position, the attributes it lists and
/// whether it is shown on screen and on the printout. Held in BlobQcJob.TabAttributes.
/// </summary>
public class TabAttributes : ModelBase
{
    private int index;
    private string attributes;
    private bool visibleOnScreen;
    private bool visibleOnPrintout;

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
