namespace Konicaminolta;

/// <summary>Stand-in for the SDK's instrument identification (model name, serial number, firmware).</summary>
public class InstrumentInfo
{
    public string Name { get; set; }
    public int SerialNum { get; set; }
    public string Version { get; set; }
}
