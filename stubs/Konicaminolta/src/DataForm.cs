namespace Konicaminolta;

/// <summary>Stand-in for the SDK's data form: which data, under which irradiation direction, is read.</summary>
public class DataForm
{
    public IrradiationDirection IrradiationDirection { get; set; }
    public DataType DataType { get; set; }
}
