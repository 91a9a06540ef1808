/*
 * Get-only description of one chart series: name, axis label, sequence number, role (nominal,
 * measurement, process characteristic or a limit), HTML colour, and its points as double arrays.
 */
namespace Selratia.Ui.Widgets.ToneValueChart.Models;

public class ToneValueCurve(string name, string xLabel, int number, ToneValueCurve.CurveType curveType, string color, double[][] data)
{
    public enum CurveType
    {
        Nominal,
        Measurement,
        ProcessCharacteristic,
        MinLimit,
        MaxLimit
    }

    public string Name { get; } = name;
    public string XLabel { get; } = xLabel;
    public int Number { get; } = number;
    public CurveType Type { get; } = curveType;
    public string Color { get; } = color;
    public double[][] Data { get; } = data;
}
