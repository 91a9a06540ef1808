/*
 * Immutable set of nullable L, A, B, C and H values, each taken as given by the constructor.
 */
namespace Selratia.Ui.Library.Models
{
	public class LabChUiModel
	{
		public LabChUiModel(double? l, double? a, double? b, double? c, double? h)
		{
			L = l;
			A = a;
			B = b;
			C = c;
			H = h;
		}

    public double? L { get; }

    public double? A { get; }

    public double? B { get; }

    public double? C { get; }

    public double? H { get; }
  }
}
