/*
 * A preview model for one entry of measurement history: a colour preview string, a name, a
 * timestamp and the samples behind the entry. Each property reads and writes its backing field
 * directly.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Tuples;

public class MeasurementHistoryModel:
    ModelBase,
    IPreviewMeasurementHistoryModel
{
    /// <summary>
    /// The null! initialiser leaves this non-nullable field null until it is set, so reading before
    /// assignment returns null.
    /// </summary>
    private string colorPreview = null!;
    public string ColorPreview
    {
        get => colorPreview;
        set => colorPreview = value;
    }

    private string name = null!;
    public string Name
    {
        get => name;
        set => name = value;
    }

    private DateTime dateTime;
    public DateTime DateTime
    {
        get => dateTime;
        set => dateTime = value;
    }
    
    private ImprovedObservableCollection<AbstractSample> samples = null!;
    /// <summary>
    /// The DoNotSerializeToUi attribute is on the sample collection alone, not on the scalar
    /// properties.
    /// </summary>
    [DoNotSerializeToUi]
    public ImprovedObservableCollection<AbstractSample> Samples
    {
        get => samples;
        set => samples = value;
    }
}
