/*
 * Holds a name and the L, A, B, C and H values copied once from a LabChUiModel at construction.
 * All of these values are read-only afterwards.
 */
using Selratia.Framework;
using Selratia.Ui.Library.Models;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class StdIlluminantDisplayValues
{
    public StdIlluminantDisplayValues( string name , LabChUiModel labch)
    {
        this.Name  = name;
        this.L     = labch.L;
        this.A     = labch.A;
        this.B     = labch.B;
        this.C     = labch.C;
        this.H     = labch.H;
    }

    public string   Name { get; }
    public double? L { get; }
    public double? A { get; }
    public double? B { get; }
    public double? C { get; }
    public double? H { get; }

}
